/*
 * Defines the action key for Mails, built from the mail key parameters with the Action type, for
 * code that needs to refer to the Mails action.
 */
using System;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Communications.Mails.Resources
{
    public static class Actions
    {
        public static UniqueKey Mails = new UniqueKey(
      company: KeyParameters.Company,
      moduleType: KeyParameters.ModuleType,
      module: KeyParameters.Module,
      app: KeyParameters.App,
      type: UniqueType.Action,
       key: "Mails");
    }
}
