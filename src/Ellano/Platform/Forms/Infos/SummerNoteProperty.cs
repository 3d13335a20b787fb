/*
 * Describes one text-editor property row, keyed by TextEditorPropertyId and tied to a
 * DocPropertyId. GetQuery selects the whole text editor properties table with no column list or
 * join, and GetDefaultSort orders rows by texteditorpropertyid ascending. The class is
 * Serializable.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Forms.Infos
{
    [Serializable]
    public class SummerNoteProperty : BaseInfo, IInfo
    {
        public long TextEditorPropertyId { get; set; }

        public long TokenReportId { get; set; }

        public string TokenTextColumn { get; set; }

        public string TokenIdColumn { get; set; }

        public long DocPropertyId { get; set; }

        public string DataListName { get; set; }

        /// <summary>
        /// Lists only the two id properties; the token and data-list properties have no entry.
        /// </summary>
        public enum Property
        {
            TextEditorPropertyId,
            DocPropertyId
        }

        public string __TableName => "ellanoforms_texteditorproperties";

        public override Select GetQuery()
        {
            return new Select(TableName.EllanoFormsTextEditorProperties);
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("texteditorpropertyid", SortOrder.Ascending));
            return sort;
        }
    }
}
