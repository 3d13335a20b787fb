/*
 * Records one follow entry for a user, stored in ellanocmn_followers under FollowerId. FollowGuid
 * and UserId carry [Required], so validation rejects a null FollowGuid. UserId, however, is a long
 * and can never be null, so its [Required] check passes even at zero.
 */
using Ellano.Platform.Data;

using System.ComponentModel.DataAnnotations;
namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class FollowerEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        [Required]
        public string FollowGuid { get; set; }

        [Required]
        public long UserId { get; set; }

        public string RefGuid { get; set; }

        public bool IsSystemGenerated { get; set; }

        public long FollowId { get; set; }
        
        public long RefId { get; set; }

        public string __PkColumn
        {
            get { return "FollowerId"; }
        }

        public string __TableName
        {
            get
            {
                return "ellanocmn_followers";
            }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
