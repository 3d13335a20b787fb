/*
 * One form submission: its creation time, the ids of the entry, ad and form, and its field values
 * as FieldData items.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Integrations.Infos
{
    public class FormEntry
    {
        public string created_time { get; set; }
        public string id { get; set; }
        public string ad_id { get; set;}
        public string form_id { get; set;}
        public List<FieldData> field_data { get; set; }
    }
}
