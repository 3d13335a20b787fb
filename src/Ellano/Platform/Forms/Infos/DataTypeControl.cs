/*
 * Records which control may be used for which data type. GetQuery starts from
 * ellanoforms_datatypes and joins the link table and ellanoforms_controls, so each row carries
 * both the data type name and the control name beside the link ids. GetDefaultSort returns the
 * highest datatypecontrolid first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class DataTypeControl : BaseInfo,IInfo
    {
        public long DataTypeControlId { get; set; }
        public long ControlId { get; set; }
        public long DataTypeId { get; set; }
        public string DataTypeName { get; set; }
        public string ControlName { get; set; }
        /// <summary>
        /// Returns a name other than the three tables that GetQuery joins.
        /// </summary>
        public string __TableName => "vw_ellanoforms_datatypecontrolsinfo";

        /// <summary>
        /// A data type with no link row, or a link whose controlid matches no control, yields no
        /// row at all; a data type with two linked controls yields two rows.
        /// </summary>
        public override Select GetQuery()
        {
            // The query starts from ellanoforms_datatypes rather than the link table. Because of
            // the inner joins, each row stands for one link.
            return new Select("ellanoforms_datatypes").Columns(new string[] { "ellanoforms_datatypes.datatypeid", "ellanoforms_datatypes.datatypename",
            "ellanoforms_datatypecontrols.datatypecontrolid","ellanoforms_datatypecontrols.tenantid",
            "ellanoforms_controls.controlname", "ellanoforms_datatypecontrols.controlid" })
                .InnerJoin("ellanoforms_datatypecontrols", Exp.EqColumns("ellanoforms_datatypes.datatypeid", " ellanoforms_datatypecontrols.datatypeid"))
                .InnerJoin("ellanoforms_controls" , Exp.EqColumns("ellanoforms_datatypecontrols.controlid","ellanoforms_controls.controlid"));
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("datatypecontrolid", SortOrder.Desc));
            return sort;
        }
        public enum Property
        {
            DataTypeControlId,
            ControlId,
            DataTypeId,
            DocPropertyId
        }
    }
}
