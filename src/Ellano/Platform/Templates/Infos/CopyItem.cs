/*
 * Reads copy items together with details of the template each one belongs to. GetQuery builds a
 * select on the copy items table joined to the templates table, and GetDefaultSort orders the
 * results by CopyItemId. The template columns fill TemplateName, TemplateText and
 * TemplateProviderId, which the Property enum does not list because they are not copy item
 * columns.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Templates.Infos
{
    public class CopyItem : BaseInfo, IInfo
    {
        public enum Property
        {
            CopyItemId,

            TemplateId,

            CopyItemName,

            ItemIndex
        }

        public long CopyItemId { get; set; }

        public long TemplateId { get; set; }

        public string CopyItemName { get; set; }

        public int ItemIndex { get; set; }

        public string TemplateName { get; set; }

        public string TemplateText { get; set; }

        public long TemplateProviderId { get; set; }

        /// <summary>
        /// Table name exposed as a property; GetQuery writes the same name in lowercase.
        /// </summary>
        public string __TableName => "GalmelioCommunications_CopyItems";

        /// <summary>
        /// The inner join on templateid drops any copy item whose template row does not exist. The
        /// 17th column repeats copyitemid under the alias pk_id, and the array size must match its
        /// 17 entries or the initializer will not compile.
        /// </summary>
        public override Select GetQuery()
        {
            string[] columns = new string[17]
            {
                "galmeliocommunications_copyitems.copyitemid",
                "galmeliocommunications_copyitems.copyitemname",
                "galmeliocommunications_copyitems.itemindex",
                "galmeliocommunications_templates.templatename",
                "galmeliocommunications_templates.tenantid",
                "galmeliocommunications_templates.templatetext",
                "galmeliocommunications_templates.templateproviderid",
                "galmeliocommunications_copyitems.templateid",
                "galmeliocommunications_copyitems.createddate",
                "galmeliocommunications_copyitems.createdby",
                "galmeliocommunications_copyitems.lastupdateddate",
                "galmeliocommunications_copyitems.lastupdatedby",
                "galmeliocommunications_copyitems.statusid",
                "galmeliocommunications_copyitems.ownerid",
                "galmeliocommunications_copyitems.remoteid",
                "galmeliocommunications_copyitems.versionguid",
                "galmeliocommunications_copyitems.copyitemid AS pk_id"
            };
            return new Select("galmeliocommunications_copyitems").Columns(columns).InnerJoin("galmeliocommunications_templates", Exp.EqColumns("galmeliocommunications_copyitems.templateid", "galmeliocommunications_templates.templateid"));
        }

        /// <summary>
        /// Ascending CopyItemId order, so rows come back in id order unless another sort is given.
        /// </summary>
        public SortList GetDefaultSort()
        {
            return new SortList { new Sort("CopyItemId", SortOrder.Ascending) };
        }
    }
}
