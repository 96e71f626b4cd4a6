/*
 * Adapts an Action<int> to ICallable: Call unboxes args[0] as int, passes it on and returns null.
 */
using System;
using Boo.Lang;

internal class IndexCallable : ICallable
{
    private readonly Action<int> target;

    public IndexCallable(Action<int> target)
    {
        this.target = target;
    }

    public object Call(object[] args)
    {
        target((int)args[0]);
        return null;
    }
}
