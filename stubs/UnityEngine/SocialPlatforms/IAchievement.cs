// Stand-in for UnityEngine.SocialPlatforms.IAchievement: one achievement's progress as the platform returns it.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
        bool hidden { get; }
    }
}
