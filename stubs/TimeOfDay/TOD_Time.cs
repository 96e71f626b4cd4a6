// Stand-in for TOD_Time: while enabled, moves the sky's hour on with game time, a full day in DayLengthInMinutes, wrapping at 24.
using UnityEngine;

public class TOD_Time : MonoBehaviour
{
    public float DayLengthInMinutes = 24f;

    protected void Update()
    {
        TOD_CycleParameters cycle = GetComponent<TOD_Sky>().Cycle;
        cycle.Hour = (cycle.Hour + Time.deltaTime * 24f / (DayLengthInMinutes * 60f)) % 24f;
    }
}
