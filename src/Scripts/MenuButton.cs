/*
 * Sets a menu label from three text variants through MainVars.correctString and shows the button
 * state as scale: state 0 is full size, and state 1 is shrunk to 95%.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuButton : MonoBehaviour
{
    public GameObject button;
    public int buttonState;
    public string[] buttonText;
    public TextMesh textMesh;

    public void Start()
    {
        // buttonText needs at least three entries whenever both it and textMesh are set.
        if (textMesh != null && buttonText != null)
        {
            textMesh.richText = true;
            textMesh.text = MainVars.correctString(buttonText[0], buttonText[1], buttonText[2]);
        }
        startState();
    }

    public void Update()
    {
    }

    private void startState()
    {
        int sState = this.buttonState;
        // Setting 99 forces setState to see a change, so the starting state's scale is applied.
        this.buttonState = 99;
        this.setState(sState);
    }

    public void setState(int newState)
    {
        if (newState != this.buttonState)
        {
            switch (newState)
            {
                case 0:
                    button.transform.localScale = new Vector3(1, 1, 1);
                    break;
                case 1:
                    button.transform.localScale = new Vector3(0.95f, 0.95f, 1);
                    break;
            }
        }
        // Other states are stored without changing scale.
        this.buttonState = newState;
    }

    public int getState()
    {
        return this.buttonState;
    }
}
