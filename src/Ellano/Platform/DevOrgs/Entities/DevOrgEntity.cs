/*
 * Entity mapped to the ellanocmn_devorgs table with auditing turned off. It holds a dev org's
 * name, short code and description, and __TableName returns a fixed table name.
 */
using System.Reflection.Metadata;
using Ellano.Platform.Data;

namespace Ellano.Platform.DevOrgs.Entities
{
    [Audit(enabled: false)]
    internal class DevOrgEntity : BaseEntity, IEntity<long>
    {
        public long __Id { get; set; }
        public string DevOrgName { get; set; }
        public string ShortCode { get; set; }
        public string Description { get; set; }
        public string __TableName => "ellanocmn_devorgs";
        /// <summary>
        /// Primary key column for ellanocmn_devorgs; __Id holds its value.
        /// </summary>
        public string __PkColumn => "devorgid";
    }
}
