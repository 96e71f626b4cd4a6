/*
 * Runs a row of camera-rendered buttons. Each slot holds three language variants, and only the one
 * for MainVars.lngCode is shown. Start spreads the slots evenly across the viewport. SetMenu sets
 * each slot to disabled, on or blinking through its Animator and toggles an optional storm marker.
 * A press picks a slot, and its index goes to processCell on release.
 */
using UnityEngine;

[System.Serializable]
public class LngButtons {
	public GameObject[] button;
}

[System.Serializable]
public class MenuCam : MonoBehaviour {
	public LngButtons[] buttons;
	public GameObject[] btnStorm;
	private InputData inputData = new InputData (true, true) ; 
	private Boo.Lang.ICallable processCell;
	private float tchX;
	private float tchY;
	private float tchW;
	private float tchH;
	private int touchFinger = -1;
	private int selectedButton = -1;
	/// <summary>
	/// Last status sent to each slot: 0 disabled, 1 on, 2 blinking; every slot starts at 0.
	/// </summary>
	private int[] buttonData;
	public void  Start (){
		GetComponent<Camera>().orthographicSize = (10.65f / Screen.width ) * Screen.height ; 
		tchX = Screen.width  * (GetComponent<Camera>().rect.xMin);
		tchY = Screen.height  * (1 - GetComponent<Camera>().rect.yMax);
		tchW = Screen.width  * (GetComponent<Camera>().rect.width );
		tchH = Screen.height  * (GetComponent<Camera>().rect.height );
		float _buttonWidth = (Screen.width  * GetComponent<Camera>().rect.width ) / buttons.Length;
		float _buttonY = Screen.height  - (Screen.height  * 0.125f);
		// Slot centres: an 800-pixel viewport and 5 slots give 80, 240, 400 and so on; only the
		// world X is used, while Y and Z come from this camera.
		float _buttonX = _buttonWidth / 2;
		buttonData = new int[buttons.Length ];
		for (int i = 0; i < buttons.Length ; i ++) {
			buttonData[i] = 0;
			Vector3 camPos = GetComponent<Camera>().ScreenToWorldPoint(new Vector3(_buttonX, _buttonY, 0));
			for (int x = 0; x < 3; x ++) {
				buttons[i].button[x].transform.position = new Vector3(camPos.x, transform.position.y, transform.position.z);
				buttons[i].button[x].SetActive(MainVars.lngCode  == x);
			}
			if (btnStorm[i] != null) {
				btnStorm[i].transform.position = new Vector3(camPos.x, transform.position.y, transform.position.z);
				btnStorm[i].SetActive(false);
			}
			_buttonX += _buttonWidth;
		}
	}
	
	public void  Update (){
		if (! MainVars.GamePaused ) controlCheck();
	}
	
	public void  SetProcess ( Boo.Lang.ICallable pFunc  ){
		processCell = pFunc;
	}
	
	private void  SetStatus ( int btn  ,   int cStatus  ){
		for (int i = 0; i < 3; i ++) {
			// Only the visible language variant receives the trigger.
			if (buttons[btn].button[i].activeSelf ) {
				Animator bAnimator = (Animator)buttons[btn].button[i].GetComponent("Animator");
				if (bAnimator != null) {
					switch (cStatus) {
						case 0:
							bAnimator.SetTrigger("Disable");
							break;
						case 1:
							bAnimator.SetTrigger("On");	
							break;
						case 2:
							bAnimator.SetTrigger("Blink");	
							break;
					}
				}
			}
		}
	}
		
	public void  SetMenu ( int acfStatus  ,   bool[] btEnabled  ,   bool[] btAlert  ,   bool isStorm  ){
		for (int i = 0; i < buttons.Length ; i ++) {
			bool _sShow = isStorm;
			int _cStatus = 1;
			if (btAlert[i]) _cStatus = 2;
			// Disabled wins over alert, and a disabled slot never shows its storm marker.
			if (!btEnabled[i]) _cStatus = 0;
			if (_cStatus == 0) _sShow = false;
			// Triggers fire only when a slot's status changes.
			if (buttonData[i] != _cStatus) SetStatus(i, _cStatus);
			// Slot 5 also hides its storm marker when acfStatus is above 10.
			if ((i == 5) && (acfStatus > 10)) _sShow = false;
			if (btnStorm[i] != null) {
				if ( btnStorm[i].activeSelf  != _sShow) btnStorm[i].SetActive ( _sShow  ) ; 
			}
			buttonData[i] = _cStatus;
		}
	}
	
	private void  controlCheck (){
		Vector3 _tchPos = inputData.getPosition();
		float tX = _tchPos.x, tY = Screen.height  - _tchPos.y ;
		if (inputData.getButtonDown() ) {
			if ((tX >= tchX ) && (tX < (tchX + tchW )) && (tY >= tchY ) && (tY < (tchY + tchH ))) {
				if (touchFinger < 0) {
					touchFinger = 0;
					// Slot from pointer X: 800 pixels and 5 slots make 160-pixel slots, so X 350
					// picks slot 2; disabled slots are ignored.
					selectedButton = (int)(tX / (tchW  / buttons.Length ) );
					if ((selectedButton < 0) || (selectedButton > (buttons.Length  - 1))) selectedButton = -1;
					if ((selectedButton >= 0) && (buttonData[selectedButton] == 0)) selectedButton = -1;
				}
			}
		}
		else
		if (inputData.getButtonUp() ) {
			// The slot chosen at press is reported on release, wherever the pointer is by then.
			if ((selectedButton >= 0) && (processCell != null)) processCell.Call(new object[] {selectedButton});
			touchFinger = -1;
			selectedButton = -1;
		}
	}
}
