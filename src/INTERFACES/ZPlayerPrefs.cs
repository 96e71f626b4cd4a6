/*
 * Wraps Unity PlayerPrefs so that keys and values are stored as shifted character strings, with
 * numbers and booleans written as formatted text. Every typed getter goes through GetString, which
 * shifts the lookup key the same way and reverses the shift on the stored value. DeleteAll and
 * Save call PlayerPrefs directly.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class ZPlayerPrefs : MonoBehaviour {
	[NonSerialized]
	static bool useSecure = true;

	public static void DeleteAll(){
		PlayerPrefs.DeleteAll();
	}

	public static void DeleteKey(string key){
		PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// True is any stored value above 5999. SetBool writes a random 6000 to 9998 for true and 1111
	/// to 5989 for false, so the stored number varies between saves.
	/// </summary>
	public static bool GetBool(string key){
		int tInt = GetInt(key);
		if(tInt > 5999)
			return true;
		else
			return false;
	}

	public static float GetFloat(string key){
		string tString = GetString(key);
		float tFloat = 0;

		// A missing or unparsable value reads as 0.
		if(!float.TryParse(tString, out tFloat)){
			tFloat = 0;
		}

		return tFloat;
	}

	/// <summary>
	/// Ints are read as floats and truncated, which matches the eight-decimal text SetInt writes.
	/// </summary>
	public static int GetInt(string key){
		float tFloat = GetFloat(key);
		return (int)tFloat;
	}

	public static string GetString(string key){
		return (decryptString(PlayerPrefs.GetString(encryptString(key))));
	}

	public static bool HasKey(string key){
		return PlayerPrefs.HasKey(encryptString(key));
	}

	public static void SetBool(string key, bool itemValue){
		if(itemValue)
			SetInt(key, UnityEngine.Random.Range(6000, 9999));
		else
			SetInt(key, UnityEngine.Random.Range(1111, 5990));
	}

	public static void SetInt(string key, int value){
		string tString = value.ToString("0.00000000");
		SetString(key, tString);
	}

	public static void SetFloat(string key, float value){
		string tString = value.ToString("0.00000000");
		SetString(key, tString);
	}

	public static void SetString(string key, string value){
		PlayerPrefs.SetString(encryptString(key), encryptString(value));
	}

	public static void Save(){
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds the next key digit to each character code, cycling through the key and wrapping past
	/// 255, e.g. code 254 with digit 4 becomes 2. decryptString subtracts the same digits in the
	/// same order, so both methods must keep the same key.
	/// </summary>
	static string encryptString(string tString){
		string ret = string.Empty;
		string curKey = "4329145639215463921456739285439728";
		int curPos = 0;
		int curKChar;
		int tChar;

		if(useSecure){
			for(int i = 0; i < tString.Length; i++){
				curKChar = int.Parse(curKey.Substring(curPos, 1));
				tChar = tString[i];
				tChar += curKChar;
				if(tChar >= 256) tChar -= 256;
				ret += (char)tChar;

				curPos++;
				if(curPos >= curKey.Length) curPos = 0;
			}
		}else{
			ret = tString;
		}

		return ret;
	}

	static string decryptString(string tString){
		string ret = string.Empty;
		string curKey = "4329145639215463921456739285439728";
		int curPos = 0;
		int curKChar;
		int tChar;

		if(useSecure){
			for(int i = 0; i < tString.Length; i++){
				curKChar = int.Parse(curKey.Substring(curPos, 1));
				tChar = tString[i];
				tChar -= curKChar;
				if(tChar < 0) tChar += 256;
				ret += (char)tChar;

				curPos++;
				if(curPos >= curKey.Length) curPos = 0;
			}
		}else{
			ret = tString;
		}

		return ret;
	}
}
