using UnityEngine;

/// <summary>
/// Shows the player's score in the TextMesh of its GameObject.
/// </summary>
public class ScoreDisplay : MonoBehaviour
{
	private static ScoreDisplay instance;
	
	void Awake()
	{
		instance = this;
	}
	
	
	// Without a display in the scene the score is only kept by PlayerInfo.
	public static void SetScore(int score)
	{
		if(instance != null)
		{
			instance.GetComponent<TextMesh>().text = score.ToString();
		}
	}
	
	protected internal ScoreDisplay(System.UIntPtr dummy) : base(dummy) {}
}
