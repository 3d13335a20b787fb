/*
 * Reads only the id, formjson and formsaveobject of rows in ellanoforms_forms. Loading it
 * therefore skips the other form columns and the doc type join that Form uses. GetQuery names
 * those three columns with no join, and GetDefaultSort puts the highest FormId first.
 */
using System;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Infos
{

    /// <summary>
    /// Description of the Class FormObject
    /// 
    /// </summary>
    [Serializable]
    public class FormObject : BaseInfo, IInfo
    {



        #region Constructor
        public FormObject() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For FormId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long FormId
        {
            get;
            set;
        }

        /// <summary>
        /// Read from ellanoforms_forms.formjson. It carries no YoyoDbColumn attribute.
        /// </summary>
        public string FormJson
        {
            get;
            set;
        }
        /// <summary>
        /// Set/Get For FormSaveObject
        /// </summary>
        public string FormSaveObject
        {
            // Like FormJson, it carries no YoyoDbColumn attribute; only FormId does.
            get;
            set;
        }
        #endregion

        #region Public Methods
        public string __TableName
        {
            get
            {
                return "vw_ellanoforms_formObjects";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Three columns, which match the three properties here one for one.
            string[] columns = { "ellanoforms_forms.formid", "ellanoforms_forms.formsaveobject", "ellanoforms_forms.formjson"
            };

            var select = new Select("ellanoforms_forms")
                .Columns(columns);

            return select;
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Highest FormId first, for example 8 before 5.
            sorts.Add(new Sort("FormId", Ellano.Data.Enums.SortOrder.Desc));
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
            FormId
        }
        #endregion
    }
}
