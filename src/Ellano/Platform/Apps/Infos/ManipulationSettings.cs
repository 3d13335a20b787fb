/*
 * Loads sync manipulation settings with a readable name for every id they hold. GetQuery starts
 * from EllanoSync_ManipulationSettings and joins the doc types table twice and the doc properties
 * table four times, each copy under its own alias. That gives one join per id column, so each name
 * lands in its own column. GetDefaultSort orders the settings by ManipulationSettingId.
 */
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using System;

namespace Ellano.Platform.Apps.Infos
{
    /// <summary>
    /// Record for one sync manipulation setting, read from EllanoSync_ManipulationSettings with
    /// the names of its document type and properties joined in.
    /// </summary>
    public class ManipulationSettings : BaseInfo, IInfo
    {
        public enum Property
        {
            SyncSettingId,
            AppId,
            SyncQuery,
            DefaultDocTypeId
        }


        #region properties
        public Int64 ManipulationSettingId { get; set; }
        public Int64 AppId { get; set; }
        public Int64 DoctypeId { get; set; }
        public string DoctypeName { get; set; }
        public Int64 SrcIdProperty { get; set; }
        public string SrcIdPropertyName { get; set; }
        public Int64 SrcTextProperty { get; set; }
        public string SrcTextPropertyName { get; set; }
        public Int64 DstIdProperty { get; set; }
        public string DstIdPropertyName { get; set; }
        public Int64 JoinDocTypeId { get; set; }
        public string JoinDocTypeName { get; set; }
        /// <summary>
        /// A string rather than a number because GetQuery reads JoinPropertyId through a ::text
        /// cast.
        /// </summary>
        public string JoinDocPropertyId { get; set; }
        public string JoinDocPropertyName { get; set; }

        public string __TableName => "EllanoSync_ManipulationSettings";


        public override Select GetQuery()
        {
            // The as aliases give each joined copy of DocPropertyName and DocTypeName a distinct
            // result name that matches a property of this class. For example,
            // DstIdDocProperties.DocPropertyName comes back as DstIdPropertyName and
            // JoinDocTypes.DocTypeName as JoinDocTypeName.
            var columns = new[]
            {
                "EllanoSync_ManipulationSettings.ManipulationSettingId",
                "EllanoSync_ManipulationSettings.AppId",
                "EllanoSync_ManipulationSettings.DocTypeId",
                "EllanoForms_DocTypes.DoctypeName",
                "EllanoSync_ManipulationSettings.SrcIdProperty",
                "EllanoForms_DocProperties.DocPropertyName as SrcIdPropertyName",
                "EllanoSync_ManipulationSettings.SrcTextProperty",
                "SrtTextDocProperties.DocPropertyName as SrcTextPropertyName",
                "EllanoSync_ManipulationSettings.DstIdProperty",
                "DstIdDocProperties.DocPropertyName as DstIdPropertyName",
                "EllanoSync_ManipulationSettings.JoinDocTypeId",
                "JoinDocTypes.DocTypeName as JoinDocTypeName",
                "EllanoSync_ManipulationSettings.JoinPropertyId::text as JoinDocPropertyId",
                "JoinDocProperties.DocPropertyName as JoinDocPropertyName"
            };

            // The main doc type and the three source and destination properties use inner joins,
            // so a setting that lacks any of them is dropped. The join doc type and join property
            // use left outer joins, so a setting without a join still appears, with null
            // JoinDocTypeName and JoinDocPropertyName.
            return new Select("EllanoSync_ManipulationSettings")
                .Columns(columns)
                .InnerJoin("EllanoForms_DocTypes", Exp.EqColumns("EllanoSync_ManipulationSettings.DocTypeId", "EllanoForms_DocTypes.DocTypeId"))
                .LeftOuterJoin("EllanoForms_DocTypes as JoinDocTypes", Exp.EqColumns("EllanoSync_ManipulationSettings.JoinDocTypeId", "JoinDocTypes.DocTypeId"))

                .InnerJoin("EllanoForms_DocProperties", Exp.EqColumns("EllanoSync_ManipulationSettings.SrcIdProperty", "EllanoForms_DocProperties.DocPropertyId"))
                .InnerJoin("EllanoForms_DocProperties as SrtTextDocProperties", Exp.EqColumns("EllanoSync_ManipulationSettings.SrcTextProperty", "SrtTextDocProperties.DocPropertyId"))
                .InnerJoin("EllanoForms_DocProperties as DstIdDocProperties", Exp.EqColumns("EllanoSync_ManipulationSettings.DstIdProperty", "DstIdDocProperties.DocPropertyId"))
                .LeftOuterJoin("EllanoForms_DocProperties as JoinDocProperties", Exp.EqColumns("EllanoSync_ManipulationSettings.JoinPropertyId", "JoinDocProperties.DocPropertyId"));
        }

        public SortList GetDefaultSort()
        {
            var result = new SortList();
            // Sorted by the setting's own id, so settings are not grouped by app or doc type.
            result.Add(new Sort("ManipulationSettingId"));
            return result;
        }

        #endregion
    }
}
