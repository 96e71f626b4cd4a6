/*
 * Shows label text on every linked Text object and can blink it visible for a while after it
 * changes. Start fills the texts once MainVars.started is set. setText restarts a countdown when
 * new text arrives, and Update shows the objects while that countdown runs and hides them when it
 * reaches zero.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class MenuLabel : MonoBehaviour
{
	public string[] labelText;

	public Text[] textObject;
	public float timeWhenChanged = 0.0f;
	/// <summary>
	/// The last text that restarted the countdown; sending the same text again does not restart it.
	/// </summary>
	string bufferText = string.Empty;
	bool showText = true;
	float textTime;

	public virtual void Start()
	{
		if (MainVars.started && !RuntimeServices.EqualityOperator(textObject, null) && !RuntimeServices.EqualityOperator(labelText, null))
		{
			string text = string.Empty;
			for (int i = 0; i < textObject.Length; i++)
			{
				// Three entries are combined through correctString; any other count uses only the
				// first entry.
				if (labelText.Length == 3)
				{
					text = MainVars.correctString(labelText[0], labelText[1], labelText[2]);
				}
				else
				{
					text = labelText[0];
				}
				textObject[i].text = text.Replace("<lf>", "\n");
			}
		}
	}

	public virtual void Update()
	{
		// A timeWhenChanged of zero or less turns off all showing and hiding.
		if (!(timeWhenChanged <= 0.0))
		{
			textTime -= Time.deltaTime;
			if (!(textTime >= 0.0))
			{
				textTime = 0.0f;
			}
			if (!(textTime <= 0.0) && !showText)
			{
				showText = true;
				for (int i = 0; i < textObject.Length; i++)
				{
					textObject[i].gameObject.SetActive(true);
				}
			}
			else
			{
				// textTime starts at 0 and showText at true, so the first timed Update hides the
				// texts. With timeWhenChanged 2, they then show for 2 seconds after each new text.
				if (textTime == 0.0 && showText)
				{
					showText = false;
					for (int i = 0; i < textObject.Length; i++)
					{
						textObject[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	public virtual void setText(string sText)
	{
		if (!RuntimeServices.EqualityOperator(textObject, null) && !RuntimeServices.EqualityOperator(labelText, null))
		{
			// Multi-part labels keep their Start text, but a changed sText still restarts the
			// timer.
			if (labelText.Length == 1)
			{
				for (int i = 0; i < textObject.Length; i++)
				{
					textObject[i].text = sText;
				}
			}
			if (sText != bufferText && !(timeWhenChanged <= 0.0))
			{
				textTime = timeWhenChanged;
				bufferText = sText;
			}
		}
	}
}
