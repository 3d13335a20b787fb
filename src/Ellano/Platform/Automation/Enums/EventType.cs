/*
 * Defines the numbered kinds of automation event; most carry a display name through an attribute,
 * and alias members at the end share the numbers of existing ones.
 */
using System;
using Ellano.Data.Attributes;

namespace Ellano.Platform.Automation.Enums
{
    /// <summary>
    /// Friendly names give display text; stored values are fixed numbers, so members must not be
    /// renumbered.
    /// </summary>
    public enum EventType
    {
        [FriendlyName("Event")]
        Event = 1,
        [FriendlyName("Stage Event")]
        StageEvent = 2,
        [FriendlyName("Follower Add Event")]
        FollowerAddEvent = 3,
        [FriendlyName("Follower Removed Event")]
        FollowerRemovedEvent = 4,
        [FriendlyName("Validation Event")]
        ValidationEvent = 5,
        [FriendlyName("Created")]
        Created = 6,
        [FriendlyName("Updated")]
        Updated = 7,
        [FriendlyName("Deleted")]
        Deleted = 8,
        [FriendlyName("Result Action")]
        ResultAction = 9,
        /// <summary>
        /// Has no display-name attribute, unlike the members around it.
        /// </summary>
        DataChanged = 10,

        [FriendlyName("Custom Event")]
        CustomEvent = 11,
        [FriendlyName("Deal Stage Change")]
        DealStageChange = 12,

        /// <summary>
        /// An alias shares its target's value, so turning 11 back into a name may give either
        /// StageChanged or CustomEvent.
        /// </summary>
        StageChanged = CustomEvent,
        ProviderEvent = ResultAction,
        ActionResult = ResultAction,
        Callback = ResultAction,
        Others = Event,
    }
}
