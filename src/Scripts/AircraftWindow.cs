/*
 * Drives the livery shop window for the current airport. It shows one aircraft model at a time,
 * lists that aircraft's liveries on a LiveryBoard, applies the chosen livery's textures and
 * handles purchases through StoreManager. startUp must run first to wire the board's fill, check
 * and click callbacks through IndexHandler. WindowOpen reloads which liveries are bought and
 * selected from a per-airport file, setAircraft loads the model and collects its renderers, and
 * setLivery applies textures and the price. WindowClose writes the selection back and, after a
 * purchase, starts one cloud save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ICallable = Boo.Lang.ICallable;

[Serializable]
public class AircraftWindow : MonoBehaviour {
	public LiveryBoard liveryBoard;
	public GameObject aircraftImage;
	public Image airportIcon;
	public Image aircraftIcon;
	public GameObject flagObject;
	public Text priceText;
	public ControlButton leftButton;
	public ControlButton rightButton;
	public ControlButton purchaseButton;
	public SceneData[] aircraftList;
	/// <summary>
	/// Set after a successful purchase; nothing here clears it.
	/// </summary>
	public bool cashChange;

	//private
	private bool isOpened;
	private bool isLocked;
	private GameObject aircraftObject;
	private GameObject windowObject;
	/// <summary>
	/// Called with no arguments whenever the window opens or closes.
	/// </summary>
	private ICallable controlFunction;
	private ICallable returnFunction;
	/// <summary>
	/// Called with the cash shortfall when a purchase cannot be paid.
	/// </summary>
	private ICallable purchaseFunction;
	private AudioSource purchaseSound;
	/// <summary>
	/// Index into the current aircraft's liveries; it is reset to 0 whenever the aircraft changes.
	/// </summary>
	private int currentLivery;
	private int currentAircraft;

	/// <summary>
	/// Renderers of the loaded model, one per texture entry of the aircraft's first livery;
	/// setLivery matches them to texture entries by index.
	/// </summary>
	private List<Renderer> mainMaterials = new List<Renderer>();
	private string liveryItem = string.Empty;
	private float liveryPrice;
	private Renderer flagRenderer;
	/// <summary>
	/// Set by a purchase so that the next WindowClose triggers a cloud save.
	/// </summary>
	bool cloudSync;

	/// <summary>
	/// Adapts an Action&lt;int&gt; to ICallable by converting the first argument to int.
	/// </summary>
	class IndexHandler : ICallable {
		private Action<int> target;

		public IndexHandler(Action<int> handler){
			target = handler;
		}

		public object Call(object[] args){
			target(Convert.ToInt32(args[0]));
			return null;
		}
	}

	/// <summary>
	/// Does nothing unless MainVars.started, which leaves windowObject null; the open and close
	/// paths check it for null.
	/// </summary>
	public virtual void startUp(){
		if(MainVars.started){
			windowObject = transform.FindChild("Window").gameObject;
			purchaseSound = GetComponent<AudioSource>();

			liveryBoard.SetProcess(new IndexHandler(listFill), new IndexHandler(listCheck), new IndexHandler(listClick));
			for(int i = 0; i < aircraftList.Length; i++){
				aircraftList[i].startUp();
			}
		}
	}

	//0: Functions

	public virtual void SetControl(ICallable ctrFunction, ICallable returnFunc, ICallable purchaseFunc){
		controlFunction = ctrFunction;
		returnFunction = returnFunc;
		purchaseFunction = purchaseFunc;
	}

	//1: Window Open

	public virtual bool isOpen(){
		return isOpened;
	}

	public virtual void WindowOpen(bool refreshList){
		if(!isOpened){
			isOpened = true;
			isLocked = false;
			// Both global locks stay set until WindowClose.
			MainVars.WindowLocked = true;
			MainVars.InputLocked = true;

			if(windowObject != null) windowObject.SetActive(true);
			if(controlFunction != null) controlFunction.Call(new object[0]);

			aircraftImage.SetActive(true);
			// Without refreshList, the last viewed aircraft and livery are shown again.
			if(refreshList){
				currentAircraft = 0;
				currentLivery = 0;
			}
			Texture2D nTexture = ResourceData.texture2DLoad("Airports/Prefab/Titles/Airport"+ MainVars.CurrentAirport.ToString("00"));
			airportIcon.sprite = Sprite.Create(nTexture, new Rect(0,0, nTexture.width, nTexture.height), new Vector2(0.5f, 0.5f), 100f);
			// Bought and selected flags are reloaded on every open, so changes made since the last
			// open show up.
			readAircraftSelected(aircraftList[MainVars.CurrentAirport]);
			setAircraft();
		}
	}

	public virtual void WindowClose(){
		if(isOpened){
			isOpened = false;
			MainVars.WindowLocked = false;
			MainVars.InputLocked = false;

			if(windowObject != null) windowObject.SetActive(false);
			if(controlFunction != null) controlFunction.Call(new object[0]);

			aircraftImage.SetActive(false);
			aircraftClear();
			saveAircraftSelected();
			if(cloudSync){
				cloudSync = false;
				MainVars.cloudBuffer = true;
				MainVars.cloudSave();
			}
		}
	}

	public virtual void aircraftPurchase(){
		if(!isLocked){
			isLocked = true;
			// isLocked blocks a second purchase while this one runs.
			float tCash = StoreManager.getCash();

			if(tCash >= liveryPrice){
				if(StoreManager.buyProduct(liveryItem)){
				    cashChange = true;
					if(purchaseSound != null) purchaseSound.Play();
					// A bought livery is selected at once; setLivery then disables the purchase
					// button because the livery is now bought.
					aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Selected = true;
					aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Buyed = true;

					liveryBoard.ListFill(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries.Count);
					setLivery();
					// saveAll adds the item to the selection file of every airport, not only the
					// current one.
					saveAll();
					cloudSync = true;
				}
			}else{
				// Too little cash closes the window and reports the shortfall, e.g. price 300 and
				// cash 120 pass 180.
				WindowClose();
				if(purchaseFunction != null) purchaseFunction.Call(new object[]{ liveryPrice - tCash });
			}
			isLocked = false;
		}
	}

	public virtual void WindowExit(){
		WindowClose();
		if(returnFunction != null) returnFunction.Call(new object[0]);
	}

	public virtual void listFill(int tIndex){
		// Board status is 0 for liveries not bought or whose product ID ends in _0, 1 for bought
		// but unselected, and 2 for bought and selected.
		int tStatus = 0;
		string tProduct = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].productID;

		if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Buyed){
			if(tProduct.Substring(tProduct.Length - 2) != "_0"){
				if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Selected){
					tStatus = 2;
				}else{
					tStatus = 1;
				}
			}
		}

		liveryBoard.setLivery(tIndex, aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].IconPath, !aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Buyed);
		liveryBoard.setStatus(tIndex, tStatus);
	}

	public virtual void listCheck(int tIndex){
		int tStatus = 0;
		string tProduct = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].productID;

		// The flag toggles for any livery, but the shown status only changes for bought liveries
		// without the _0 ending.
		aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Selected = !aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Selected;

		if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Buyed){
			if(tProduct.Substring(tProduct.Length - 2) != "_0"){
				if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[tIndex].Selected){
					tStatus = 2;
				}else{
					tStatus = 1;
				}
			}
		}

		liveryBoard.setStatus(tIndex, tStatus);
	}

	public virtual void listClick(int tIndex){
		// A click only previews the livery; buying or selecting goes through aircraftPurchase or
		// listCheck.
		currentLivery = tIndex;
		setLivery();
	}

	public virtual void aircraftBack(){
		if(currentAircraft > 0){
			currentAircraft--;
			currentLivery = 0;
			setAircraft();
		}
	}

	public virtual void aircraftNext(){
		if(currentAircraft < (aircraftList[MainVars.CurrentAirport].aircraftData.Count - 1)){
			currentAircraft++;
			currentLivery = 0;
			setAircraft();
		}
	}

	/// <summary>
	/// If any bought, non-_0 livery is unselected, all of them become selected; otherwise all
	/// become deselected. Liveries ending in _0 are never changed.
	/// </summary>
	public virtual void selectAll(){
		if(!isLocked){
			bool selectAll = false;

			isLocked = true;
			//check
			for(int i = 0; i < aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries.Count; i++){
				string tProduct = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[i].productID;

				if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[i].Buyed){
					if((tProduct.Substring(tProduct.Length - 2) != "_0") && (!aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[i].Selected)){
						selectAll = true;
						break;
					}
				}
			}

			for(int i = 0; i < aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries.Count; i++){
				string tProduct = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[i].productID;

				if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[i].Buyed){
					if(tProduct.Substring(tProduct.Length - 2) != "_0")
						aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[i].Selected = selectAll;
				}
			}

			liveryBoard.ListFill(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries.Count);
			isLocked = false;
		}
	}

	//Window Private Functions

	void aircraftClear(){
		// Destroys the material instances and renderers first, then the model.
		liveryKill();
		if(aircraftObject != null) Destroy(aircraftObject);
		aircraftObject = null;
	}

	void setAircraft(){
		// The logo and the model share a file name taken from the last segment of meshPath.
		string tFile = getAircraftPath();
		Texture2D nTexture = ResourceData.texture2DLoad("Aircraft/AircraftLogos/" + tFile);
		aircraftIcon.sprite = Sprite.Create(nTexture, new Rect(0,0, nTexture.width, nTexture.height), new Vector2(0.5f, 0.5f), 100f);

		aircraftClear();
		aircraftObject = ResourceData.objectLoad("Aircraft/Menu/" + tFile, aircraftImage.transform.FindChild("Aircraft").transform);
		aircraftObject.transform.position = new Vector3(0, 0, 0);
		aircraftObject.SetActive(true);

		//get materials
		for(int i = 0; i < aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[0].Textures.Length; i++){
			// An empty object path uses the renderer of the root Object child; otherwise
			// getObjectIn follows the path. The same renderer can therefore appear in the list
			// more than once.
			if(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[0].Textures[i].@object.Length == 0){
				mainMaterials.Add((aircraftObject.transform.FindChild("Object").gameObject).GetComponent<Renderer>());
			}else{
				GameObject tObject = getObjectIn(aircraftObject.transform.FindChild("Object").gameObject, aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[0].Textures[i].@object);
				mainMaterials.Add(tObject.GetComponent<Renderer>());
			}
		}

		// The flag renderer is looked up once and kept across aircraft changes.
		if(flagObject != null){
			if(flagRenderer == null)
				flagRenderer = flagObject.GetComponent<Renderer>();
		}

		leftButton.buttonEnabled = currentAircraft > 0;
		rightButton.buttonEnabled = currentAircraft < (aircraftList[MainVars.CurrentAirport].aircraftData.Count - 1);
		leftButton.buttonSet();
		rightButton.buttonSet();
		// The board is refilled before setLivery so that every row shows the new aircraft's
		// liveries.
		liveryBoard.ListFill(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries.Count);
		setLivery();
	}

	string getAircraftPath(){
		string ret = string.Empty;
		string tPath = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].meshPath;

		// Keeps only the part after the last slash, e.g. Aircraft/Models/B737 gives B737; a path
		// without slashes is returned whole.
		for(int i = 0; i < tPath.Length; i++){
			if(tPath.Substring(i, 1) == "/")
				ret = string.Empty;
			else
				ret = ret + tPath.Substring(i, 1);
		}

		return ret;
	}

	void liveryKill(){
		//Destroy materials
		for(int i = 0; i < mainMaterials.Count; i++){
			if(mainMaterials[i] != null){
				// Reading materials yields the renderer's own material instances, which are
				// destroyed together with the renderer component.
				for(int j = 0; j < mainMaterials[i].materials.Length; j++)
					Destroy(mainMaterials[i].materials[j]);
				Destroy(mainMaterials[i]);
			}
		}
		mainMaterials.Clear();
	}

	void setLivery(){
		string curPath = string.Empty;
		Texture tTex = null;

		for(int i = 0; i < mainMaterials.Count; i++){
			// Consecutive entries with the same texture path reuse the texture already loaded.
			if(curPath != aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Textures[i].texturePath)
				tTex = ResourceData.textureLoad(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Textures[i].texturePath);

			if(mainMaterials[i] != null)
				mainMaterials[i].materials[aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Textures[i].materialIndex].SetTexture("_MainTex", tTex);

			curPath = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Textures[i].texturePath;
		}

		if(flagRenderer != null)
			flagRenderer.materials[0].SetTexture("_MainTex", ResourceData.textureLoad(aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].FlagPath));

		liveryItem = aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].productID;
		bool pEnabled = !aircraftList[MainVars.CurrentAirport].aircraftData[currentAircraft].liveries[currentLivery].Buyed;
		float tPrice = StoreManager.getItemPrice(liveryItem);
		// A livery priced 0 is granted through StoreManager if not yet bought and never offers a
		// purchase. The shown price is 0 whenever the button is disabled.
		if((pEnabled) && (tPrice == 0))
			StoreManager.giveItemEnabled(liveryItem);
		if(tPrice == 0) pEnabled = false;

		if(pEnabled) liveryPrice = tPrice; else liveryPrice = 0;
		priceText.text = "$" + liveryPrice.ToString("0");
		purchaseButton.buttonEnabled = pEnabled;
		purchaseButton.buttonSet();
	}

	public static void readAircraftSelected(SceneData tScene){
		bool tBuyed = false;
		// There is one selection file per airport, numbered from 1 with two digits. It holds a
		// word count followed by that many encrypted product IDs.
		string tFile = "1A20B0C8D1EF0" + (MainVars.CurrentAirport + 1).ToString("00");
		List<string> tList = new List<string>();
		tList.Clear();

		//read file
		if(MainVars.checkFile(tFile)){
			BinaryFile tDFile = new BinaryFile(tFile);

			if(tDFile.fileOk()){
				int tInt = tDFile.readWord();
				for(int i = 0; i < tInt; i++)
					tList.Add(tDFile.readEncryptString());
			}

			tDFile.Close();
		}

		for(int i = 0; i < tScene.aircraftData.Count; i++){
			for(int j = 0; j < tScene.aircraftData[i].liveries.Count; j++){
				// With a non-empty list, ownership comes from StoreManager and a livery is
				// selected when it is owned and listed; _0 liveries are always selected.
				if(tList.Count > 0){
					tBuyed = StoreManager.isOwn(tScene.aircraftData[i].liveries[j].productID);
					tScene.aircraftData[i].liveries[j].Selected = false;
					tScene.aircraftData[i].liveries[j].Buyed = tBuyed;
					if(tBuyed){
						for(int k = 0; k < tList.Count; k++){
							if(tList[k].CompareTo(tScene.aircraftData[i].liveries[j].productID) == 0){
								tScene.aircraftData[i].liveries[j].Selected = true;
								break;
							}
						}
					}
					if(tScene.aircraftData[i].liveries[j].productID.Substring(tScene.aircraftData[i].liveries[j].productID.Length - 2).CompareTo("_0") == 0) tScene.aircraftData[i].liveries[j].Selected = true;
				}else{
					// With no file or an empty list, _0 liveries count as bought and selected, and
					// the rest take ownership from StoreManager and stay unselected.
					if(tScene.aircraftData[i].liveries[j].productID.Substring(tScene.aircraftData[i].liveries[j].productID.Length - 2).CompareTo("_0") == 0){
						tScene.aircraftData[i].liveries[j].Buyed = true;
						tScene.aircraftData[i].liveries[j].Selected = true;
					}else{
						tBuyed = StoreManager.isOwn(tScene.aircraftData[i].liveries[j].productID);
						tScene.aircraftData[i].liveries[j].Buyed = tBuyed;
						tScene.aircraftData[i].liveries[j].Selected = false;
					}
				}
			}
		}

		recalcIncome();
	}

	void saveAircraftSelected(){
		List<string> tList = new List<string>();
		string tFile = "1A20B0C8D1EF0" + (MainVars.CurrentAirport + 1).ToString("00");
		// The file is deleted and rewritten in full. _0 liveries are left out because reading
		// selects them anyway.
		MainVars.deleteFile(tFile);

		for(int i = 0; i < aircraftList[MainVars.CurrentAirport].aircraftData.Count; i++){
			for(int j = 0; j < aircraftList[MainVars.CurrentAirport].aircraftData[i].liveries.Count; j++){
				if((aircraftList[MainVars.CurrentAirport].aircraftData[i].liveries[j].productID.Substring(aircraftList[MainVars.CurrentAirport].aircraftData[i].liveries[j].productID.Length - 2).CompareTo("_0") != 0) && (aircraftList[MainVars.CurrentAirport].aircraftData[i].liveries[j].Selected)){
					tList.Add(aircraftList[MainVars.CurrentAirport].aircraftData[i].liveries[j].productID);
				}
			}
		}

		//write a file
		BinaryFile tDFile = new BinaryFile(tFile);
		if(tDFile.fileOk()){
			tDFile.writeWord(tList.Count);
			for(int i = 0; i < tList.Count; i++)
				tDFile.writeEncryptString(tList[i]);
		}

		tDFile.Close();
	}

	void saveAll(){
		int airportBuy;
		string tFile = string.Empty;
		string strBuff = string.Empty;
		bool notBuyed = false;
		List<string> tList = new List<string>();

		// Goes through every airport's file. A file that already lists liveryItem is left alone;
		// any other is rewritten with the item appended, e.g. A,B becomes A,B,C, and a missing
		// file becomes just C.
		for(int i = 0; i < MainVars.AirportData.Length; i++){
			tList.Clear();
			airportBuy = i + 1;
			tFile = "1A20B0C8D1EF0" + airportBuy.ToString("00");
			notBuyed = false;

			if(MainVars.checkFile(tFile)){
				BinaryFile tDFile = new BinaryFile(tFile);

				if(tDFile.fileOk()){
					int tInt = tDFile.readWord();
					for(int j = 0; j < tInt; j++){
						strBuff = tDFile.readEncryptString();
						tList.Add(strBuff);

						// Once the item is found, reading stops and the file is not rewritten, so
						// the partial tList is discarded.
						if(strBuff == liveryItem){
							notBuyed = true;
							break;
						}
					}
				}
				tDFile.Close();
			}

			if(!notBuyed){
				tList.Add(liveryItem);
				MainVars.deleteFile(tFile);

				BinaryFile sDFile = new BinaryFile(tFile);
				if(sDFile.fileOk()){
					sDFile.writeWord(tList.Count);
					for(int j = 0; j < tList.Count; j++)
						sDFile.writeEncryptString(tList[j]);
				}
				sDFile.Close();
			}
		}
	}

	static void recalcIncome(){
	}

	/// <summary>
	/// Walks a semicolon-separated child path, e.g. Body;Wing;Flap finds Body under mainObj, Wing
	/// under Body, then Flap. A name without semicolons is found directly under mainObj.
	/// </summary>
	GameObject getObjectIn(GameObject mainObj, string objName){
		GameObject ret = null;
		string tName = objName;
		string tObject = string.Empty;
		int tPos = tName.IndexOf(";");

		while(tPos >= 0){
			tObject = tName.Substring(0, tPos);
			tName = tName.Substring(tPos + 1);
			if(ret == null)
				ret = mainObj.transform.FindChild(tObject).gameObject;
			else
				ret = ret.transform.FindChild(tObject).gameObject;

			tPos = tName.IndexOf(";");
		}

		if(ret == null)
			ret = mainObj.transform.FindChild(tName).gameObject;
		else
			ret = ret.transform.FindChild(tName).gameObject;

		return ret;
	}
}
