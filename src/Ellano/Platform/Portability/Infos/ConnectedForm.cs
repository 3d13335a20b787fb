/*
 * Info row for a form linked to a portability provider, with the query that reads it. GetQuery
 * selects the connected-form columns and left-joins the forms table on formid to add formname and
 * formuniqueid. GetDefaultSort orders by ConnectedFormId ascending.
 */
using System;
using System.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Sql = Ellano.Data.Sql;

namespace Ellano.Platform.Portability.Infos
{
    public class ConnectedForm : BaseInfo, IInfo
    {

        /// <summary>
        /// Names used as field strings in filters and sorts; the Index property has no entry here.
        /// </summary>
        public enum Property
        {
            ConnectedFormId,
            FormId,
            PortabilityProviderId,
            FormName,
            FormUniqueId
        }
        public long ConnectedFormId { get; set; }
        public long FormId { get; set; }
        public long PortabilityProviderId { get; set; }
        public int Index { get; set; }
        public string FormName { get; set; }
        public string FormUniqueId { get; set; }

        public string __TableName => "info_EllanoPortable_ConnectedForms";
        public override Sql.Select GetQuery()
        {

            // Columns are lower-case table.column strings; FormName and FormUniqueId come from the
            // joined forms table, and all other values come from the connected-form table.
            string[] columns = new string[] { "ellanoportable_connectedforms.connectedformid", "ellanoportable_connectedforms.portabilityproviderid", "ellanoportable_connectedforms.formid", "ellanoportable_connectedforms.index", "ellanoportable_connectedforms.statusid", "ellanoportable_connectedforms.versionguid", "ellanoportable_connectedforms.createddate", "ellanoportable_connectedforms.createdby", "ellanoportable_connectedforms.lastupdateddate", "ellanoportable_connectedforms.lastupdatedby", "ellanoportable_connectedforms.latid", "ellanoportable_connectedforms.lngid", "ellanoportable_connectedforms.sourceid", "ellanoportable_connectedforms.ownerid", "ellanoportable_connectedforms.remoteid", "ellanoportable_connectedforms.tenantid", "ellanoportable_connectedforms.ipaddress", "ellanoportable_connectedforms.deviceid", "ellanoportable_connectedforms.installedappid", "ellanoportable_connectedforms.remoteid", "ellanoforms_forms.formname", "ellanoforms_forms.formuniqueid" };

            // Being a left outer join, it keeps a connected form whose formid matches no form,
            // with FormName and FormUniqueId then null.
            return new Sql.Select("ellanoportable_connectedforms")
                .Columns(columns)
                .LeftOuterJoin("ellanoforms_forms", Exp.EqColumns("ellanoportable_connectedforms.formid","ellanoforms_forms.formid"))
                ;
        }

        public SortList GetDefaultSort()
        {
            SortList funcSort = new SortList();
            // The sort is given by property name as a string, matching Property.ConnectedFormId.
            funcSort.Add(new Sort("ConnectedFormId", SortOrder.Ascending));
            return funcSort;
        }

    }
}
