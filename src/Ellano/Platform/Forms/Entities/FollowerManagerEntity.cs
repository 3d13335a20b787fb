/*
 * Links a user to a manager as one row of ellanocmn_followermanagers, keyed by FollowerManagerId.
 * ManagerId and UserId are long values, so their [Required] attributes are met by any value, zero
 * included. IsSystemGenerated and IsManager are plain flags.
 */
using Ellano.Platform.Data;

using System.ComponentModel.DataAnnotations;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class FollowerManagerEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        [Required]
        public long ManagerId { get; set; }

        [Required]
        public long UserId { get; set; }

        public bool IsSystemGenerated { get; set; }

        public bool IsManager { get; set; }

        public string __PkColumn
        {
            get { return "FollowerManagerId"; }
        }

        public string __TableName
        {
            get
            {
                return "ellanocmn_followermanagers";
            }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
