/*
 * Relays a click on one flight row to its board: SetControl stores the callback and row index and
 * resets scale, and Clicked forwards that index, guarded against re-entry.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class FlightBoardItem : MonoBehaviour
{
    private ICallable clickFunction;
    private int clickIndex;
    private bool clickEnabled = true;

    public void SetControl(ICallable cFunc, int cIndex)
    {
        clickFunction = cFunc;
        clickIndex = cIndex;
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
}
