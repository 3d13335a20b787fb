/*
 * Defines one property of a document type, stored in EllanoForms_DocProperties under DocPropertyId
 * and linked to its type by DocTypeId. It combines storage settings (PropTableName,
 * PropColumnName, DataTypeId, Length, Scale, Not_Null, IsUnique) with form settings (ControlId,
 * ControlJsonText, PlaceHolder, PropertyWidth, SectionId, IndexNumber). Stage and role visibility
 * are kept as four plain strings, IncludedStages, ExcludedStages, IncludedRoles and ExcludedRoles,
 * whose format this class neither parses nor checks.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class DocPropertyEntity : BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public long DocTypeId { get; set; }

        public string DocPropertyName { get; set; }

        public string UniqueId { get; set; }

        public bool IsRequired { get; set; }

        public long ControlId { get; set; }

        public string PropertyWidth { get; set; }

        public string PropTableName { get; set; }

        public string PropColumnName { get; set; }

        public bool IsDefault { get; set; }

        public bool IsMultiple { get; set; }

        public long DataTypeId { get; set; }

        public bool IsExcludeFromForm { get; set; }

        public bool IsUnique { get; set; } 

        public string ControlJsonText { get; set; }

        public string IncludedStages { get; set; }

        public string ExcludedStages { get; set; }

        public string IncludedRoles { get; set; }

        public string ExcludedRoles { get; set; }

        public long SectionId { get; set; }

        public string PlaceHolder { get; set; }

        /// <summary>
        /// Length and Scale are long values with no range check here, so zero is just the default
        /// of an unset property.
        /// </summary>
        public long Length { get; set; }

        public long IndexNumber { get; set; }

        public long Scale { get; set; }

        public bool Not_Null { get; set; }

        public bool IsContact { get; set; }

        public bool IsExcludeFromAudit { get; set; }

        public string ConnectedSources { get; set; }

        public string __TableName
        {
            get
            {
                return "EllanoForms_DocProperties";
            }
        }

        public string __PkColumn
        {
            get { return "DocPropertyId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
