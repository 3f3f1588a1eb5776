/*
 * Declares a callback receiving an Invitation and a shouldAutoAccept flag, returning nothing.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
