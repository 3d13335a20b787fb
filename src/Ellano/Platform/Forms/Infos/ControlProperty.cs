/*
 * Holds one named property of a control with its default value, linked to the control by
 * ControlId. GetQuery reads ellanoforms_controlproperties alone, and GetDefaultSort lists the
 * highest controlpropertyid first.
 */
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Data.Enums;

namespace Ellano.Platform.Forms.Infos
{
    public class ControlProperty : BaseInfo, IInfo
    {
        public long ControlPropertyId { get; set; }
        public long ControlId { get; set; }
        public string PropertyName { get; set; }
        public string DefaultValue { get; set; }
        public string __TableName => "ellanoforms_controlproperties";

        public override Select GetQuery()
        {
            return new Select("ellanoforms_controlproperties");
        }

        public SortList GetDefaultSort()
        {
            SortList sort = new SortList();
            sort.Add(new Sort("controlpropertyid", SortOrder.Desc));
            return sort;
        }
        /// <summary>
        /// Besides the four declared fields, Property names shared columns such as TenantId,
        /// VersionGuid, StatusId and the created and updated fields that this class does not
        /// declare.
        /// </summary>
        public enum Property
        {
            ControlPropertyId,
            ControlId,
            PropertyName,
            DefaultValue,
            TenantId,
            VersionGuid,
            StatusId,
            CreatedDate,
            CreatedBy,
            LastUpdatedDate,
            LastUpdatedBy,
            LatId,
            LngId,
            SourceId,
            OwnerId,
            RemoteId
        }
    }
}
