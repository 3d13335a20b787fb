/*
 * Contract for a validation provider: a synchronous Validate takes an id value and an
 * ExpandoObject and returns an ActionResponse, with name, description, key and app keys.
 */
using System.Collections.Generic;
using System.Dynamic;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{

    public interface IValidationProvider
    {

        string ValidationName { get; }

        string Description { get; }

        UniqueKey UniqueId { get; }

        ActionResponse Validate(ActionRequest request, object IdValue, ExpandoObject obj);

        List<UniqueKey> AppliedApps { get; }
    }
}
