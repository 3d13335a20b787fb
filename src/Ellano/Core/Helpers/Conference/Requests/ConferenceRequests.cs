/*
 * Holds the request models for a conference and its participants, plus internal copies shaped for
 * sending. Callers fill Conference and Participant using enum fields. ConferenceRoom.Build copies
 * every scalar across and turns each enum into its name with ToString. It also builds one Attendee
 * per Participant through Attendee.Build. The resulting ConferenceRoom is the object that gets
 * serialized to JSON, so its property names and string values make up the outgoing payload.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Conference.Enums;

namespace Ellano.Core.Helpers.Conference.Requests
{

    /// <summary>
    /// Caller-facing conference description; ConferenceHelper sends it only when ConferenceId is
    /// non-zero.
    /// </summary>
    public class Conference
    {
        public long ConferenceId { get; set; }
        public string ConferenceName { get; set; }
        public string Description { get; set; }

        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public DateTime Duration { get; set; }
        public List<Participant> Participants { get; set; }
        public ConferenceType ConferenceType { get; set; }
        public ChannelType ChannelType { get; set; }
        public string CallbackUrl { get; set; }
        public string RefGuid { get; set; }
        public bool IsControlAllowed { get; set; }
        public bool IsRecordingRequired { get; set; }
        public bool IsMultipleSharingAllowed { get; set; }
        public bool IsScreenShareRequired { get; set; }
        public bool IsOpened { get; set; }

    }

    /// <summary>
    /// Outgoing form of a Participant with the same fields, but the role is held as its enum name,
    /// such as "Host", rather than as the enum.
    /// </summary>
    internal class Attendee
    {
        public long ParticipantId { get; set; }
        public string ParticipantName { get; set; }
        public string Code { get; set; }
        public string ParticipantType { get; set; }
        /// <summary>
        /// Copies one participant field by field; a null req throws NullReferenceException as soon
        /// as its first property is read.
        /// </summary>
        public static Attendee Build(Participant req)
        {
            return new Attendee
            {
                ParticipantId = req.ParticipantId,
                ParticipantName = req.ParticipantName,
                Code = req.Code,
                ParticipantType = req.ParticipantType.ToString()
            };

        }
    }

    /// <summary>
    /// Outgoing shape of a Conference, with ConferenceType and ChannelType stored as strings so
    /// they serialize as names instead of numbers.
    /// </summary>
    internal class ConferenceRoom
    {

        public long ConferenceId { get; set; }
        public string ConferenceName { get; set; }
        public string Description { get; set; }

        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public DateTime Duration { get; set; }
        public List<Attendee> Participants { get; set; }
        public string ConferenceType { get; set; }
        public string ChannelType { get; set; }
        public string CallbackUrl { get; set; }
        public string RefGuid { get; set; }
        public bool IsControlAllowed { get; set; }
        public bool IsRecordingRequired { get; set; }
        public bool IsMultipleSharingAllowed { get; set; }
        public bool IsScreenShareRequired { get; set; }
        public bool IsOpened { get; set; }
        /// <summary>
        /// Copies the conference settings first, then the participant list; for example,
        /// ConferenceType Open becomes "Open" and ChannelType AudioOnly becomes "AudioOnly".
        /// </summary>
        public static ConferenceRoom Build(Conference req)
        {
            var obj = new ConferenceRoom
            {
                ConferenceId = req.ConferenceId,
                ConferenceName = req.ConferenceName,
                Description = req.Description,
                StartDateTime = req.StartDateTime,
                EndDateTime = req.EndDateTime,
                Duration = req.Duration,
                ConferenceType = req.ConferenceType.ToString(),
                ChannelType = req.ChannelType.ToString(),
                CallbackUrl = req.CallbackUrl,
                RefGuid = req.RefGuid,
                IsControlAllowed = req.IsControlAllowed,
                IsMultipleSharingAllowed = req.IsMultipleSharingAllowed,
                IsOpened = req.IsOpened,
                IsRecordingRequired = req.IsRecordingRequired,
                IsScreenShareRequired = req.IsScreenShareRequired
            };

            // The list is created before the loop so every worker adds into the same instance; an
            // empty req.Participants leaves it empty, while a null one makes Parallel.ForEach
            // throw ArgumentNullException.
            obj.Participants = new List<Attendee>();

            // Attendees are built concurrently, so their order in the list can differ from the
            // order of req.Participants.
            Parallel.ForEach(req.Participants, participant =>
            {
                var attendee = Attendee.Build(participant);
                // List<T> is not thread-safe, so the lock serializes the Add calls to keep
                // attendees from being lost or the list from being corrupted.
                lock (obj.Participants)
                {
                    obj.Participants.Add(attendee);
                }
            });

            return obj;
        }
    }


    /// <summary>
    /// Caller-facing participant; ParticipantType stays an enum here and becomes a string only in
    /// Attendee.
    /// </summary>
    public class Participant
    {
        public long ParticipantId { get; set; }
        public string ParticipantName { get; set; }
        public string Code { get; set; }
        public ParticipantType ParticipantType { get; set; }
    }
}
