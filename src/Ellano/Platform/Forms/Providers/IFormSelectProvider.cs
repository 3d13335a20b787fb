/*
 * A synchronous Select takes an id value and an ExpandoObject and returns a SelectResponse,
 * alongside name, description, key and app keys.
 */
using System.Collections.Generic;
using System.Dynamic;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{

    public interface IFormSelectProvider
    {

        string FormSelectName { get; }

        string Description { get; }

        UniqueKey UniqueId { get; }

        SelectResponse Select(SelectRequest request, object IdValue, ExpandoObject obj);

        List<UniqueKey> AppliedApps { get; }

    }
}
