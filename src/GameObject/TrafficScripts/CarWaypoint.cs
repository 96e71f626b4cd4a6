using System;
using UnityEngine;

// Point of a vehicle or walking route: the points after it, what happens there (pointFunction), the speed there and whether the leg to it is driven backwards.
[Serializable]
public class CarWaypoint : MonoBehaviour
{
    public CarWaypoint[] Next;
    public string pointFunction = string.Empty;
    public float Speed;
    public bool isInverted;
}
