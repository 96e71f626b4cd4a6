// One achievement of an airport (LevelData.achievementList): its Play Games id, what it counts (dataType), the target and whether it is done.
[System.Serializable]
public class AchievementData {
	/// <summary>
	/// LevelData.Clear sets completed when MainVars.AchievementList holds this androidID as done.
	/// </summary>
	public string androidID = string.Empty;
	public int dataType;
	public float maxValue;
	public bool completed;
}
