// Stand-in for UnityEngine.Events: the game only imports the namespace.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
