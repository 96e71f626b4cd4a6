/*
 * Spawns and recycles walking passenger characters between two waypoints, using a pool whose size
 * follows the graphics quality. Update allocates the pool on the first frame where quality is
 * above zero. On each later frame it destroys finished walkers and lets checkPax spawn new ones on
 * a timer while the camera is near either waypoint. paxStart turns spawning on, paxStop pauses it,
 * and paxKill ends it and clears the pool; paxStart and paxStop do nothing until the pool exists.
 * Each spawn takes the next value from a shuffled list of twenty outfit indices, where values of
 * ten and above pick a female model.
 */
using System.Collections.Generic;
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using UnityEngine.UI;
using System.Linq;
using Boo.Lang;
using System.Runtime.CompilerServices;

[Serializable]
public class PaxControl : MonoBehaviour
{
	public int paxType = 0;
	public CarWaypoint paxOutWaypoint;
	public CarWaypoint paxInWaypoint;
	public float paxDrift = 0f;
	public bool startOnAwake = false;
	public float maxDistance = 20f;
	public float frequency = 15f;
	Renderer[] clothMaterial;
	float nextPax;
	int paxMode = 0;
	bool paxEnd = true;
	List<int> paxList = new List<int>();
	int paxListIndex = -1;
	GameObject[] paxObj;
	PeopleControl[] paxControl;
	int paxDirection = 0;

	public virtual void Update()
	{
		// Only quality 1, 2 or 3 set pool sizes, of 1, 6 or 8 slots, so any other positive level
		// leaves paxObj null and this branch runs again every frame.
		if ((MainVars.graphicsQuality > 0) && (RuntimeServices.EqualityOperator(paxObj, null)))
		{
			{
				int quality = MainVars.graphicsQuality;
				if (quality == 1)
					{
						paxObj = new GameObject[1];
						clothMaterial = new Renderer[1];
						paxControl = new PeopleControl[1];
					}
				else if (quality == 2)
					{
						paxObj = new GameObject[6];
						clothMaterial = new Renderer[6];
						paxControl = new PeopleControl[6];
					}
				else if (quality == 3)
					{
						paxObj = new GameObject[8];
						clothMaterial = new Renderer[8];
						paxControl = new PeopleControl[8];
					}
			};
			if (startOnAwake)
			{
				paxStart();
			}
		}
		else if (MainVars.graphicsQuality > 0)
		{
			{
				for (int i = 0; i < paxObj.Length; i++)
				{
					if ((paxObj[i] != null) && (paxControl[i] != null))
					{
						// paxEnd, set by paxKill, clears every live walker here, and killMe is
						// raised by the walker itself when it reaches the end of its waypoint
						// chain.
						if ((paxControl[i].killMe) || (paxEnd))
						{
							{
								destroyPax(i);
							}
						}
					}
				}
			};
			if ((!MainVars.GamePaused) && (MainVars.graphicsQuality > 0))
			{
				checkPax();
			}
		}
	}

	public virtual void paxStart()
	{
		paxStart(0);
	}

	public virtual void paxStart(int pDir)
	{
		if (!RuntimeServices.EqualityOperator(paxObj, null))
		{
			// pDir 0 starts walkers at paxOutWaypoint, and any other value starts them at
			// paxInWaypoint.
			paxDirection = pDir;
			paxMode = 1;
			paxEnd = false;
		}
	}

	public virtual void paxStop()
	{
		if (!RuntimeServices.EqualityOperator(paxObj, null))
		{
			// Stops new spawns only; walkers already out keep walking until they finish.
			paxMode = 0;
			paxEnd = false;
		}
	}

