/*
 * Draws a four-button immediate-mode menu that slides in from the right screen edge and back out,
 * so buttonsDraw has to run inside a GUI pass every frame. setButtons lays out the column; the
 * slide-in starts once three seconds of buttonsDraw calls have passed. A press reports the button
 * index through btnCallback, and menuOut's callback fires once the menu is fully off screen.
 */
using UnityEngine;

[System.Serializable]
public class MenuButtons {
	public bool enabled;
	private float startTime = 3;
	private GUIStyle btnStyle;
	private string[] btnText;
	private Rect[] btnRect;
	private Boo.Lang.ICallable btnCallback;
	private float menuPos;
	/// <summary>
	/// -1 slides in, 1 slides out, 0 holds still.
	/// </summary>
	private int transit;
	private float menuSpeed;
	private float menuX;
   private Boo.Lang.ICallable outCallback;
   public virtual void  setButtons ( GUIStyle bStyle ,   Boo.Lang.ICallable bCallback  ){
		btnStyle = bStyle;
		btnCallback = bCallback;
		transit = -1;
		menuPos = Screen.width ;
		btnText = new string[4] ; 
		btnRect = new Rect[4] ; 
		btnText[0] = MainVars.correctString("PLAY", "JOGAR", "JUGAR");
		btnText[1] = MainVars.correctString("SETUP", "OPÇÕES", "OPCIONES");
		btnText[2] = MainVars.correctString("BUY CREDITS", "COMPRAR CRÉDITOS", "COMPRAR CRÉDITOS");
		btnText[3] = MainVars.correctString("EXIT", "SAIR", "SALIR");
		float _buttonWidth = Screen.width  * 0.4f ; 
		float _buttonHeight = Screen.height  * 0.1f ; 
		// Centres the column with 10-pixel gaps: a screen 800 high gives 80-pixel buttons, a
		// 350-pixel stack and a top Y of 225.
		float _currentY = ( Screen.height  - ((((btnText.Length ) - 1) * 10 ) + (btnText.Length  * _buttonHeight ) ) )  * 0.5f ; 
		for (int i = 0; i < btnRect.Length ; i ++) {
			btnRect[i] = new Rect ( menuPos ,  _currentY ,  _buttonWidth ,  _buttonHeight  ) ;
			_currentY += _buttonHeight  + 10;
		}
		// Centres the buttons in the right half: width 1000 gives 400-wide buttons at X 550, and a
		// menuSpeed of 1800 pixels per second makes each slide last a quarter second.
		menuX = (Screen.width  * 0.5f) + (((Screen.width  * 0.5f) - _buttonWidth ) * 0.5f);
		menuSpeed = (Screen.width  - menuX) * 4 ; 
		enabled = true;
	}
	public virtual void  menuIn (){
		transit = -1;
	}
	public virtual void  menuOut ( Boo.Lang.ICallable endCallback  ){
		outCallback = endCallback;
		transit = 1 ; 
	}
	public virtual void  buttonsDraw (){
		if (startTime <= 0) {
			if (transit != 0) {
				menuPos += transit  * menuSpeed  * Time.deltaTime ; 
				if ((menuPos < menuX ) && (transit < 0)) {
					transit = 0;
					menuPos = menuX;
				}
				if ((menuPos >= Screen.width ) && (transit > 0)) {
					transit = 0;
					menuPos = Screen.width ;
					if (outCallback != null) outCallback.Call(new object[0]);
				}
				for (int i = 0; i < btnRect.Length ; i ++) {
					btnRect[i].x = menuPos;
				} 
			}
		}
		else {
			startTime -= Time.deltaTime ; 
			if (startTime < 0) startTime = 0;
		}
		if (menuPos < Screen.width ) {
			// While moving or disabled the text is drawn as labels, so nothing can be pressed
			// mid-slide.
			if ((transit != 0) || (!enabled)) {
				for (int i = 0; i < btnRect.Length ; i ++) {
					GUI.Label (btnRect[i], btnText[i], btnStyle);
				}
			}
			else {
				for (int i = 0; i < btnRect.Length ; i ++) {
					if (GUI.Button (btnRect[i], btnText[i], btnStyle)) {
						if (btnCallback != null) btnCallback.Call(new object[] {i});
					}
				}
			}
		}
	}
}
