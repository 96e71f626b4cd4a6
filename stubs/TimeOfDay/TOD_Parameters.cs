// Stand-in for Time of Day's parameter classes and quality enums, as DayControl sets and reads them.
using System;

[Serializable]
public class TOD_CycleParameters
{
    public float Hour = 12f;
}

[Serializable]
public class TOD_AtmosphereParameters
{
    public float Fogginess;
}

[Serializable]
public class TOD_CloudParameters
{
    public float Coverage;
}

public enum TOD_CloudQualityType { }

public enum TOD_MeshQualityType { }

public enum TOD_StarQualityType { }
