/*
 * Keeps a scrollable list of livery rows using the same scheme as FlightBoard. ListFill sizes the
 * rows and calls a fill callback for each index. setLivery and setStatus update a row's icon, coin
 * marker and check mark. Each row's LiveryBoardItem reports clicks and checks back through Clicked
 * and Checked, which forward them to separate callbacks unless the board is locked.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class LiveryBoard : MonoBehaviour
{
    public bool refreshing;
    public GameObject dataField;
    public Sprite checkedIcon;
    public Sprite uncheckedIcon;
    public Transform dataPos;
    private ICallable checkFunction;
    private ICallable clickFunction;
    private ICallable callbackFunction;
    private int selectedItem = -1;
    private bool isActive = true;
    private bool isLocked;
    private System.Collections.Generic.List<GameObject> dataList = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Note the order: pFunc is the per-row fill callback, chFunc handles checks and ckFunc handles
    /// clicks.
    /// </summary>
    public void SetProcess(ICallable pFunc, ICallable chFunc, ICallable ckFunc)
    {
        callbackFunction = pFunc;
        checkFunction = chFunc;
        clickFunction = ckFunc;
    }

    public void SetActive(bool actv)
    {
        GetComponent<ScrollRect>().enabled = actv;
        isLocked = !actv;
    }

    public void Clear()
    {
        // isActive is never set back to true here, so ListFill does nothing after Clear.
        isActive = false;
        for (int index = 0; index < dataList.Count; index++)
            Destroy(dataList[index]);
        dataList.Clear();
    }

    public void ListFill(int dataCount)
    {
        if (isActive && !refreshing)
        {
            refreshing = true;
            // Existing rows are reused and missing ones created; extra rows are destroyed from the
            // end afterwards.
            for (int index = 0; index < dataCount; index++)
            {
                if (index >= dataList.Count)
                {
                    dataList.Add(Instantiate<GameObject>(dataField, dataPos));
                    LiveryBoardItem tBoard = dataList[index].GetComponent<LiveryBoardItem>();
                    // Each new row gets Checked and Clicked bound to its own index.
                    tBoard.SetControl(new IndexCallable(Checked), new IndexCallable(Clicked), index);
                    dataList[index].SetActive(true);
                }
                if (!(callbackFunction == null))
                    callbackFunction.Call(new object[] { index });
            }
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

    public void setLivery(int index, string tIcon, bool tCoin)
    {
        Image tButton = dataList[index].transform.FindChild("Click").gameObject.transform.FindChild("Button").GetComponent<Image>();
        GameObject tCoinIcon = dataList[index].transform.FindChild("Coin").gameObject;
        Texture2D wTexture = ResourceData.texture2DLoad(tIcon);
        // For a missing texture, the path is logged and the button keeps its previous sprite.
        if (wTexture != null)
            tButton.sprite = Sprite.Create(wTexture, new Rect(0, 0, wTexture.width, wTexture.height), new Vector2(0.5f, 0.5f), 100);
        else
            Debug.Log("ERROR: " + tIcon);
        tCoinIcon.SetActive(tCoin);
    }

    public void setStatus(int index, int tStatus)
    {
        GameObject tCheck = dataList[index].transform.FindChild("Check").gameObject;
        Image tImage = tCheck.GetComponent<Image>();
        // 0 hides the check, 1 shows it unticked and 2 shows it ticked; other values change
        // nothing.
        switch (tStatus)
        {
            case 0:
                tCheck.SetActive(false);
                tImage.sprite = uncheckedIcon;
                break;
            case 1:
                tCheck.SetActive(true);
                tImage.sprite = uncheckedIcon;
                break;
            case 2:
                tCheck.SetActive(true);
                tImage.sprite = checkedIcon;
                break;
        }
    }

    public void Clicked(int clickIndex)
    {
        // Both handlers are ignored while SetActive(false) holds the lock.
        if (!isLocked)
            clickFunction.Call(new object[] { clickIndex });
    }

    public void Checked(int clickIndex)
    {
        if (!isLocked)
            checkFunction.Call(new object[] { clickIndex });
    }
}
