using StateMachineCore;

/// <summary>
/// The playing state: runs the current day of the current level frame by frame and counts the
/// kills. Returning from pause, tutorial or game over resumes the day that runs.
/// </summary>
public class GameManager : FSMState<StateManager>
{
	private static GameManager instance;
	
	// Checks the taps on the in-game buttons; the scene sets it.
	public static ButtonChecker ButtonChecker;
	
	protected int killCount;
	
	
	public static GameManager GetInstance()
	{
		if(instance == null)
		{
			instance = new GameManager();
		}
		return instance;
	}
	
	
	public int Type()
	{
		return StateManager.GAME;
	}
	
	
	// A level other than the player's current one is started at the player's day.
	public void Enter(StateManager manager)
	{
		if(LevelInfo.currentLevel != PlayerInfo.CurrentLevelObj)
		{
			StartDay();
		}
	}
	
	public void Execute(StateManager manager)
	{
		LevelInfo.currentLevel.Update();
	}
	
	public void Exit(StateManager manager)
	{
	}
	
	
	protected static void StartDay()
	{
		LevelInfo.currentLevel = PlayerInfo.CurrentLevelObj;
		LevelInfo.currentLevel.SetDay(PlayerInfo.CurrentLevelDay);
		GetInstance().killCount = 0;
	}
	
	
	public static int KillCount{ get{ return GetInstance().killCount; } }
	
	public static void Killed(BaseUnit unit)
	{
		GetInstance().killCount++;
	}
	
	
	// The player moves to the next day of the level; on its last day the day is played again.
	public static void EndOfDay()
	{
		PlayerInfo.NextLevelDay();
		StartDay();
	}
	
	
	// The level is marked finished and the next mission level, if any, is unlocked and started.
	public static void EndOfLevel()
	{
		PlayerInfo.SetLevelFinished(PlayerInfo.CurrentLevel, true);
		int next = PlayerInfo.CurrentLevel + 1;
		if(next < LevelInfo.LevelCount && !LevelInfo.IsSurvivalInt(next))
		{
			PlayerInfo.UnlockLevel(next);
			PlayerInfo.CurrentLevel = next;
		}
		StartDay();
	}
}
