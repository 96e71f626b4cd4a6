// Stand-in for TOD_Sky (Time of Day sky dome): keeps the hour and weather parameters; each frame sets RenderSettings.ambientLight from the hour.
using System;
using UnityEngine;

public class TOD_Sky : MonoBehaviour
{
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_AtmosphereParameters Atmosphere = new TOD_AtmosphereParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_CloudQualityType CloudQuality;
    public TOD_MeshQualityType MeshQuality;
    public TOD_StarQualityType StarQuality;

    protected void Update()
    {
        float light = 0.5f - 0.4f * MathF.Cos(Cycle.Hour * MathF.PI / 12f);
        RenderSettings.ambientLight = new Color(light, light, light, 1f);
    }
}
