/*
 * Portable shapes for import definitions and import work. PortabilityProvider, ConnectedForm and
 * ImportColumn here derive from BaseProvider and refer to things by UniqueKey and name, in place
 * of the numeric ids used by the info types of the same names in the Infos namespace. ImportRow
 * holds one source row split into FormData entries, each with an ExpandoObject body and the Query
 * objects to run. ImportErrorInfo records a failed row with its index, primary column and message.
 */
using System;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Dependency;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Portability.Requests;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Forms.Infos;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Forms.Providers;
using System.Dynamic;
using Ellano.Platform.DataSources.Enums;

namespace Ellano.Platform.Portability.Providers
{
    public class ImportMasterDataOrder
    {
        public int Index { get; set; }
        public string PortabilityName { get; set; }
    }
    /// <summary>
    /// RowId is int while ImportId is long; FormsData holds FormData entries, each tagged by its
    /// FormUniqueId.
    /// </summary>
    public class ImportRow
    {
        public int RowId { get; set; }
        public long ImportId { get; set; }
        public List<FormData> FormsData { get; set; }
    }

    public class FormData
    {
        public string FormUniqueId { get; set; }
        /// <summary>
        /// An ExpandoObject takes members added at run time, so the body's field names need not be
        /// known at compile time.
        /// </summary>
        public ExpandoObject Body { get; set; }
        public List<Query> Queries { get; set; }
    }

    public class Query
    {
        public Select QueryString { get; set; }
        public List<Parameter> Parameters { get; set; }

        public string PrimaryKeyColumn { get; set; }

    }

    /// <summary>
    /// Serializable opts the type into runtime serialization; ConnectedForms and ImportColumns nest
    /// the portable child types declared in this file.
    /// </summary>
    [Serializable]
    public class PortabilityProvider : BaseProvider
	{
        public UniqueKey UniqueId { get; set; }

        public string PortabilityProviderName { get; set; }
        public UniqueKey AppUniqueId { get; set; }
        public string RoleSetting { get; set; }
        public List<ConnectedForm> ConnectedForms { get; set; }
        public List<ImportColumn> ImportColumns { get; set; }
        public string Description { get; set; }

        public UniqueKey InstalledAppUniqueId { get; set; }
        public ExecutionType ExecutionType { get; set; }

        public string FlatTableName { get; set; }
    }   
    
    public class ConnectedForm : BaseProvider
    {   
        public string FormName { get; set; }
        public UniqueKey FormUniqueId { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// Form carries a FormExport object alongside the form's name and UniqueKey.
        /// </summary>
        public FormExport Form { get; set; }

    }
    [Serializable]
    public class ImportColumn : BaseProvider
    {
        public UniqueKey UniqueId { get; set; }
        public string ColumnName { get; set; }
        public string FormName { get; set; }
        public UniqueKey FormUniqueId { get; set; }
        public string FormPropertyName { get; set; }
        public string CustomJson { get; set; }
        public string DefaultValue { get; set; }
        public bool IsDefault { get; set; }
    }

    public class ImportErrorInfo
    {
        public int RowIndex { get; set; }
        public string Message { get; set; }

        public string PrimaryColumn { get; set; }

        /// <summary>
        /// The constructor takes primaryColumn second and message third, unlike the property order;
        /// both are strings, so swapping them still compiles.
        /// </summary>
        public ImportErrorInfo(int rowIndex, string primaryColumn, string message)
        {
            RowIndex = rowIndex;
            Message = message;
            PrimaryColumn = primaryColumn;
        }
    }

}
