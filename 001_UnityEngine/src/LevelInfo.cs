using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The levels of the game, read on first use from the levels file through LevelXmlLoader.
/// currentLevel is the level being played.
/// </summary>
public class LevelInfo : MonoBehaviour
{
	public static Level currentLevel;
	
	public static Dictionary<string, string> leaderBoards = new Dictionary<string, string>();
	
	protected static List<Level> levels;
	
	
	protected static List<Level> Levels
	{
		get
		{
			if(levels == null)
			{
				levels = new LevelXmlLoader().Load();
			}
			return levels;
		}
	}
	
	public static int LevelCount{ get{ return Levels.Count; } }
	
	
	// Null for an index outside the levels.
	public static Level Get(int levelNo)
	{
		return (levelNo < 0 || levelNo >= LevelCount) ? null : Levels[levelNo];
	}
	
	
	public static int LevelDayCount(int levelNo)
	{
		return Get(levelNo).days.Count;
	}
	
	
	// Survival levels are the ones whose id starts with "survival".
	public static bool IsSurvival(Level level)
	{
		return level != null && level.id.StartsWith("survival");
	}
	
	public static bool IsSurvivalInt(int levelNo)
	{
		return IsSurvival(Get(levelNo));
	}
	
	
	// Null for a level with no leaderboard.
	public static string GetLeaderBoardId(string levelId)
	{
		string id;
		leaderBoards.TryGetValue(levelId, out id);
		return id;
	}
	
	protected internal LevelInfo(System.UIntPtr dummy) : base(dummy) {}
}
