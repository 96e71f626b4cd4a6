// Stand-in for UnityEngine.QualitySettings and RenderSettings: keep the values the game sets.
namespace UnityEngine
{
    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering;
        public static int vSyncCount;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
        public static float fogDensity;
    }
}
