/*
 * Declares a delegate that receives an invitation and whether it should be auto-accepted.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate
    (GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
     bool shouldAutoAccept);
}
