/*
 * Shows a horizontal row of dataField copies and scrolls it by moving the camera this component
 * sits on, not the items. ListFill rebuilds the row and computes the camera's scroll limits. Each
 * Update then reads input, drags the camera with the pointer, keeps a fling going after release,
 * and turns a short tap into a processCell call with the item's index. callbackFunction runs once
 * per new item, and setCompany or setMenuItem fill an item's icon by index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HorizontalList3D : MonoBehaviour {
	public GameObject dataField;
	public float fieldWidth = 1;
   private InputData inputData = new InputData(true, true) ; 
	private Boo.Lang.ICallable processCell;
	private Boo.Lang.ICallable callbackFunction;
	private int touchFinger = -1;
	private float touchX;
	private float touchSpeed = 0;
	private float selectX;
	private int selectedItem = -1;
	/// <summary>
	/// Per-frame drag deltas in whole pixels, averaged on release into touchSpeed: deltas of 10, 20
	/// and 30 give a fling of 20 pixels per frame.
	/// </summary>
	private List<System.Int32>  spdList = new List<System.Int32> ();
	/// <summary>
	/// Camera viewport in screen pixels, with tchY counted from the top so it compares directly
	/// with the flipped input Y.
	/// </summary>
	private float tchX;
	private float tchY;
	private float tchW;
	private float tchH;
	private float minCam;
	private float maxCam;
	private bool isActive = true;
	private List<GameObject>  dataList = new List<GameObject> () ; 
	
	public void Update (){
		if (isActive) controlCheck ();
	}
	
	public void  SetProcess ( Boo.Lang.ICallable pFunc  ,   Boo.Lang.ICallable cFunc  ){
		processCell = pFunc;
		callbackFunction = cFunc;
	}
	
	public void  SetActive ( bool actv  ){
		if ( actv  != isActive ) {
			selectedItem = -1;
			touchFinger = -1;
			touchSpeed = 0;
		}
		isActive = actv;
	}
	
   public void  Clear (){
		isActive = false;
		for (int i = 0; i < dataList.Count ; i ++) {
			Destroy(dataList[i]);
		}
      dataList.Clear();
		maxCam = 0;
		minCam = 0;
		touchSpeed = 0;
	}
	
	public void  ListFill ( int dataCount  ,   bool resetPointer  ){
		// Scales the orthographic half-height by the screen's height-to-width ratio, so a
		// full-screen camera always sees 10.65 world units on either side of its centre.
		GetComponent<Camera>().orthographicSize = (10.65f / Screen.width ) * Screen.height ; 
		tchX = Screen.width  * (GetComponent<Camera>().rect.xMin);
		tchY = Screen.height  * (1 - GetComponent<Camera>().rect.yMax);
		tchW = Screen.width  * (GetComponent<Camera>().rect.width );
		tchH = Screen.height  * (GetComponent<Camera>().rect.height );
		float _posX = 0;
		bool _firstfill = (dataList.Count  == 0);
		Clear();
		for (int i = 0; i < dataCount ; i ++) {
			Vector3 globalPos = new Vector3 ()  ,  localPos = new Vector3()  ,  position = new Vector3()  ; 
			if (i == 0) {
				globalPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 ( tchX + (tchW / 2 )  , 0 , 0 ) );
				localPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 ( tchX  , 0 , 0 ) );
				// Left viewport edge minus viewport centre in world units, which is minus the
				// visible half-width whatever the camera's current position; minCam then puts the
				// first item's left edge on the viewport's left edge, e.g. half-width 10.65 and
				// fieldWidth 1 give 10.65 - 0.5 = 10.15.
				position = localPos - globalPos;
				minCam = _posX - ((position.x) + fieldWidth / 2);
			}
			if (i == dataCount  - 1) {
				globalPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 ( tchX + (tchW / 2 )  , 0 , 0 ) );
				localPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 ( tchX  , 0 , 0 ) );
				position = localPos - globalPos;
				// Same offset from the last item's centre, so at maxCam the last item's left edge
				// meets the viewport's left edge; with one item minCam equals maxCam.
				maxCam = _posX - ((position.x ) + fieldWidth / 2);
			}
			dataList.Add(Instantiate( dataField )) ; 
			dataList[dataList.Count  - 1].transform.position = new Vector3(_posX, 0, 3);
         // The new copy is already last in dataList, so the callback can reach index i through
         // setCompany or setMenuItem before it is shown.
         if (callbackFunction != null) callbackFunction.Call(new object[] {i});
			dataList[dataList.Count  - 1].SetActive( true ) ; 
			_posX += fieldWidth;
		}
		float _currX = transform.position.x;
		if ((resetPointer ) || (_firstfill)) _currX = minCam;
		if (_currX < minCam) _currX = minCam;
		if (_currX > maxCam) _currX = maxCam;
		transform.position = new Vector3( _currX  ,   0  ,   0 );
		isActive = true;
	}
	
	private void  controlCheck (){
		if ((MainVars.WindowLocked ) || ( MainVars.GamePaused )) {
			touchSpeed = 0;
			touchFinger = -1;
			spdList.Clear();
		}
		else {
			Vector3 _tchPos = inputData.getPosition();
			float tX = _tchPos.x, tY = Screen.height  - _tchPos.y ;
			float tDelta = tX - touchX;
			float selDelta = Mathf.Abs(touchX - selectX);
			if (inputData.getButtonDown() ) {
				if ((tX >= tchX ) && (tX < (tchX + tchW )) && (tY >= tchY ) && (tY < (tchY + tchH ))) {
					touchX = tX;
					tDelta = 0;
					// A press during a fling only stops it and selects nothing.
					if (touchSpeed != 0) selectedItem = -1;
					else
					if (processCell != null ) {
						Vector3 _selectX = GetComponent<Camera>().ScreenToWorldPoint(new Vector3 ( tX , 0 , 0 ) );
						selectX = tX;
						// Item i spans half a fieldWidth either side of i*fieldWidth: with
						// fieldWidth 1, world X 2.3 gives (2.3 + 0.5) / 1 = 2.8, truncated to 2.
						selectedItem = (int)((_selectX.x + (0 + fieldWidth / 2)) / fieldWidth);
						if ((selectedItem < 0) || (selectedItem >= dataList.Count )) selectedItem = -1;
					}
					touchSpeed = 0;
					touchFinger = 0;
					spdList.Clear();
				}
			}
			else
			if (inputData.getButtonUp() ) {
				if (touchFinger >= 0) {
					// A release within 150 pixels of where the tap began counts as a tap on the
					// selected item; anything else becomes a fling.
					if ((selDelta < 150) && (selectedItem >= 0)) {
						if (processCell != null ) processCell.Call(new object[] {selectedItem});
						touchSpeed = 0;
						spdList.Clear();
					}
					else {
						spdList.Add((int)tDelta);
						touchSpeed = 0;
						for (int i = 0; i < spdList.Count ; i ++) touchSpeed += spdList[i];
						touchSpeed /= spdList.Count;
					}
					touchFinger = -1;
					selectedItem = -1;
				}
			} else
			if (touchFinger >= 0) {
				if (selDelta >= 150) selectedItem = -1;
				touchX = tX;
				spdList.Add((int)tDelta);
				setPosition ( tDelta ) ; 
			}
			if (touchFinger < 0) {
				if (touchSpeed != 0) {
					float tFactor = Time.timeScale ; 
					if (tFactor < 1) tFactor = 1;
					// Per-frame decay: at 24 fps it is 0.95 - 0.0417 * 4, about 0.78. Dividing by
					// a timeScale above 1 keeps the fling slowing at the same real-time rate when
					// the game runs faster.
					float tDrag = 0.95f - ((Time.deltaTime / tFactor) * 4);
					if (tDrag < 0) tDrag = 0;
					setPosition ( touchSpeed ) ; 
					touchSpeed  *= tDrag;
					if (Mathf.Abs(touchSpeed) < 1) touchSpeed = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Converts a pixel delta to world units through two screen points and moves the camera the
	/// opposite way, so the content follows the pointer; reaching either limit clamps the camera
	/// and ends any fling.
	/// </summary>
	private void  setPosition ( float tDelta  ){
		Vector3 oldPoint = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(0, 0, 0));
		Vector3 newPoint = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(tDelta, 0, 0));
		Vector3 screenDelta = newPoint - oldPoint;
		float xPos = transform.position.x  - screenDelta.x ; 
		if (xPos < minCam) { 
			xPos = minCam;
			touchSpeed = 0;
		}
		if (xPos > maxCam) { 
			xPos = maxCam;
			touchSpeed = 0;
		}
		transform.position = new Vector3(xPos, 0, 0);
	}
	
	public void  setCompany ( int index  ,   Texture2D tIcon  ,   bool coinShow  ){
		SpriteRenderer _cIcon = (SpriteRenderer)dataList[index].transform.FindChild("Airline").GetComponent("SpriteRenderer");
      GameObject _cCoin = dataList[index].transform.FindChild("Coin").gameObject;
      Sprite _cSprite = Sprite.Create (tIcon, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);
      _cCoin.SetActive(coinShow);
		_cIcon.sprite = _cSprite;
	}
	
	public void  setMenuItem ( int index  ,   Texture2D tIcon  ,   bool coinShow  ){
		SpriteRenderer _cIcon = (SpriteRenderer)dataList[index].transform.FindChild("Airport").GetComponent("SpriteRenderer");
      GameObject _cCoin = dataList[index].transform.FindChild("Coin").gameObject;
      Sprite _cSprite = Sprite.Create (tIcon, new Rect(0, 0, 333, 512), new Vector2(0.5f, 0.5f), 100);
      _cCoin.SetActive(coinShow);
		_cIcon.sprite = _cSprite;
	}
}
