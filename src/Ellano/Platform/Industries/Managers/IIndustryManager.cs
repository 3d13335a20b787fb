/*
 * Synchronous manager: Export takes provider type ids as one string and returns a string, and
 * Import takes a file path and XML data and returns a list of strings.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Industries.Managers
{
    public interface IIndustryManager : IManager
    {
        string Export(ActionRequest request,string ProviderTypeIds);

        List<string> Import(ActionRequest request, string FilePath,string xmldata);
    }
}
