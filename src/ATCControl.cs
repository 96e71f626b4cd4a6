/*
 * Runs once, on the first Update: it finds the crowd renderer under the "Object" child and shifts
 * its first material's main texture offset by ResourceData's cloth value.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class ATCControl : MonoBehaviour
{
	bool isInit;

	public virtual void Update()
	{
		if (!isInit)
		{
			// The flag is set before the lookups, so if a child is missing, the lookup is not
			// retried on later frames.
			isInit = true;
			GameObject gameObject = transform.FindChild("Object").gameObject;
			Renderer renderer = gameObject.transform.FindChild("H_DDS_CrowdRes").gameObject.GetComponent("Renderer") as Renderer;
			if (renderer != null)
			{
				renderer.materials[0].SetTextureOffset("_MainTex", ResourceData.getPeopleCloth());
			}
		}
	}
}
