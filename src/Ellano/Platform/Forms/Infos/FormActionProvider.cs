using System;
using Ellano.Platform.Data;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;

namespace Ellano.Platform.Forms.Infos
{
    #region FormActionProvider

    /// <summary>
    /// Description of the Class FormActionProvider
    /// 
    /// </summary>
    [Serializable]
    public class FormActionProvider : BaseInfo, IInfo
    {

        #region Constructor
        /// <summary>
        /// Attaches an action provider to a form. GetQuery returns the actions in
        /// ActionProviderIndex order.
        /// </summary>
        public FormActionProvider() { }
        #endregion

        #region Public Properties
        /// <summary>
        /// Set/Get For ActionProviderId
        /// </summary>
        public long ActionProviderId
        {
            // No attribute. GetQuery reads it from ellano_actionproviders, which under the inner
            // join equals the link row's own actionproviderid.
            get;
            set;
        }

        /// <summary>
        /// Set/Get For FormActionProviderId
        /// </summary>
        [YoyoDbColumn(IsPrimaryKey = true, IsIdentity = true)]
        public long FormActionProviderId
        {
            get;
            set;
        }

        public string ActionName
        {
            get;
            set;
        }



        /// <summary>
        /// Set/Get For FormId
        /// </summary>
        [YoyoDbColumn]
        public long FormId
        {
            get;
            set;
        }

        /// <summary>
        /// Not selected by GetQuery. It stays null unless set.
        /// </summary>
        public string Formuniqueid { get; set; }

        [YoyoDbColumn]
        public int ActionProviderType
        {
            get;
            set;
        }

        /// <summary>
        /// Set/Get For ActionType
        /// </summary>
        [YoyoDbColumn]
        public int ActionType
        {
            // Marked as a column, but GetQuery reads it from ellano_actionproviders.actiontype,
            // not from the link table.
            get;
            set;
        }
        /// <summary>
        /// Set/Get For ActionProviderIndex
        /// </summary>
        [YoyoDbColumn]
        public int ActionProviderIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from ellano_actionproviders.controllerclass through the alias assemblyname.
        /// </summary>
        public string AssemblyName
        {
            get;
            set;
        }

        public bool IsActive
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
                return "vw_ellanoforms_formactionproviders";
            }
        }

        public override Ellano.Data.Sql.Select GetQuery()
        {
            string[] columns = {
                "ellanoforms_formactionproviders.formactionproviderid",
                "ellanoforms_formactionproviders.formid",
                
                "ellanoforms_formactionproviders.actionproviderindex",
                "ellanoforms_formactionproviders.versionguid",
                "ellanoforms_formactionproviders.isactive",
                "ellano_actionproviders.actionproviderid",
                "ellano_actionproviders.actionname",
                "ellano_actionproviders.actiontype",
                "ellano_actionproviders.controllerclass as assemblyname"
            };
            // The inner join drops link rows whose actionproviderid has no provider row.
            // ActionName, ActionType and AssemblyName come from that provider.
            var select = new Select("ellanoforms_formactionproviders")
                .Columns(columns)
                .InnerJoin("ellano_actionproviders", Exp.EqColumns("ellanoforms_formactionproviders.actionproviderid", " ellano_actionproviders.actionproviderid"));
            return select;
        }

        public Ellano.Data.Sorting.SortList GetDefaultSort()
        {
            var sorts = new SortList();
            // Ascending, so actions come back in their configured index order. Rows with equal
            // indexes have no defined order under this sort alone.
            sorts.Add(new Sort("actionproviderindex", Ellano.Data.Enums.SortOrder.Asc));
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
            ActionProviderId,
            FormActionProviderId,
            FormId,
            ActionType,
            ActionProviderIndex,
            IsActive
        }
        #endregion
    }
    #endregion


}
