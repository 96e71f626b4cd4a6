// Stand-in for UnityEngine's immediate-mode GUI: draws nothing and no button is ever clicked.
namespace UnityEngine
{
    public class GUIStyle { }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }

        public static bool Button(Rect position, string text, GUIStyle style) => false;
    }
}
