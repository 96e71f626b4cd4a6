/*
 * Builds a flight list board by cloning the dataField template once per row and stacking the rows
 * downward. dataAdd creates a row and fills its flight code, model, airline sprite, status text
 * and phase text; dataClear destroys every row and resets the stacking position. Shown text comes
 * from MainVars.correctString, which is given an English, a Portuguese and a Spanish wording.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Monitor3Engine : MonoBehaviour
{
	public GameObject dataField;

	/// <summary>
	/// Y offset for the next row; it starts at 0.85 and falls 0.12 for each row added.
	/// </summary>
	private float currentLine;

	private List<GameObject> dataList;

	public Monitor3Engine()
	{
		currentLine = 0.85f;
		dataList = new List<GameObject>();
	}

	public virtual void dataClear()
	{
		for (int i = 0; i < dataList.Count; i++)
		{
			UnityEngine.Object.Destroy(dataList[i]);
		}
		dataList.Clear();
		currentLine = 0.85f;
	}

	public virtual void dataAdd(string fCode, string fModel, string fIcon, int fStatus, bool fApp, string fText, bool fTime)
	{
		dataList.Add(UnityEngine.Object.Instantiate(dataField));
		// The third row sits at y = -3000 + 0.85 - 0.24 = -2999.39 and always at x -3200.
		dataList[dataList.Count - 1].transform.position = new Vector3(-3200f, -3000f + currentLine, 0f);
		// Clones are activated explicitly, so the template itself can stay inactive.
		dataList[dataList.Count - 1].SetActive(true);
		currentLine -= 0.12f;
		// Each setter takes a row index; dataAdd always passes the row it just created.
		setName(dataList.Count - 1, fCode);
		setModel(dataList.Count - 1, fModel);
		setCompany(dataList.Count - 1, fIcon);
		setFlightStatus(dataList.Count - 1, fTime);
		setFlightFlag(dataList.Count - 1, fStatus, fApp, fText);
	}

	private void setName(int index, string Name)
	{
		// Rows need the child names used by these setters (Flight, Model, Airline, FlightStatus,
		// FlightFlag); if one is missing, the setter fails.
		TextMesh textMesh = (TextMesh)dataList[index].transform.FindChild("Flight").GetComponent("TextMesh");
		textMesh.text = Name;
	}

	public virtual void setModel(int index, string Model)
	{
		TextMesh textMesh = (TextMesh)dataList[index].transform.FindChild("Model").GetComponent("TextMesh");
		textMesh.text = Model;
	}

	private void setCompany(int index, string tIcon)
	{
		SpriteRenderer spriteRenderer = (SpriteRenderer)dataList[index].transform.FindChild("Airline").GetComponent("SpriteRenderer");
		Texture2D texture2D = ResourceData.texture2DLoad(tIcon);
		// Makes a new sprite from the whole loaded texture, with a centred pivot and 100 pixels
		// per unit.
		Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f), 100f);
		spriteRenderer.sprite = sprite;
	}

	private void setFlightStatus(int index, bool tStatus)
	{
		TextMesh textMesh = (TextMesh)dataList[index].transform.FindChild("FlightStatus").transform.FindChild("Text").GetComponent("TextMesh");
		GameObject greenBackground = dataList[index].transform.FindChild("FlightStatus").transform.FindChild("GreenBkg").gameObject;
		GameObject yellowBackground = dataList[index].transform.FindChild("FlightStatus").transform.FindChild("YellowBkg").gameObject;
		// True shows the yellow DELAYED background; false shows the green ON TIME one.
		if (tStatus)
		{
			greenBackground.SetActive(false);
			yellowBackground.SetActive(true);
			textMesh.text = MainVars.correctString("DELAYED", "ATRASADO", "ATRASADO");
		}
		else
		{
			greenBackground.SetActive(true);
			yellowBackground.SetActive(false);
			textMesh.text = MainVars.correctString("ON TIME", "PREVISTO", "PREVISTO");
		}
	}

	private void setFlightFlag(int index, int tFlag, bool app, string tText)
	{
		TextMesh textMesh = (TextMesh)dataList[index].transform.FindChild("FlightFlag").transform.FindChild("Text").GetComponent("TextMesh");
		// Flag 0 splits on app into landing or approach. Flags 5 and 6 show the caller's text.
		// Values outside 0 to 15 leave the text unchanged.
		switch (tFlag)
		{
		case 0:
			if (app)
			{
				textMesh.text = MainVars.correctString("LANDING", "POUSANDO", "ATERRIZANDO");
			}
			else
			{
				textMesh.text = MainVars.correctString("APPROACH", "APROXIMAÇÃO", "APROXIMACIÓN");
			}
			break;
		case 1:
			textMesh.text = MainVars.correctString("MISSED", "PERDIDA", "PERDIDA");
			break;
		case 2:
			textMesh.text = MainVars.correctString("TAXI", "TAXI", "TAXI");
			break;
		case 3:
			textMesh.text = MainVars.correctString("CROSS", "CRUZAMENTO", "CRUZAMIENTO");
			break;
		case 4:
			textMesh.text = MainVars.correctString("WAITING GATE", "ESP PORTÃO", "ESP PARKING");
			break;
		case 5:
			textMesh.text = tText;
			break;
		case 6:
			textMesh.text = tText;
			break;
		case 7:
			textMesh.text = MainVars.correctString("PUSHBACK", "PUSHBACK", "PUSHBACK");
			break;
		case 8:
			textMesh.text = MainVars.correctString("WAITING TAXI", "ESP TAXI", "ESP TAXI");
			break;
		case 9:
			textMesh.text = MainVars.correctString("TAXI", "TAXI", "TAXI");
			break;
		case 10:
			textMesh.text = MainVars.correctString("WAITING T.O.", "ESP DEC.", "ESP DESPEGUE");
			break;
		case 11:
			textMesh.text = MainVars.correctString("TAKEOFF", "DECOLANDO", "DESPEGANDO");
			break;
		case 12:
			textMesh.text = MainVars.correctString("TAKEOFF", "DECOLANDO", "DESPEGANDO");
			break;
		case 13:
			textMesh.text = MainVars.correctString("TAKEOFF", "DECOLANDO", "DESPEGANDO");
			break;
		case 14:
			textMesh.text = MainVars.correctString("DEPARTURE", "SAIDA", "SALIDA");
			break;
		case 15:
			textMesh.text = MainVars.correctString("DEPARTURE", "SAIDA", "SALIDA");
			break;
		}
	}

	public virtual void Main()
	{
	}
}
