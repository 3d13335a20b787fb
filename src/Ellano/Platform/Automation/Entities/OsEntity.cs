/*
 * Maps one Ellano_Os row that holds an operating system name under a long key. The key column OsId
 * is named only in __PkColumn, the same name as DeviceEntity.OsId.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [Audit(false)]
    public class OsEntity:BaseEntity,IEntity<long>
    {
        public long __Id { get; set; }
        public string OsName { get; set; }
        public string __PkColumn
        {
            get { return "OsId"; }
        }

        public string __TableName
        {
            get { return "Ellano_Os"; }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
