/*
 * Provides a single static result-action key named NotificationRead, made from the shared
 * KeyParameters values with UniqueType.ResultAction.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.Automation.Resources
{
    public class ResultActions
    {
        public ResultActions()
        {

        }
        public static UniqueKey NotificationRead = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.ResultAction, "NotificationRead");
    }
}
