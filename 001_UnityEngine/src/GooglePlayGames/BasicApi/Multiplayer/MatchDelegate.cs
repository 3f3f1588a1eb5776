/*
 * Declares a callback receiving a TurnBasedMatch and a shouldAutoLaunch flag, returning nothing.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
