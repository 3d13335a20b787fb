/*
 * Describes one field slot inside a section, carrying both SectionId and FormId along with its
 * group, width, order and status. It has no behaviour of its own.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A field slot inside a section, stored in EllanoForms_SectionProperties keyed by
    /// SectionPropertyId. Not audited.
    /// </summary>
    [Audit(false)]
    public class SectionPropertyEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        /// <summary>
        /// Has the same name as SectionEntity's key column and the same Int64 type as its __Id.
        /// </summary>
        public Int64 SectionId { get; set; }
        public Int64 FormId { get; set; }
        public string SectionPropertyName { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// Declared as int here, while the property of the same name in SectionEntity is Int64.
        /// </summary>
        public int SectionType { get; set; }
        public Int32 Width { get; set; }
        public Int32 RowIndex { get; set; }
        public Int32 SectionPropertyStatusId { get; set; }
        #endregion

        #region Abstract Class Impletmentaion
        public string __TableName => "EllanoForms_SectionProperties";
        public string __PkColumn => "SectionPropertyId";
        #endregion
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
