using System;
using System.Collections.Generic;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Dependency;
using Ellano.Platform.Default.Constants;
using Ellano.Platform.DocSeries.Enums;
using Ellano.Platform.DocSeries.Querys;
using Ellano.Platform.DocSeries.Requests;
using Ellano.Platform.Download.Providers;
using Ellano.Platform.Download.Querys;
using Ellano.Platform.Download.Requests;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Querys;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Notifications.Constants;
using Ellano.Platform.Permissions.Requests;
using Ellano.Platform.Portability.Commands;
using Ellano.Platform.Portability.Querys;
using Ellano.Platform.Portability.Requests;
using Ellano.Platform.Sessions.Requests;
using Ellano.Platform.TaskStreamTask.Querys;
using Ellano.Platform.TaskStreamTask.Requests;
using Ellano.Platform.Users.Constants;
using Ellano.Platform.Users.Requests;
using Ellano.Platform.Organization.Constants;
using Ellano.Platform.TaskStreamTask.Constants;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Sessions.Constants;
using Ellano.Platform.Sessions.Infos;
using Ellano.Platform.Default.Querys;
using Ellano.Platform.Default.Requests;
using Ellano.Platform.SupportTicketTask.Constants;
using Ellano.Platform.SupportTicketTask.Infos;
using Ellano.Platform.TaskStreamTask.Infos;
using Ellano.Platform.Users.Infos;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Api.Constants;
using Ellano.Platform.Api.Infos;
using Ellano.Platform.Api.Querys;
using Ellano.Platform.Api.Requests;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Data.Batches;
using Ellano.Platform.Infos;
using Ellano.Platform.Queues.Enums;
using Ellano.Platform.SignalR.Enums;
using Ellano.Platform.SignatureRequestTask.Constants;
using Ellano.Data.Queries;
using Ellano.Platform.Dashboards.Requests;
using Ellano.Platform.Notifications.Enums;
using Ellano.Platform.Notifications.Requests;
using Ellano.Platform.Portability.Tasks;
using Ellano.Platform.Organization.Requests;
using Ellano.Platform.TaxSlabs.Enums;
using Ellano.Platform.TaxSlabs.Infos;
using Ellano.Platform.TaxSlabs.Requests;
using Ellano.Platform.Common.Requests;
using Ellano.Core.Exceptions;
using Ellano.Platform.Permissions.Infos;
using Ellano.Platform.AppSettings.Enums;
using Ellano.Platform.Dashboards.Infos;
using Ellano.Platform.DataExports.Enums;
using Ellano.Platform.Dashboards.Constants;
using Ellano.Platform.Notifications.Querys;
using Ellano.Platform.Logs.Infos;
using Ellano.Platform.Common.Tasks;
using Ellano.Platform.Logs.Constants;
using Ellano.Platform.Permissions.Constants;
using Ellano.Platform.Portability.Constants;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Forms.Providers;
using System.Dynamic;
using Ellano.Platform.DataSources.Enums;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Portability.Providers
{
    public class ImportMasterDataOrder
    {
        public int Index { get; set; }
        public string PortabilityName { get; set; }
    }
    public class ImportRow
    {
        public int RowId { get; set; }
        public long ImportId { get; set; }
        public List<FormData> FormsData { get; set; }
    }

    public class FormData
    {
        public string FormUniqueId { get; set; }
        public ExpandoObject Body { get; set; }
        public List<Query> Queries { get; set; }
    }

    public class Query
    {
        public Select QueryString { get; set; }
        public List<Parameter> Parameters { get; set; }

        public string PrimaryKeyColumn { get; set; }

    }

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

        public ImportErrorInfo(int rowIndex, string primaryColumn, string message)
        {
            RowIndex = rowIndex;
            Message = message;
            PrimaryColumn = primaryColumn;
        }
    }

}
