using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;


namespace Ellano.Platform.Automation.Managers {
	partial class RuleManager: BaseManager_Ext, IRuleManager  {
	}
}