	public virtual void paxKill()
	{
		paxEnd = true;
		if (!RuntimeServices.EqualityOperator(paxObj, null))
		{
			{
				for (int i = 0; i < paxObj.Length; i++)
				{
					if ((paxObj[i] != null) && (paxControl[i] != null))
					{
						{
							destroyPax(i);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reading renderer.materials yields per-renderer material instances, so each one is destroyed
	/// before the renderer and the object. The paxObj slot is not cleared here, but it compares
	/// equal to null once Unity has destroyed the object, and that is how addPax finds free slots.
	/// </summary>
	void destroyPax(int paxIndex)
	{
		if (!RuntimeServices.EqualityOperator(paxObj, null))
		{
			if (paxObj[paxIndex] != null)
			{
				{
					int materialCount = clothMaterial[paxIndex].materials.Length;
					for (int i = 0; i < materialCount; i++)
					{
						UnityEngine.Object.Destroy(clothMaterial[paxIndex].materials[i]);
					}
				};
				UnityEngine.Object.Destroy(clothMaterial[paxIndex]);
				UnityEngine.Object.Destroy(paxObj[paxIndex]);
				paxControl[paxIndex] = null;
			}
		}
	}

	void addPax()
	{
		// paxListIndex starts at -1, so the first spawn builds the shuffled list.
		if (paxListIndex < 0)
		{
			paxRebuild();
		}
		if (paxList.Count > 0 && paxInWaypoint != null && paxOutWaypoint != null)
		{
			int clothIndex = paxList[paxListIndex];
			int curBagType = paxType;
			bool useUmbrella = paxType == 0;
			int bagType = 0;
			{
				for (int pax = 0; pax < paxObj.Length; pax++)
				{
					if (paxObj[pax] == null)
					{
						// Outfit values 10 to 19 choose the female model and 0 to 9 the male one;
						// paxType 0 uses the Normal models and any other value the Unlit ones.
						if (clothIndex >= 10)
						{
							{
								if (paxType == 0)
								{
									paxObj[pax] = ResourceData.objectLoad("Characters/NormalFemale");
								}
								else
								{
									paxObj[pax] = ResourceData.objectLoad("Characters/UnlitFemale");
								}
								paxControl[pax] = paxObj[pax].transform.GetComponent<PeopleControl>();
							}
						}
						else
						{
							{
								if (paxType == 0)
								{
									paxObj[pax] = ResourceData.objectLoad("Characters/NormalMale");
								}
								else
								{
									paxObj[pax] = ResourceData.objectLoad("Characters/UnlitMale");
								}
								paxControl[pax] = paxObj[pax].transform.GetComponent<PeopleControl>();
							}
						}
						// For paxType above zero the bag is 1 or 2 with roughly even odds (a roll
						// over 500 out of 0 to 999). For paxType 0, about 40% (a roll over 600)
						// carry bag 1 and also get start type 1, and the rest carry nothing.
						if (paxType > 0)
						{
							if (UnityEngine.Random.Range(0, 1000) > 500)
							{
								bagType = 1;
							}
							else
							{
								bagType = 2;
							}
						}
						else if (UnityEngine.Random.Range(0, 1000) > 600)
						{
							curBagType = 1;
							bagType = 1;
						}
						// Female entries are folded back to 0 to 9 so the cloth texture offset
						// lookup gets the same range for both models; the list entry itself is
						// overwritten.
						if (paxList[paxListIndex] >= 10)
						{
							paxList[paxListIndex] -= 10;
						}
						clothMaterial[pax] = paxObj[pax].transform.FindChild("Object").transform.FindChild("H_DDS_CrowdRes").gameObject.GetComponent<Renderer>();
						if (clothMaterial[pax] != null)
						{
							clothMaterial[pax].materials[0].SetTextureOffset("_MainTex", ResourceData.getPeopleCloth(paxList[paxListIndex]));
						}
						if (paxDirection == 0)
						{
							paxControl[pax].paxStart(curBagType, paxOutWaypoint, paxDrift, bagType, useUmbrella);
						}
						else
						{
							paxControl[pax].paxStart(curBagType, paxInWaypoint, paxDrift, bagType, useUmbrella);
						}
						// The list index only advances when a free slot was found, and after
						// twenty spawns a fresh shuffle is drawn.
						paxListIndex += 1;
						if (paxListIndex >= paxList.Count)
						{
							paxRebuild();
						}
						;break;
					}
				}
			}
		}
	}

	void checkPax()
	{
		// The countdown is clamped to zero so the exact comparison below can detect that it has
		// run out.
		nextPax -= UnityEngine.Time.deltaTime;
		if (nextPax <= 0)
		{
			nextPax = 0;
		}
		if ((!paxEnd) && paxMode > 0 && nextPax == 0 && checkDistance())
		{
			addPax();
			// Spacing shrinks as the pool grows: frequency 15 with 6 slots gives 2.5 to about 4.17
			// seconds before the next attempt.
			nextPax = UnityEngine.Random.Range(frequency / paxObj.Length, (frequency + 10) / paxObj.Length);
		}
	}

	void paxRebuild()
	{
		// Draws without replacement from 0 to 19, so each rebuild yields a permutation of all
		// twenty outfit values.
		List<int> paxOrig = new List<int>();
		paxListIndex = 0;
		paxList.Clear();
		paxOrig.Clear();
		{
			for (int i = 0; i < 20; i++)
			{
				paxOrig.Add(i);
			}
		}
		{
			for (int i = 0; i < 20; i++)
			{
				int randomIndex = 0;
				if (Enumerable.Count(paxOrig) > 1)
				{
					randomIndex = UnityEngine.Random.Range(0, Enumerable.Count(paxOrig));
				}
				paxList.Add(paxOrig[randomIndex]);
				paxOrig.RemoveAt(randomIndex);
			}
		}
	}

	/// <summary>
	/// True when Camera.main is closer than maxDistance to the in waypoint or, failing that, to the
	/// out waypoint.
	/// </summary>
	bool checkDistance()
	{
		bool result = UnityEngine.Vector3.Distance(paxInWaypoint.transform.position, UnityEngine.Camera.main.transform.position) < maxDistance;
		if (!result)
		{
			result = UnityEngine.Vector3.Distance(paxOutWaypoint.transform.position, UnityEngine.Camera.main.transform.position) < maxDistance;
		}
		return result;
	}

	public virtual void Main()
	{
	}

}
