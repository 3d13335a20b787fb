/*
 * Named options for a conference's access, its media channels and each participant's role.
 */
namespace Ellano.Core.Helpers.Conference.Enums
{



    public enum ConferenceType
    {
        Open,
        Closed
    }
    public enum ChannelType
    {
        Both,
        AudioOnly,
        VideoOnly
    }
    public enum ParticipantType
    {
        Normal,
        Host
    }
}
