/*
 * One named form field with its list of submitted string values.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    public class FieldData
    {
        public string name { get; set; }
        public List<string> values { get; set; }
    }
}
