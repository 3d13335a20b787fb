/*
 * Describes the rich-text editor settings of one field through three Int64 ids and nothing else.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    /// <summary>
    /// Rich-text editor settings for a field, in EllanoForms_TextEditorProperties keyed by
    /// texteditorpropertyid. Not audited.
    /// </summary>
    [Audit(false)]
    public class SummerNotePropertyEntity : BaseEntity, IEntity<Int64>
    {
        #region Derived Properties.
        public Int64 __Id { get; set; }
        /// <summary>
        /// The only member named in lower case; since C# names are case-sensitive, code that reads
        /// it must use this exact spelling.
        /// </summary>
        public Int64 tokenreportid { get; set; }
        public Int64 DocPropertyId { get; set; }
        public Int64 FormPropertyId { get; set; }
        #endregion
        #region Abstract Class Implmentation.
        public string __PkColumn => "texteditorpropertyid";
        public string __TableName => "EllanoForms_TextEditorProperties";
        #endregion

        /// <summary>
        /// Returns false for every instance, whatever __Id holds.
        /// </summary>
        public bool IsTransient()
        {
            return false;
        }
    }
}
