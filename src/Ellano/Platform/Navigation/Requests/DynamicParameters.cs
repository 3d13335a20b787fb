/*
 * Carries the parts of a dynamically built query for an installed app, along with typed key-value
 * input parameters.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Navigation.Requests
{
    public class DynamicParameters
    {
        public long InstalledAppId { get; set; }

        public string Query { get; set; }

        public string Parameters { get; set; }

        public string GroupBy { get; set; }

        public string OrderBy { get; set; }


        public long QueryTypeId { get; set; }
        public List<HiddenParameters> InputParameters { get; set; }
    }

    /// <summary>
    /// This HiddenParameters is separate from the Analytics.Requests type of the same name, and it
    /// takes precedence over that type inside this namespace.
    /// </summary>
    public class HiddenParameters
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string DataType { get; set; }
    }
}
