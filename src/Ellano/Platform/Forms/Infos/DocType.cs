/*
 * Describes one doc type, a row of ellanoforms_doctypes. Only DocTypeId, DocTypeName, IsCustom,
 * JSPath and UniqueId carry YoyoDbColumn, and DocTypeId is the primary key and identity; the other
 * properties are plain values. GetQuery reads the table with no join, __TableName names that same
 * table, and GetDefaultSort puts the highest doctypeid first.
 */
namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;
    #region DocType

    /// <summary>
    /// Description of the Class DocType
    /// 
    /// </summary>
    [Serializable]
    public class DocType : BaseInfo, IInfo
    {



        #region Constructor
        public DocType() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For DocTypeId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity=true)]
        public long DocTypeId
        {
            // Marked as identity, so an unsaved instance holds 0, the long default, because the
            // constructor assigns nothing.
            get;
            set;
        }

        /// <summary>
        /// Set/Get For DocTypeName
        /// </summary>
        [YoyoDbColumn]
        public string DocTypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For IsCustom
        /// </summary>
        [YoyoDbColumn]
        public bool IsCustom
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For JSPath
        /// </summary>
        [YoyoDbColumn]
        public string JSPath
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For UniqueId
        /// </summary>
        [YoyoDbColumn]
        public string UniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// Neither this property nor any below it carries YoyoDbColumn, unlike the five above, and
        /// GetQuery adds no join that could supply them from another table.
        /// </summary>
        public string DocTypeTableName
        {
            get;
            set;
        }

        public long DataListId
        {
            get;
            set;
        }

        /// <summary>
        /// Declared string?, as PackageName is, while the other strings are not annotated; with
        /// nullable checks on, only these two say null is expected.
        /// </summary>
        public string? DocTypeViewName
        {
            get;
            set;
        }

        public string PrimaryKeyColumn
        {
            get;
            set;
        }

        public string DbType
        {
            get;
            set;
        }

        public string? PackageName
        {
            get;
            set;
        }

        /// <summary>
        /// A plain bool on the doc type, separate from the IsIdentity argument given to
        /// YoyoDbColumn on DocTypeId.
        /// </summary>
        public bool IsIdentity
        {
            get;
            set;
        }

        public bool IsExcludeFromAudit
        {
            get;
            set;
        }

        public string PartitionColumn
        {
            get;
            set;
        }

        public long ParentDocTypeId
        {
            get;
            set;
        }

        public bool EnablePartition
        {
            get;
            set;
        }

        public int DbTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Records of the doc type read by FormManager.GetFormsAsync
        /// </summary>
        public System.Collections.Generic.List<dynamic> Docs
        {
            get;
            set;
        }

        #endregion

        #region Public Methods
        public string __TableName
        {
            get
            {
                return "ellanoforms_doctypes";
            }
        }

        /// <summary>
        /// Builds a Select on ellanoforms_doctypes with no Columns call, join or filter, so the
        /// caller has to narrow the rows.
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            return new Select("ellanoforms_doctypes");
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Descending on the identity key, so the highest id comes first, for example 12, then
            // 11, then 10.
            sorts.Add(new Sort("doctypeid", Ellano.Data.Enums.SortOrder.Desc));
            return sorts;
        }

        #endregion

        #region Enum Property
        /// <summary>
        /// Enum For Property
        /// 
        /// </summary>
        [Serializable]
        public enum Property
        {
            DocTypeId,
            DocTypeGroupId,
            DocTypeName,
            IsCustom,
            JSPath,
            TenantId,
            UniqueId,
            DataListId,
            DocTypeTableName,
            IsExcludeFromAudit,
            EnablePartition,
        }
        #endregion
    }
    #endregion


}
