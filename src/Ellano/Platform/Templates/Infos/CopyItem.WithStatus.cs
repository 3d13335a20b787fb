/*
 * Serializable shape of one copy item of a template: its id, name, owning template, optional
 * status, position in the list and tenant.
 */
namespace Ellano.Platform.Templates.Infos
{
    using System;
    using Ellano.Platform.Core.Models;

    [Serializable()]
    public class CopyItem
    {
    
        /// <summary>
        /// Members are turned into filter column names with ToString, as in
        /// CopyItem.Property.TemplateId.
        /// </summary>
        public enum Property
        {
            CopyItemId,
            CopyItemName,
            TemplateId,
            StatusId,
            ItemIndex
        }

        public long CopyItemId { get; set; }

        public string CopyItemName { get; set; }

        public long TemplateId { get; set; }

        public long? StatusId { get; set; }
       
        public int ItemIndex { get; set; }
        public long tenantid { get; set; }
    }
}
