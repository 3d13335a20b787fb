/*
 * Supplies the fixed identity of the Tags form action as one part of a partial class.
 */
using System.Collections.Generic;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Providers.ActionProviders
{
    public partial class TagsActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        /// <summary>
        /// GetType() reports the runtime type, so a subclass returns its own assembly-qualified
        /// name.
        /// </summary>
        public string ControllerClass => GetType().AssemblyQualifiedName;
        public string FormActionName => "Tags";
        public string Description => "Tags ActionProvider";
        public UniqueKey UniqueId => Actions.Tags;
        public int ActionType => 1;
        /// <summary>
        /// Each read builds a new empty list.
        /// </summary>
        public List<UniqueKey> AppliedApps => [];
    }
}
