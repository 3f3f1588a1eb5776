// Stand-in for the Google Play Games plugin: the multiplayer types the game's delegates name.
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{}


	public class TurnBasedMatch
	{}
}
