/*
 * Two-state toggle that shows buttonOn or buttonOff. Start inverts buttonState first, so setState
 * sees a change and applies the starting value.
 */
using UnityEngine;

[System.Serializable]
public class MenuSelection : MonoBehaviour {
	public bool buttonState;
	public GameObject buttonOn;
	public GameObject buttonOff;
	
   public void  Start (){
		startState ( ) ; 
	}
	
   public void  Update (){
	}
	
	private void  startState (){
		bool _cState = buttonState;
		buttonState = !buttonState;
		setState ( _cState ) ; 
	}
	
	public void  setState ( bool newState  ){
		bool _newState = newState;
		// The objects are switched only on a real change.
		if ( _newState  != buttonState ) { 
			buttonOn.SetActive ( _newState  ) ; 
			buttonOff.SetActive ( !_newState  ) ; 
		}
		buttonState  = _newState;
	}
	
	public bool getState (){
		return buttonState;
	}
}
