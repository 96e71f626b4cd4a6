// Stand-in for Boo.Lang.ICallable: a callback the UnityScript-made code passes around and calls with its arguments.
namespace Boo.Lang
{
    public interface ICallable
    {
        object Call(object[] args);
    }
}
