using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Membership.Entities
{
    /// <summary>
    /// Link row between one user and one role. Nothing shown here prevents the same pair being
    /// added twice.
    /// </summary>
    [Ellano.Platform.Data.Audit(false)]
    public class UserRoleEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [Column("UserRoleId")]
        [Key()]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.Identity)]
        public long __Id { get; private set; }
        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        /// <value>The user id.</value>
        [Required]
        public long UserId { get; set; }
        /// <summary>
        /// Gets or sets the role id.
        /// </summary>
        /// <value>The role id.</value>
        [Required]
        public long RoleId { get; set; }
        /// <summary>
        /// Marks links created by the system rather than by a user. It is exposed as IsSysGenerated
        /// on the UserRole read model.
        /// </summary>
        public bool IsSysGenerated { get; set; }
        /// <summary>
        /// Gets the pk column.
        /// </summary>
        /// <value>The pk column.</value>
        public string __PkColumn { get { return "UserRoleId"; } }
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public string __TableName => "ellanopermissions_userroles";
    }
}
