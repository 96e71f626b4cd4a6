/*
 * Maps per-button status arrays onto a row of ControlButtons. SetMenu turns each button's enabled
 * and alert flags into a status and pushes it to the button only when that status or the overall
 * active flag changed. It also shows or hides a matching storm overlay. Clicks reach one callback
 * with the button index through setClick.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class ControlMenu : MonoBehaviour
{
    public ControlButton[] buttons;
    public GameObject[] btnStorm;
    private int[] buttonData;
    private bool buttonsActive = true;
    private ICallable controlFunction;
    private bool isClicked;

    public void Start()
    {
        if (MainVars.started)
            buttonData = new int[buttons.Length];
    }

    public void SetControl(ICallable ctrFunction)
    {
        controlFunction = ctrFunction;
    }

    public void SetMenu(int acfStatus, bool[] btEnabled, bool[] btAlert, bool isStorm, bool isLocked, bool isActive)
    {
        for (int index = 0; index < buttons.Length; index++)
        {
            // This is equivalent to isStorm || isLocked, so the overlay shows for either.
            bool lStatus = isStorm ? isStorm : isLocked;
            int bStatus = 1;
            // Disabled overrides alert: enabled with alert gives 2 (interactable and selected),
            // enabled alone gives 1, and disabled gives 0.
            if (btAlert[index])
                bStatus = 2;
            if (!btEnabled[index])
                bStatus = 0;
            // Disabled buttons, and button 5 once acfStatus exceeds 10, never show the overlay.
            if (bStatus == 0)
                lStatus = false;
            if (index == 5 && acfStatus > 10)
                lStatus = false;
            // The status is pushed only on change. Because buttonData starts at zero, a button
            // first reported disabled while isActive stays true is not pushed on the first call.
            if (buttonData[index] != bStatus || buttonsActive != isActive)
            {
                switch (bStatus)
                {
                    case 0:
                        buttons[index].buttonInteractable = false;
                        buttons[index].buttonSelected = false;
                        break;
                    case 1:
                        buttons[index].buttonInteractable = true;
                        buttons[index].buttonSelected = false;
                        break;
                    case 2:
                        buttons[index].buttonInteractable = true;
                        buttons[index].buttonSelected = true;
                        break;
                }
                buttons[index].buttonActive = isActive;
                buttons[index].buttonSet();
            }
            if (btnStorm[index] != null && btnStorm[index].activeSelf != lStatus)
                btnStorm[index].SetActive(lStatus);
            buttonData[index] = bStatus;
        }
        buttonsActive = isActive;
    }

    public void setClick(int clickIndex)
    {
        if (!isClicked)
        {
            isClicked = true;
            if (!(controlFunction == null))
                controlFunction.Call(new object[] { clickIndex });
            isClicked = false;
        }
    }
}
