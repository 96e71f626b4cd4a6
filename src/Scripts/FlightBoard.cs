/*
 * Maintains a scrollable list of flight rows cloned from dataField under dataPos. ListFill grows
 * or shrinks the rows to a count and calls the fill callback for each index, so the caller can
 * fill that row through the set methods here. Each set method looks up named children of the row
 * at the given index, which must be below the row count. Each row's FlightBoardItem reports clicks
 * back through Clicked to the process callback. SetActive locks clicks and scrolling, and Clear
 * destroys all rows.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FlightBoard : MonoBehaviour
{
    public bool refreshing;
    public GameObject dataField;
    public Transform dataPos;
    private ICallable processCell;
    private ICallable callbackFunction;
    private int selectedItem = -1;
    private bool isActive = true;
    private bool isLocked;
    private System.Collections.Generic.List<GameObject> dataList = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// pFunc receives clicked row indexes; sFunc is called by ListFill once per row index.
    /// </summary>
    public void SetProcess(ICallable pFunc, ICallable sFunc)
    {
        processCell = pFunc;
        callbackFunction = sFunc;
    }

    public void SetActive(bool actv)
    {
        GetComponent<ScrollRect>().enabled = actv;
        isLocked = !actv;
    }

    public void Clear()
    {
        // Nothing in this class sets isActive back to true, so ListFill does nothing after Clear.
        isActive = false;
        for (int index = 0; index < dataList.Count; index++)
            Destroy(dataList[index]);
        dataList.Clear();
    }

    public void ListFill(int dataCount)
    {
        // refreshing blocks re-entry, such as a fill callback calling ListFill again. It also
        // makes setPosition skip while a fill is in progress.
        if (isActive && !refreshing)
        {
            refreshing = true;
            for (int index = 0; index < dataCount; index++)
            {
                // Existing rows are reused; only missing indexes get a new instance, wired to
                // Clicked with its index.
                if (index >= dataList.Count)
                {
                    dataList.Add(Instantiate<GameObject>(dataField, dataPos));
                    FlightBoardItem tBoard = dataList[index].GetComponent<FlightBoardItem>();
                    tBoard.SetControl(new IndexCallable(Clicked), index);
                    dataList[index].SetActive(true);
                }
                if (!(callbackFunction == null))
                    callbackFunction.Call(new object[] { index });
            }
            // Extra rows are removed from the end: with 5 rows and dataCount 3, rows 4 and then 3
            // are destroyed.
            if (dataList.Count > dataCount)
            {
                int i = dataList.Count - 1;
                while (i >= dataCount)
                {
                    Destroy(dataList[i]);
                    dataList.RemoveAt(i);
                    i -= 1;
                }
            }
            refreshing = false;
        }
    }

    public void setPosition(int newPos)
    {
        if (!refreshing)
        {
            // The Select marker shows on row newPos only; -1 or any out-of-range value clears
            // every marker.
            for (int index = 0; index < dataList.Count; index++)
                dataList[index].transform.FindChild("Select").gameObject.SetActive(index == newPos);
        }
    }

    public void setName(int index, string Name)
    {
        Text tText = dataList[index].transform.FindChild("Flight").GetComponent<Text>();
        string rName = Name;
        // Names longer than three characters that start with "HHH" get that prefix replaced, so
        // "HHH123" shows as "N123"; "HHH" alone is left unchanged.
        if (rName.Length > 3 && rName.Substring(0, 3) == "HHH")
            rName = "N" + rName.Substring(3);
        tText.text = rName;
    }

    public void setModel(int index, string Name)
    {
        Text tText = dataList[index].transform.FindChild("Model").GetComponent<Text>();
        tText.text = Name;
    }

    public void setLivery(int index, string Name)
    {
        Text tText = dataList[index].transform.FindChild("Livery").GetComponent<Text>();
        tText.text = Name;
    }

    public void setCompany(int index, string tIcon)
    {
        Image tImage = dataList[index].transform.FindChild("Airline").GetComponent<Image>();
        Texture2D wTexture = ResourceData.texture2DLoad(tIcon);
        tImage.sprite = Sprite.Create(wTexture, new Rect(0, 0, wTexture.width, wTexture.height), new Vector2(0.5f, 0.5f), 100);
    }

    public void setFlightStatus(int index, bool tStatus)
    {
        Text tText = dataList[index].transform.FindChild("FlightStatus").transform.FindChild("Text").GetComponent<Text>();
        GameObject green = dataList[index].transform.FindChild("FlightStatus").transform.FindChild("GreenBkg").gameObject;
        GameObject yellow = dataList[index].transform.FindChild("FlightStatus").transform.FindChild("YellowBkg").gameObject;
        // true shows the yellow background with the delayed label, and false shows the green one.
        if (tStatus)
        {
            green.SetActive(false);
            yellow.SetActive(true);
            tText.text = MainVars.correctString("DELAYED", "ATRASADO", "ATRASADO");
        }
        else
        {
            green.SetActive(true);
            yellow.SetActive(false);
            tText.text = MainVars.correctString("ON TIME", "PREVISTO", "PREVISTO");
        }
    }

    public void setFlightFlag(int index, int tFlag, bool app, string tText)
    {
        Text tInfo = dataList[index].transform.FindChild("FlightFlag").transform.FindChild("Text").GetComponent<Text>();
        // Flag 0 depends on app, and flags 5 and 6 show the caller's tText. Values outside 0 to 15
        // leave the label unchanged.
        switch (tFlag)
        {
            case 0:
                if (app)
                    tInfo.text = MainVars.correctString("LANDING", "POUSANDO", "ATERRIZANDO");
                else
                    tInfo.text = MainVars.correctString("APPROACH", "APROXIMAÇÃO", "APROXIMACIÓN");
                break;
            case 1:
                tInfo.text = MainVars.correctString("MISSED", "PERDIDA", "PERDIDA");
                break;
            case 2:
                tInfo.text = MainVars.correctString("TAXI", "TAXI", "TAXI");
                break;
            case 3:
                tInfo.text = MainVars.correctString("CROSS", "CRUZAMENTO", "CRUZAMIENTO");
                break;
            case 4:
                tInfo.text = MainVars.correctString("WAITING GATE", "ESP PORTÃO", "ESP PARKING");
                break;
            case 5:
                tInfo.text = tText;
                break;
            case 6:
                tInfo.text = tText;
                break;
            case 7:
                tInfo.text = MainVars.correctString("PUSHBACK", "PUSHBACK", "PUSHBACK");
                break;
            case 8:
                tInfo.text = MainVars.correctString("WAITING TAXI", "ESP TAXI", "ESP TAXI");
                break;
            case 9:
                tInfo.text = MainVars.correctString("TAXI", "TAXI", "TAXI");
                break;
            case 10:
                tInfo.text = MainVars.correctString("WAITING T.O.", "ESP DEC.", "ESP DESPEGUE");
                break;
            case 11:
                tInfo.text = MainVars.correctString("TAKEOFF", "DECOLANDO", "DESPEGANDO");
                break;
            case 12:
                tInfo.text = MainVars.correctString("TAKEOFF", "DECOLANDO", "DESPEGANDO");
                break;
            case 13:
                tInfo.text = MainVars.correctString("TAKEOFF", "DECOLANDO", "DESPEGANDO");
                break;
            case 14:
                tInfo.text = MainVars.correctString("DEPARTURE", "SAIDA", "SALIDA");
                break;
            case 15:
                tInfo.text = MainVars.correctString("DEPARTURE", "SAIDA", "SALIDA");
                break;
        }
    }

    public void setAlert(int index, bool isAlert)
    {
        dataList[index].transform.FindChild("Lamps").gameObject.SetActive(isAlert);
    }

    public void setIndex(int index, bool isPos)
    {
        dataList[index].transform.FindChild("Select").gameObject.SetActive(isPos);
    }

    public void setTimer(int index, int acfStatus, float gateTime, float gateMaxTime)
    {
        GameObject gTimer = dataList[index].transform.FindChild("Timer").gameObject;
        // The timer shows only for acfStatus 5 and is hidden for every other status.
        if (acfStatus != 5)
        {
            if (gTimer.activeSelf)
                gTimer.SetActive(false);
        }
        else
        {
            if (!gTimer.activeSelf)
                gTimer.SetActive(true);
            // The bar is left at its last scale when gateMaxTime is zero or negative, which avoids
            // dividing by it, or when gateTime exceeds it.
            if (!(gateMaxTime <= 0 || gateTime > gateMaxTime))
            {
                GameObject tBar = gTimer.transform.FindChild("levelbar_min").gameObject;
                Vector3 localScale = tBar.transform.localScale;
                float baseValue = 1.0f;
                // The bar's x scale is the used fraction: gateTime 30 with gateMaxTime 120 gives
                // 0.25.
                float nTime = (gateTime * baseValue) / gateMaxTime;
                // The negated tests also turn NaN into 0 before the clamp to baseValue.
                if (!(nTime >= 0))
                    nTime = 0;
                if (!(nTime <= baseValue))
                    nTime = baseValue;
                tBar.transform.localScale = new Vector3(nTime, localScale.y, localScale.z);
            }
        }
    }

    public void Clicked(int clickIndex)
    {
        // Clicks are ignored while SetActive(false) holds the lock.
        if (!isLocked)
            processCell.Call(new object[] { clickIndex });
    }
}
