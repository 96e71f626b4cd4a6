// Stand-in for TOD_Animation: keeps the wind the game sets (no clouds move here).
using UnityEngine;

public class TOD_Animation : MonoBehaviour
{
    public float WindDegrees;
    public float WindSpeed;
}
