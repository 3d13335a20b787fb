/*
 * Holds tag settings stored in ellanoforms_tagsettings, each tying a tag type and a tag category
 * to a form, with a filter flag and an applied-apps string. GetQuery reads the whole table with a
 * plain Select, and GetDefaultSort orders rows by tagsettingid ascending.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{
    public class TagSetting : BaseInfo, IInfo
    {
        #region Properties

        public long TagSettingId { get; set; }

        public long TagTypeId { get; set; }

        public long TagCategoryId { get; set; }

        public long FormId { get; set; }

        public bool IsApplyFilter { get; set; }

        /// <summary>
        /// AppliedApps is a free string; nothing in this class parses it, and it has no entry in
        /// the Property enum.
        /// </summary>
        public string AppliedApps { get; set; }

        #endregion

        #region IInfo Implementation

        public enum Property
        {
            TagSettingId,
            TagTypeId,
            TagCategoryId,
            FormId
        }

        public string __TableName
        {
            get
            {
                return "ellanoforms_tagsettings";
            }
        }


        public override Select GetQuery()
        {
            return new Select("ellanoforms_tagsettings");
        }

        #endregion

        #region Sorting

        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("tagsettingid", SortOrder.Asc));

            return sortList;
        }
        #endregion
    }
}
