/*
 * Describes one section of a form, linked by FormId, with its name, type, order and display flags.
 * The data layer reads and writes it through the IEntity<Int64> members.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// A section within a form, stored in EllanoForms_Sections keyed by SectionId. Not audited.
    /// </summary>
    [Audit(false)]
    public class SectionEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties
        public Int64 __Id { get; set; }
        public Int64 FormId { get; set; }
        public string SectionName { get; set; }
        /// <summary>
        /// SectionType and RowIndex are Int64 here but Int32 in SectionPropertyEntity, so values
        /// copied from this class need a narrowing cast.
        /// </summary>
        public Int64 SectionType { get; set; }
        public Int64 RowIndex { get; set; }
        public bool EnableAutoCollapse { get; set; }
        public bool HideSection { get; set; }
        public bool HyperLinkSection { get; set; }
        public string ParentDivId { get; set; }
        #endregion

        #region Asbstract Class Impletmentaion

        public string __TableName => "EllanoForms_Sections";
        public string __PkColumn => "SectionId";


        #endregion

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
