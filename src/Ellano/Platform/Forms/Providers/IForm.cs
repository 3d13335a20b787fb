/*
 * Read-only description of a form: assembly, name, keys, default script URL, JavaScript variable
 * name and its list of sections.
 */
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Providers
{
    public interface IForm
    {
        string Assembly { get; }

        string FormName { get; }

        UniqueKey UniqueKey { get; }

        string DocTypeUniqueKey { get; }

        string DefaultJsUrl { get; }

        string FormJsVariableName { get; }

        List<Section> Sections { get; }


    }
}
