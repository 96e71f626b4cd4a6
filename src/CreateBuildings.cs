/*
 * Fills a rectangular grid of blocks with building prefabs when the component starts, which
 * happens only if the game has already started. For each block it places buildings at jittered
 * positions with a random right-angle rotation. Positions inside an excluded rectangle are
 * skipped, and those inside a limited rectangle draw from limitedObjects instead.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CreateBuildings : MonoBehaviour
{
	public string objectName;
	public Transform highParent;
	public GameObject[] objectList;
	public GameObject[] limitedObjects;
	/// <summary>
	/// Each adjacent pair of entries (j, j+1) is tested as a min and max corner, so four entries
	/// yield the rectangles 0-1, 1-2 and 2-3.
	/// </summary>
	public Vector2[] excludeArea;
	public Vector2[] limitedArea;
	public Vector2 startPoint;
	public Vector2 endPoint;
	public float distance;
	public float blockDistanceX;
	public float blockDistanceZ;
	public float randomicZ;
	/// <summary>
	/// With 2, only the left and right slots (cases 0 and 1) are filled; 3 would add the centre
	/// slot.
	/// </summary>
	private int buildingsPerBlock;

	public CreateBuildings() : base()
	{
		objectName = String.Empty;
		distance = 10;
		blockDistanceX = 35;
		blockDistanceZ = 35;
		buildingsPerBlock = 2;
	}

	public virtual void Start()
	{
		if (MainVars.started)
		{
			int num = 0;
			float num2 = startPoint.x;
			while (num2 <= endPoint.x)
			{
				float num3 = startPoint.y;
				while (num3 <= endPoint.y)
				{
					for (int i = 0; i < buildingsPerBlock; i++)
					{
						float num4 = 0;
						float num5 = 0;
						// The int overload yields 0, 1 or 2, so rotations are 0, 90 or 180
						// degrees.
						float num6 = (float)UnityEngine.Random.Range(0, 3) * 90;
						bool flag = true;
						bool flag2 = false;
						switch (i)
						{
						case 0:
							num4 = num2 - distance;
							// z jitter falls within plus or minus randomicZ of the block row.
							num5 = num3 + (UnityEngine.Random.Range((float)0, randomicZ * 2) - randomicZ);
							break;
						case 1:
							num4 = num2 + distance;
							num5 = num3 + (UnityEngine.Random.Range((float)0, randomicZ * 2) - randomicZ);
							break;
						case 2:
							num4 = num2;
							num5 = num3 + (UnityEngine.Random.Range((float)0, randomicZ * 2) - randomicZ);
							break;
						}
						for (int j = 0; j < Extensions.get_length(excludeArea) - 1; j++)
						{
							if (!(num4 < excludeArea[j].x) && !(num4 > excludeArea[j + 1].x) && !(num5 < excludeArea[j].y) && !(num5 > excludeArea[j + 1].y))
							{
								flag = false;
								break;
							}
						}
						for (int k = 0; k < Extensions.get_length(limitedArea) - 1; k++)
						{
							if (!(num4 < limitedArea[k].x) && !(num4 > limitedArea[k + 1].x) && !(num5 < limitedArea[k].y) && !(num5 > limitedArea[k + 1].y))
							{
								flag2 = true;
								break;
							}
						}
						if (flag)
						{
							int num7 = UnityEngine.Random.Range(0, Extensions.get_length(objectList));
							if (flag2)
							{
								if (Extensions.get_length(limitedObjects) > 0)
								{
									num7 = UnityEngine.Random.Range(0, Extensions.get_length(limitedObjects));
								}
								else
								{
									// A limited area with no limited prefabs gets no building.
									num7 = -1;
								}
							}
							if (num7 >= 0)
							{
								num++;
								GameObject gameObject = null;
								if (flag2)
								{
									gameObject = UnityEngine.Object.Instantiate(limitedObjects[num7], highParent);
								}
								else
								{
									gameObject = UnityEngine.Object.Instantiate(objectList[num7], highParent);
								}
								// Names run in creation order, for example "House (3)" when
								// objectName is "House".
								gameObject.transform.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(objectName, " ("), num.ToString("0")), ")");
								// Height comes from this spawner's own y, not from terrain.
								gameObject.transform.position = new Vector3(num4, transform.position.y, num5);
								gameObject.transform.eulerAngles = new Vector3(0, num6, 0);
								gameObject.layer = this.gameObject.layer;
							}
						}
					}
					num3 += blockDistanceZ;
				}
				num2 += blockDistanceX;
			}
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Total Objects: ", num.ToString("0")));
		}
	}

	public virtual void Main()
	{
	}
}
