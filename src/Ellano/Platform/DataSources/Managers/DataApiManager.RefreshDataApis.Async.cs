/*
 * Uses reflection to register the public methods of a type, named by a string, as data APIs. Each
 * method with a select, action, delete or put attribute gets a MethodProvider record holding its
 * parameter types as JSON. After that record is saved, any DataApi already stored under the same
 * unique id is looked up and a DataApi record linked to the provider is saved. Each method runs in
 * its own transaction from the request, which is committed or rolled back only when it started
 * locally. Failures are gathered as "type - method" strings, and the response is a success only
 * when none were gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Managers;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        #region Refresh Api Manager Async
        /// <summary>
        /// Manager is resolved with Type.GetType, so it must be a name that method can find,
        /// usually assembly-qualified when the type lives outside this assembly.
        /// </summary>
        public async Task<ActionResponse> RefreshDataApisAsync(ActionRequest request, string Manager)
        {
            List<string> errorMessages = new List<string>();
            // The one-argument Type.GetType returns null rather than throwing for an unknown name,
            // which leads to the "Not Found" entry at the end.
            var systemRef = System.Type.GetType(Manager);
            if (systemRef != null)
            {
                // GetMethods without flags returns all public instance and static methods,
                // inherited ones included; methods without the attributes below leave info null
                // and are skipped.
                var methods = systemRef.GetMethods();
                foreach (var method in methods)
                {
                    var attributes = method.GetCustomAttributes();
                    // The checks run select, action, delete, put in that order, so a method
                    // carrying several of these attributes is registered only under the first
                    // match: 2, 3, 5 or 4 respectively.
                    byte reqType = 0;
                    // Dynamic lets the four attribute types be read through the same member names;
                    // a missing member fails only at run time, inside the try below.
                    dynamic info = null;
                    if (attributes.OfType<SelectMethodAttribute>().Any())
                    {
                        info = attributes.OfType<SelectMethodAttribute>().First();
                        reqType = 2;
                    }
                    else if (attributes.OfType<ActionMethodAttribute>().Any())
                    {
                        info = attributes.OfType<ActionMethodAttribute>().First();
                        reqType = 3;
                    }
                    else if (attributes.OfType<DeleteMethodAttribute>().Any())
                    {
                        info = attributes.OfType<DeleteMethodAttribute>().First();
                        reqType = 5;
                    }
                    else if (attributes.OfType<PutMethodAttribute>().Any())
                    {
                        info = attributes.OfType<PutMethodAttribute>().First();
                        reqType = 4;
                    }

                    if (info != null)
                    {
                        // One transaction per method means a failing method does not undo methods
                        // registered before it in the loop.
                        using (var transaction = await request.BeginTransactionAsync())
                        {
                            try
                            {
                                var selectRequest = SelectRequest.FromRequest(request);
                                var uniqueId = info.UniqueName;
                                // Default id is type full name, method name, underscore and
                                // ApiName without spaces; type "A.B", method "Get", ApiName "List
                                // Items" gives "A.BGet_ListItems".
                                if (string.IsNullOrEmpty(uniqueId))
                                {
                                    uniqueId = $"{systemRef.FullName}{method.Name}_" + info.ApiName.Replace(" ", "");
                                }


                                var mParams = method.GetParameters();
                                Dictionary<string, string> types = new Dictionary<string, string>();
                                Dictionary<string, string> props = new Dictionary<string, string>();
                               
                                Dictionary<string, string> deletedParamsMap = new Dictionary<string, string>();


                                // The async flag rests on the state-machine attribute that C# puts
                                // on methods declared async, so a method returning a Task without
                                // the async keyword is stored with IsAsync false.
                                var async = typeof(System.Runtime.CompilerServices.AsyncStateMachineAttribute);
                                var asyncMethod = method.GetCustomAttribute(async) as System.Runtime.CompilerServices.AsyncStateMachineAttribute;
                                var isAsync = false;
                                if (asyncMethod != null) isAsync = true;

                                // The eight attribute parameter names are kept in order, with null
                                // or empty turned into "", so they can be read by position below.
                                List<string> arguments = new List<string>();
                                arguments.Add(string.IsNullOrEmpty(info.ParamName1) ? "" : info.ParamName1);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName2) ? "" : info.ParamName2);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName3) ? "" : info.ParamName3);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName4) ? "" : info.ParamName4);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName5) ? "" : info.ParamName5);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName6) ? "" : info.ParamName6);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName7) ? "" : info.ParamName7);
                                arguments.Add(string.IsNullOrEmpty(info.ParamName8) ? "" : info.ParamName8);

                                // Counts only plain parameters, so the n-th plain parameter is
                                // paired with ParamName n; request parameters do not advance it.
                                int i = 0;
                                foreach (var p in mParams)
                                {
                                    // ActionRequest and SelectRequest parameters appear in neither
                                    // the type map nor the mapping.
                                    if (p.ParameterType == typeof(ActionRequest) || p.ParameterType == typeof(SelectRequest))
                                    {
                                        continue;
                                    }

                                    // Only types whose direct base is BaseRequest take this
                                    // branch; a deeper subclass is treated as a plain parameter.
                                    // Activator.CreateInstance needs a public parameterless
                                    // constructor, and a property name repeated across two such
                                    // parameters makes Add throw, sending the method to the catch.
                                    if (p.ParameterType.BaseType == typeof(Data.BaseRequest))
                                    {
                                        // Entries are "FullName,assembly display name", the form
                                        // that Type.GetType accepts as an assembly-qualified name.
                                        types.Add(p.Name, p.ParameterType.FullName + "," + p.ParameterType.Assembly);
                                        var objRef = Activator.CreateInstance(p.ParameterType);
                                        var properties = objRef.GetType().GetProperties();
                                        foreach (var t in properties)
                                        {
                                            props.Add(t.Name, t.PropertyType.FullName + "," + t.PropertyType.Assembly);
                                        }
                                    }
                                    else
                                    {
                                        // With HasIdValue false, a named slot whose text differs
                                        // from the real parameter name, ignoring case, is recorded
                                        // as parameter name to slot name; "customerId" against
                                        // "CustomerID" adds nothing, against "custId" adds
                                        // {"customerId":"custId"}.
                                        if (info.HasIdValue == false)
                                        {
                                            if (!string.IsNullOrEmpty(arguments[i]) && p.Name.ToLower() != arguments[i].ToLower())
                                            {
                                                deletedParamsMap.Add(p.Name, arguments[i]);
                                            }
                                        }

                                        // Plain parameter names are also type map keys, so a name
                                        // equal to a BaseRequest parameter's name would throw
                                        // here.
                                        types.Add(p.Name, p.ParameterType.FullName + "," + p.ParameterType.Assembly);

                                        i++;
                                    }
                                }

                                // The type map becomes ParamTypes, the property map RequestJson
                                // and the rename map MappingJson.
                                var argsJson = JsonSerializer.Serialize(types);
                                var propsJson = JsonSerializer.Serialize(props);
                                var deletedParams = JsonSerializer.Serialize(deletedParamsMap);


                                var methodProvider = new MethodProvider
                                {
                                    MethodName = method.Name,
                                    UniqueId = uniqueId,
                                    RequestTypeId = reqType,
                                    ParamTypes = argsJson,
                                    SystemName = systemRef.AssemblyQualifiedName,
                                    RequestJson = propsJson,
                                    IsAsync = isAsync
                                };

                                // The DataApi is written only after the provider save returns an
                                // id to link it to.
                                var methodProviderResponse = await SaveMethodProviderAsync(request, methodProvider);
                                if (methodProviderResponse.Status == ResponseStatus.Success)
                                {
                                    // A successful save that returns id 0 leaves this method with
                                    // no DataApi, no commit, no rollback and no error entry.
                                    if (methodProviderResponse.Result.MethodProviderId != 0)
                                    {
                                        // Reuses the DataApiId already stored under this unique
                                        // id, or 0 when the lookup finds nothing.
                                        var dataApiResponse = await GetDataApiAsync(selectRequest, uniqueId);
                                        // Null parameter names are stored as "", while
                                        // ExecutionTypeId, IsDefault and ApiTypeId are fixed for
                                        // every refreshed method.
                                        var dataApi = new DataApi
                                        {
                                            DataApiId = dataApiResponse.Result == null ? 0 : dataApiResponse.Result.DataApiId,
                                            MethodProviderId = methodProviderResponse.Result.MethodProviderId,
                                            UniqueId = uniqueId,
                                            RequestTypeId = reqType,
                                            PackageName = info.PackageName,
                                            ApiName = info.ApiName,
                                            AppName = info.AppName,
                                            Description = info.Description,
                                            ModuleName = info.ModuleName,
                                            MethodName = info.MethodName,
                                            ParamName1 = info.ParamName1 == null ? "" : info.ParamName1,
                                            ParamName2 = info.ParamName2 == null ? "" : info.ParamName2,
                                            ParamName3 = info.ParamName3 == null ? "" : info.ParamName3,
                                            ParamName4 = info.ParamName4 == null ? "" : info.ParamName4,
                                            ParamName5 = info.ParamName5 == null ? "" : info.ParamName5,
                                            ParamName6 = info.ParamName6 == null ? "" : info.ParamName6,
                                            ParamName7 = info.ParamName7 == null ? "" : info.ParamName7,
                                            ParamName8 = info.ParamName8 == null ? "" : info.ParamName8,
                                            ExecutionTypeId = 1,
                                            IsDefault = true,
                                            HasIdValue = info.HasIdValue,
                                            MappingJson = deletedParams,
                                            ApiTypeId = 1,
                                            EnableLog = info.EnableLog
                                        };
                                        var dataApiResponse2 = await SaveDataApiAsync(request, dataApi);
                                        if (dataApiResponse2.Status == ResponseStatus.Success)
                                        {
                                            // Commits only when this transaction reports it
                                            // started locally; otherwise nothing is committed
                                            // here.
                                            if (transaction.StartedLocal)
                                            {
                                              await request.CommitTransactionAsync();
                                            }
                                        }
                                        else
                                        {
                                            if (transaction.StartedLocal)
                                            {
                                                await request.RollbackTransactionAsync();
                                            }
                                           

                                            // Error entries name the type by its short name,
                                            // unlike the full name used in the unique id.
                                            errorMessages.Add($"{systemRef.Name} - {method.Name}");
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed provider save rolls back before the DataApi step is
                                    // reached.
                                    if (transaction.StartedLocal)
                                    {
                                        await request.RollbackTransactionAsync();
                                    } 

                                    errorMessages.Add($"{systemRef.Name} - {method.Name}");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception, from reflection, dynamic member access or the
                                // saves, is recorded, and the loop moves on to the next method.
                                errorMessages.Add($"{systemRef.Name} - {method.Name}");
                                if (transaction.StartedLocal)
                                {
                                    await request.RollbackTransactionAsync();
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // A type that cannot be resolved yields a single error and no methods are
                // processed.
                errorMessages.Add($"{Manager} - Not Found");
            }

            // Both outcomes carry the message "Refreshed"; only the error response also carries
            // the list of failed type-method pairs.
            return errorMessages.Count == 0
                ? ActionResponse.CreateSuccessResponse("Refreshed")
                : ActionResponse.CreateErrorResponse("Refreshed", errorMessages);
        }
        #endregion
    }
}
