/*
 * Contract for a named action provider whose synchronous Execute takes an id value and an
 * ExpandoObject; AppliedApps exposes a list of app keys.
 */
using System.Collections.Generic;
using System.Dynamic;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{

    public interface IFMActionProvider
    {

        string ActionName { get; }

        string Description { get; }

        UniqueKey UniqueId { get; }

        ActionResponse Execute(ActionRequest request, object IdValue, ExpandoObject obj);

        List<UniqueKey> AppliedApps { get; }
    }
}
