namespace TelroNex.Chats.Enums
{
    /// <summary>
    /// Names of the client events ChatHub raises; the name is sent as is (ToString()).
    /// </summary>
    public enum ClientMethods
    {
        updatechatcount,
        onlinestatus,
        updatedstatus,
        onUserTyping,
        UpdateDeliveryStatus,
        UpdateReadStatus,
        Editedmsg,
        onMessageReceived,
        Deleteforeveryone,
        makeadmin,
        removeadmin,
        removeparticipant,
        addParticipants,
        ChangeProfileImage,
        OnPrivateWindowOpened,
        OnGroupNameChanged,
        EnableVedio,
        EnableMeeting
    }
}
