/*
 * Checks that database tables contain the columns declared by the IVersionProvider classes found
 * through reflection. CheckVersionsAsync creates each provider and passes it to
 * ValidateVersionProviderAsync, which calls ValidateTableAsync for each of the provider's tables.
 * Checking stops at the first provider or table that reports an error, and that response is
 * returned; success comes back only when all of them pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Apps.Managers
{
    internal class VersionManager : BaseManager
    {
        public async Task<ActionResponse> CheckVersionsAsync(SelectRequest request)
        {
            var helper = DependencyConfig.Resolve<IReflectionHelper>();
            var versionProviders = helper.FindClassesOfType(typeof(IVersionProvider), false);
            
            foreach (var versionProvider in versionProviders)
            {
                // Passing true lets Activator use a non-public parameterless constructor; a type
                // with no parameterless constructor makes this call throw.
                var provider = (IVersionProvider)Activator.CreateInstance(versionProvider, true);
                var result = await ValidateVersionProviderAsync(request, provider);
                if (result.Status == ResponseStatus.Error) return result;
            }
            return ActionResponse.CreateSuccessResponse("Success");
        }

        private async Task<ActionResponse> ValidateVersionProviderAsync(SelectRequest request, IVersionProvider provider)
        {
            // A provider whose Tables is null has nothing to check and counts as valid.
            if (provider.Tables != null)
            {
                var tables = provider.Tables;
                for (int i = 0; i < tables.Count(); i++)
                {
                    var table = tables[i];
                    var tableResult = await ValidateTableAsync(request, table);
                    if (tableResult.Status == ResponseStatus.Error) return tableResult;
                }
            }

            return ActionResponse.CreateSuccessResponse("Success");
        }

        private async Task<ActionResponse> ValidateTableAsync(SelectRequest request, Table table)
        {
            // Only one row is requested, since only the returned column set is compared.
            var select = new Select(table.TableName).AllColumns().Top(1);
            var datatable = await this.GetDataTableAsync(request, select as Select, null);
            if (datatable == null)
            {
                return ActionResponse.CreateErrorResponse("1", "Invalid table configuration for " + table.TableName);
            }
            var errors = new List<string>();
            var dbcolumns = datatable.Columns;
            for (int i = 0; i < table.Columns.Count; i++)
            {
                var column = table.Columns[i];
                // Both names are lowercased before comparing, so Id in the provider matches ID in
                // the database.
                var match = dbcolumns.Cast<DataColumn>().Where(dbcol => dbcol.ColumnName.ToLower() == column.ColumnName.ToLower());
                if (match == null || match.Count() == 0)
                {
                    errors.Add(column.ColumnName + " not found in table " + table.TableName);
                }
            }
            // Every missing column is gathered before returning, so if Name and Code are both
            // absent from Orders, the error carries two messages rather than one.
            if (errors.Count() > 0)
            {
                return ActionResponse.CreateErrorResponse("1", errors);
            }

            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
