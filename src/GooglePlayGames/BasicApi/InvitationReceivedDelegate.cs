namespace GooglePlayGames.BasicApi
{

    /// <summary>
    /// Callback for when invitations are received.
    /// </summary>
    public delegate void InvitationReceivedDelegate(
        Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
