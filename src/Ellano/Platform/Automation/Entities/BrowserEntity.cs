/*
 * Maps one Ellano_Browsers row: a browser name under a long key. The key column is named BrowserId
 * only through __PkColumn, because no mapping attribute sits on __Id.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [Audit(false)]
    public class BrowserEntity : BaseEntity,IEntity<long>
    {
        public long __Id { get; set; }
        public string BrowserName { get; set; }
        public string __PkColumn
        {
            get { return "BrowserId"; }
        }

        public string __TableName
        {
            get { return "Ellano_Browsers"; }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
