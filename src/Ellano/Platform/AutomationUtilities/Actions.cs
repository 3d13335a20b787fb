/*
 * Builds the action keys for workflow automation: each UniqueKey combines the company, module
 * type, module and app values shared through KeyParameters with UniqueType.Action and the key's
 * own name.
 */
using Ellano.Platform.Keys;

namespace Ellano.Platform.AutomationUtilities
{
	static class KeyParameters
	{
		public static string Company = "Ellano";
		public static ModuleType ModuleType = ModuleType.WorkFlow;
		public static string Module = "Automation";
		public static string App = "WorkFlows";
	}

	public static class Actions
	{
        public static UniqueKey WorkFlowAutomation = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "WorkFlowAutomation"); 
        public static UniqueKey WorkFlowToDo = new UniqueKey(KeyParameters.Company, KeyParameters.ModuleType, KeyParameters.Module, KeyParameters.App, UniqueType.Action, "WorkFlowToDo"); 

	}
	
}
