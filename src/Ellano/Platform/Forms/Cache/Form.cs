/*
 * Cached shape of a form: its id, name and unique id, its validations, two IFormActionProvider
 * lists (pre and post) and its tables. Each list is null until assigned.
 */
using System.Collections.Generic;
using System.Dynamic;
using Ellano.Data.Sql;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.Forms.Cache
{
    public class Form
    {
        public long FormId { get; set; }
        public string FormName { get; set; }
        public string FormUniqueId { get; set; }
        public List<FormValidation> FormValidations { get; set; }
        public List<IFormActionProvider> PreActionProviders { get; set; }
        public List<IFormActionProvider> PostActionProviders { get; set; }
        public List<Table> Tables { get; set; }

        public List<IDmlQuery> GetQueries(ExpandoObject obj)
        {
            return default;
        }
    }
}
