// Stand-in for UnityEngine.EventSystems.EventTrigger: the game only switches it on and off.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour { }
}
