/*
 * Shows a price as a dollar amount rounded to whole units, e.g. 12.6 as $13, and hides the label
 * for zero or negative values.
 */
using UnityEngine;

[System.Serializable]
public class PriceLabel : MonoBehaviour {
	public GameObject label;
	public TextMesh textLabel;
	
   public void  Start (){
	}
	
   public void  Update (){
	}
	
	public void  setValue ( float newValue  ){
		if (newValue > 0) {
			label.SetActive ( true  ) ; 
			textLabel.text  = "$" + newValue.ToString ("0");
		}
		else {
			textLabel.text  = string.Empty;
			label.SetActive ( false  ) ; 
		}
	}
}
