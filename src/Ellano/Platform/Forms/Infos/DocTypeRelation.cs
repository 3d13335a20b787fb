namespace Ellano.Platform.Forms.Infos
{
    using System;
    using Ellano.Platform.Data;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Data.Sorting;
    using Ellano.Data.Expressions;
    #region DocTypeRelation

    /// <summary>
    /// Description of the Class DocTypeRelation
    /// 
    /// </summary>
    [Serializable]
    public class DocTypeRelation : BaseInfo, IInfo
    {

        #region Constructor
        /// <summary>
        /// Links a child doc type and one of its properties to a parent doc type and one of its
        /// properties. The name fields are filled by the joins in GetQuery.
        /// </summary>
        public DocTypeRelation() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For DocTypeRelationId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long DocTypeRelationId
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For DocTypeId
        /// </summary>
        [YoyoDbColumn]
        public long DocTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Not a column of the relations table. It comes from the inner join on
        /// ellanoforms_doctypes.
        /// </summary>
        public string DocTypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For DocPropertyId
        /// </summary>
        [YoyoDbColumn]
        public long DocPropertyId
        {
            get;
            set;
        }

        public long IndexNumber
        {
            get;
            set;
        }


        public string DocPropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ParentDocTypeId
        /// </summary>
        [YoyoDbColumn]
        public long ParentDocTypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Comes from the left join under the alias parentdoctypes. It is null when ParentDocTypeId
        /// matches no doc type.
        /// </summary>
        public string ParentDoctypeName
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ParentDocPropertyId
        /// </summary>
        [YoyoDbColumn]
        public long ParentDocPropertyId
        {
            get;
            set;
        }

        public string ParentDocPropertyName
        {
            get;
            set;
        }

        public int RelationTypeId
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Read from parentdoctypes.uniqueid through the alias parentdoctypeuniqueid. It is null
        /// when the relation has no matching parent doc type.
        /// </summary>
        public string ParentDoctypeUniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// Names a view, while GetQuery builds the same shape directly from the base tables.
        /// </summary>
        public string __TableName
        {
            get
            {
                return "vw_ellanoforms_doctyperelationsinfo";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            string[] columns = { "ellanoforms_doctyperelations.doctyperelationid",
                "ellanoforms_doctyperelations.doctypeid",
                "ellanoforms_doctypes.doctypename",
                "ellanoforms_doctyperelations.parentdoctypeid",
                "parentdoctypes.doctypename AS parentdoctypename",
                "ellanoforms_doctyperelations.docpropertyid",
                "ellanoforms_docproperties.docpropertyname",
                "ellanoforms_doctyperelations.parentdocpropertyid",
                "parentdocproperty.docpropertyname AS parentdocpropertyname",
                "ellanoforms_doctypes.uniqueid AS doctypeuniqueid",
                "ellanoforms_doctyperelations.indexnumber",
                "ellanoforms_doctyperelations.relationtypeid",
                "parentdoctypes.uniqueid AS parentdoctypeuniqueid",
                "ellanoforms_docproperties.uniqueid AS docpropertyuniqueid",
                "parentdocproperty.uniqueid AS parentdocpropertyuniqueid" };

            // ellanoforms_doctypes is joined twice. The second copy is aliased parentdoctypes so
            // the child and parent names can be told apart, and docproperties is doubled the same
            // way. The inner join drops relations whose doctypeid has no doc type row. The left
            // joins keep the row and leave the parent or property names null.
            var select = new Select("ellanoforms_doctyperelations")
                .Columns(columns)
                .InnerJoin("ellanoforms_doctypes", Exp.EqColumns("ellanoforms_doctyperelations.doctypeid", " ellanoforms_doctypes.doctypeid"))
                .LeftOuterJoin("ellanoforms_doctypes parentdoctypes", Exp.EqColumns("parentdoctypes.doctypeid", "ellanoforms_doctyperelations.parentdoctypeid"))
                .LeftOuterJoin("ellanoforms_docproperties parentdocproperty", Exp.EqColumns("parentdocproperty.docpropertyid", "ellanoforms_doctyperelations.parentdocpropertyid"))
                .LeftOuterJoin("ellanoforms_docproperties", Exp.EqColumns("ellanoforms_docproperties.docpropertyid", "ellanoforms_doctyperelations.docpropertyid"));
            return select;
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Newest relation first, by the identity key.
            sorts.Add(new Sort("DocTypeRelationId", Ellano.Data.Enums.SortOrder.Desc));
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
            DocPropertyId,
            ParentDocTypeId,
            ParentDocPropertyId,
            DocTypeRelationId,
            ParentDocPropertyName,
            ParentDoctypeName,
            DocPropertyName,
            DocTypeName,
            RelationTypeId,
            ParentDocTypeUniqueId,
            ParentDocPropertyUniqueId,
            DocTypeUniqueId,
            DocPropertyUniqueId
        }
        #endregion
    }
    #endregion


}
