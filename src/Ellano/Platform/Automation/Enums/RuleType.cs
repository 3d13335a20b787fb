/*
 * Rule triggers 1 and 2; EventBased and ScheduleBased alias them.
 */
namespace Ellano.Platform.Automation.Enums
{
    public enum RuleType
    {
        Event =1,
        Scheduler = 2,

        EventBased = Event,
        ScheduleBased = Scheduler
}

}
