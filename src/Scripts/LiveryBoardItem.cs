/*
 * Relays one livery row's input to its board. SetControl stores both callbacks and the row index.
 * Clicked and Checked forward that index, sharing one flag that blocks re-entry.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class LiveryBoardItem : MonoBehaviour
{
    private ICallable clickFunction;
    private ICallable checkFunction;
    private int clickIndex;
    private bool clickEnabled = true;

    public void SetControl(ICallable chFunc, ICallable ckFunc, int cIndex)
    {
        checkFunction = chFunc;
        clickFunction = ckFunc;
        clickIndex = cIndex;
        // Forces unit scale on the row after it has been cloned under its parent.
        transform.localScale = new Vector3(1, 1, 1);
    }

    public void Clicked()
    {
        if (clickEnabled)
        {
            clickEnabled = false;
            if (!(clickFunction == null))
                clickFunction.Call(new object[] { clickIndex });
            clickEnabled = true;
        }
    }

    public void Checked()
    {
        if (clickEnabled)
        {
            clickEnabled = false;
            // Checking a row first reports a click for the same index, then the check.
            if (!(clickFunction == null))
                clickFunction.Call(new object[] { clickIndex });
            if (!(checkFunction == null))
                checkFunction.Call(new object[] { clickIndex });
            clickEnabled = true;
        }
    }
}
