/*
 * Static helpers that load assets from Unity Resources by path and pick a clothing texture offset
 * for spawned characters. An empty path returns null without calling Resources.Load. The
 * objectLoad overloads instantiate a copy of the loaded prefab, optionally under a parent, and log
 * the path when nothing is found there.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class ResourceData : MonoBehaviour
{
    public static Texture2D texture2DLoad(string texturePath)
    {
        // The cast goes through Texture, so a resource that is a Texture but not a Texture2D
        // throws InvalidCastException instead of giving null.
        return texturePath == string.Empty ? null : (Texture2D) (Resources.Load(texturePath) as Texture);
    }


    public static Texture textureLoad(string texturePath)
    {
        return texturePath == string.Empty ? null : Resources.Load(texturePath) as Texture;
    }

    public static AudioClip audioLoad(string audioPath)
    {
        return audioPath == string.Empty ? null : Resources.Load(audioPath) as AudioClip;
    }

    public static GameObject objectLoad(string objPath)
    {
        GameObject newObj = null;

        if (objPath != string.Empty)
        {
            // The direct cast throws if the resource exists but is not a GameObject; a missing
            // resource gives null and is logged.
            GameObject loadedObj = (GameObject) Resources.Load(objPath);

            if (loadedObj != null)
                newObj = Instantiate(loadedObj);
            else
                Debug.Log(RuntimeServices.op_Addition("RESOURCE EMPTY: ", objPath));
        }

        return newObj;
    }

    public static GameObject objectLoad(string objPath, Transform objParent)
    {
        GameObject newObj = null;

        if (objPath != string.Empty)
        {
            GameObject loadedObj = (GameObject) Resources.Load(objPath);

            if (loadedObj != null)
                newObj = Instantiate(loadedObj, objParent);
            else
                Debug.Log(RuntimeServices.op_Addition("RESOURCE EMPTY: ", objPath));
        }

        return newObj;
    }

    public static Vector2 getPeopleCloth()
    {
        // Range with int bounds excludes the maximum, so the index runs from 0 to 9 and every case
        // below can be reached.
        return getPeopleCloth(UnityEngine.Random.Range(0, 10));
    }

    public static Vector2 getPeopleCloth(int tIndex)
    {
        // Offsets step by 0.25 in U, four per row, with rows at V 0.75, 0.5 and 0.25, so index 5
        // gives (0.25, 0.5). Indices outside 0 to 9 keep this default, the same as index 0.
        Vector2 newPos = new Vector2(0, 0.75f);

        switch (tIndex)
        {
            case 0:
                newPos = new Vector2(0, 0.75f);
                break;
            case 1:
                newPos = new Vector2(0.25f, 0.75f);
                break;
            case 2:
                newPos = new Vector2(0.5f, 0.75f);
                break;
            case 3:
                newPos = new Vector2(0.75f, 0.75f);
                break;
            case 4:
                newPos = new Vector2(0, 0.5f);
                break;
            case 5:
                newPos = new Vector2(0.25f, 0.5f);
                break;
            case 6:
                newPos = new Vector2(0.5f, 0.5f);
                break;
            case 7:
                newPos = new Vector2(0.75f, 0.5f);
                break;
            case 8:
                newPos = new Vector2(0, 0.25f);
                break;
            case 9:
                newPos = new Vector2(0.25f, 0.25f);
                break;
        }

        return newPos;
    }

    public new virtual void Main()
    {
    }
}
