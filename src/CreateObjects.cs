/*
 * Fills the box from minX/minZ to maxX/maxZ with random prefabs on a jittered grid, once, on the
 * first Update after the game starts. Points whose jittered position falls inside the empty
 * rectangle are left blank. Each object is parented to this spawner and lifted to the active
 * terrain's sampled height.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CreateObjects : MonoBehaviour
{
	public string objectName;
	public GameObject[] objectList;
	public float minX;
	public float maxX;
	public float minZ;
	public float maxZ;
	public float minEmptyX;
	public float maxEmptyX;
	public float minEmptyZ;
	public float maxEmptyZ;
	public float objectDistance;
	public float objectRandomDistance;
	private bool isInit;

	public CreateObjects() : base()
	{
		objectName = String.Empty;
		objectDistance = 3;
		objectRandomDistance = 1;
	}

	public virtual void Update()
	{
		if (!isInit && MainVars.started)
		{
			isInit = true;
			int num = 1;
			float num2 = minX;
			while (num2 < maxX)
			{
				float num3 = minZ;
				while (num3 < maxZ)
				{
					// objectDistance 3 with objectRandomDistance 1 puts each point within plus or
					// minus 1 of its grid node, 3 units apart.
					float num4 = num2 + (UnityEngine.Random.Range((float)0, objectRandomDistance * 2) - objectRandomDistance);
					float num5 = num3 + (UnityEngine.Random.Range((float)0, objectRandomDistance * 2) - objectRandomDistance);
					if (num4 < minEmptyX || num4 > maxEmptyX || num5 < minEmptyZ || num5 > maxEmptyZ)
					{
						int num6 = UnityEngine.Random.Range(0, Extensions.get_length(objectList));
						Vector3 position = new Vector3(num4, 0, num5);
						GameObject gameObject = UnityEngine.Object.Instantiate(objectList[num6], transform);
						position.y = UnityEngine.Terrain.activeTerrain.SampleHeight(position);
						gameObject.transform.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(objectName, " ("), num.ToString("0")), ")");
						gameObject.transform.position = position;
						gameObject.SetActive(true);
						num++;
					}
					num3 += objectDistance;
				}
				num2 += objectDistance;
			}
			// num starts at 1 for naming, so the real count is num - 1.
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Total of Random Objects: ", (num - 1).ToString("0")));
		}
	}

	public virtual void Main()
	{
	}
}
