// Stand-in for UnityEngine.UI controls (Text, Image, Button, ScrollRect): draw nothing, keep what the game sets.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : MonoBehaviour { }
}
