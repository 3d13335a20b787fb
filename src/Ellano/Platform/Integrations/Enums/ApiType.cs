/*
 * External API kinds; None is 0, so an unset value reads as None.
 */
namespace Ellano.Platform.Integrations.Enums
{
    public enum ApiType
    {
        None = 0,
        Tally = 1 ,
        Busy = 2 ,
        PaymentGateWay = 3 ,
    }
}
