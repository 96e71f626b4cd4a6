/*
 * View that, while active, moves the main camera every frame to the position and rotation of a
 * chosen point object. setWindow loads a panel sprite named by panelList, stores the point list
 * and starts at index 0 with the panel shown. addIndex cycles through the points, showing the
 * panel only at index 0, and clear hides everything. MainVars.isLoud is true while the view is
 * active.
 */
using UnityScript.Lang;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class WindowView : MonoBehaviour {
	/// <summary>
	/// setWindow resets this to 0; LateUpdate indexes pointList with it, so it must stay below
	/// pointList.Count.
	/// </summary>
	public int wndIndex;
	public List<string> panelList;
	private GameObject panelObject;
	private Image panelImage;
	private GameObject windowObject1;
	private bool wndActive;
	private List<GameObject> pointList;
	private int panelType;
	private int windowType;
	public virtual void Start() {
		if (MainVars.started) {
			panelObject = transform.FindChild("Panel").gameObject;
			windowObject1 = transform.FindChild("Window1").gameObject;
			panelImage = panelObject.GetComponent<Image>();
		}
	}

	/// <summary>
	/// Applying the pose in LateUpdate places the camera after the frame's Update calls.
	/// </summary>
	public virtual void LateUpdate() {
		if (wndActive) {
			Camera.main.transform.position = pointList[wndIndex].transform.position;
			Camera.main.transform.eulerAngles = pointList[wndIndex].transform.eulerAngles;
		}
	}

	/// <summary>
	/// Does nothing unless active, and drops the panel sprite as well as hiding both objects.
	/// </summary>
	public virtual void clear() {
		if (wndActive) {
			wndActive = false;
			windowObject1.SetActive(false);
			panelObject.SetActive(false);
			panelImage.sprite = null;
			MainVars.isLoud = false;
		}
	}

	public virtual void setWindow(int pType, int wType, List<GameObject> wList) {
		// pType indexes panelList to build the resource path "Aircraft/Panels/<name>".
		Texture2D myTexture = ResourceData.texture2DLoad("Aircraft/Panels/" + panelList[pType]);
		panelImage.sprite = Sprite.Create(myTexture , new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f,0.5f), 100f);
		MainVars.isLoud = true;
		pointList = wList;
		wndIndex = 0;
		panelType = pType;
		windowType = wType;
		wndActive = true;
		windowObject1.SetActive(false);
		panelObject.SetActive(true);
	}

	public virtual void addIndex() {
		if (wndActive) {
			int newIndex = wndIndex + 1;
			// Wraps to 0 past the end: with three points the order is 0, 1, 2, 0. Above index 0
			// the panel is hidden, and Window1 shows only when windowType is 0.
			if (newIndex >= pointList.Count) newIndex = 0; 			if (newIndex > 0) {
				panelObject.SetActive(false);
				windowObject1.SetActive(windowType==0);
			}
			else {
				panelObject.SetActive(true);
				windowObject1.SetActive(false);
			}
			wndIndex = newIndex;
		}
	}

	public virtual void Main() {}

}
