/*
 * Runs an ActionRequest against provider methods found by reflection, and wraps each call in a
 * transaction record. TransactAsync first checks that the requested scope names a
 * ScopeAttribute-marked method on a matching controller. It then takes providers whose method
 * names start with the manager and scope, opens a transaction, and builds a concrete request
 * object for the provider's method. It invokes that method on an instance created from the API
 * assembly, then logs the start, the paged result and the elapsed time through TransactionManager.
 * Helpers save uploaded files, query a method provider from the filter, and read a DataApi through
 * a cache.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ellano.Platform.Clients;
using Ellano.Configurations;

using Ellano.Platform.DataSources.Clients;
using Ellano.Platform.DataSources.Services;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Infos;
using System.Reflection;
using Ellano.Core.Tools;
using Ellano.Core.Attributes;
using Ellano.Core.Responses;
using Ellano.Platform.Data;
using Ellano.Platform.Managers.Data;
using Ellano.Configure;
using Ellano.Enum;
using System;
using Ellano.Core.Helpers;
using Ellano.Platform.Managers;
using Ellano.Platform.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Core.Infos.Tenants;
using Ellano.Enumerations.Platform;
using Ellano.Platform.DataSources.Data;
using Ellano.Configure.DataMaps.Statics;
using Ellano.Platform.Data.Tools;
using Ellano.Platform.DataSources.Helpers;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        /// <summary>
        /// Saves each file in the dynamic collection under the request's tenant and returns the
        /// stored file infos in input order; IFileHelper is resolved again for every file.
        /// </summary>
        private async Task<List<File>> UploadFiles(dynamic Files, SelectRequest request)
        {
            List<File> filesCollection = new();
            string path = string.Empty;

            foreach (var file in Files)
            {
                // Zero-length files are skipped, so three inputs with one empty file yield two
                // entries.
                if (file.Length > 0)
                {
                    var FileHelper = Dependency.DependencyConfig.Resolve<IFileHelper>();
                    path = await FileHelper.SaveFileFromFormAsync(file, request.Identity.TenantId);

                    File dataFile = await FileHelper.GetFileInfoAsync(path);

                    filesCollection.Add(dataFile);
                }
            }

            return filesCollection;
        }

        public async Task<ActionResponse> TransactAsync(ActionRequest request, string Manager)
        {
            // Matches a loaded type named either exactly Manager or Manager followed by "Manager";
            // FirstOrDefault gives null when nothing matches.
            var managerType = Infrastructure
                .Types
                .FirstOrDefault(t => t.Name == Manager || t.Name == $"{Manager}Manager");

            // Builds one scope string per ScopeAttribute-marked method on classes found by the
            // controller search, as the class name with every "Controller" removed, a dot, then
            // the method name; OrderController.Submit becomes "Order.Submit".
            var scopes = Infrastructure
                .SearchClasses($"{Manager}Controller$", Clauses.EndsWith)
                .SelectMany(c => c.GetTypeInfo().GetMethods())
                .Select(m => new
                {
                    ClassName = m.DeclaringType.Name,
                    MethodName = m.Name,
                    Attributes = m.GetCustomAttribute(typeof(ScopeAttribute))
                })
                .Where(a => a.Attributes != null)
                .Select(a => $"{a.ClassName.Replace("Controller", String.Empty)}.{a.MethodName}").ToList();

            // List.Contains needs request.Scope to equal one of these strings exactly and
            // case-sensitively; otherwise control falls through to the final message response.
            if (scopes.Contains(request.Scope))
            {
                var prefixSearch = $"{Manager}.{request.Scope}";

                // Providers are sorted by their attribute Order before filtering by the
                // "Manager.Scope" prefix, so the loop below visits them in ascending Order.
                var exists = Infrastructure
                    .Providers
                    .OrderBy(m => m.Attributes.Order)
                    .Where(m => m.Method.StartsWith(prefixSearch));

                // An empty match leads to the message response in the else branch, built from
                // request.Scope.
                if (exists != null && exists.Any())
                {
                    try
                    {
                        // Create requests record the app id as the transaction owner; every other
                        // method uses the caller's tenant id.
                        var ownerId = request.Method == ProviderMethod.Create ? AppOptions.AppId : request.Identity.TenantId.ToString();

                        // The transaction name joins Infrastructure.SafeName, the prefix and the
                        // method, giving the form "SafeName.Manager.Scope.Method".
                        var transaction = await TransactionManager.BeginTransaction(
                            AppOptions.AppId,
                            AppOptions.ApiId, 
                            ownerId, 
                            AppOptions.AppCode, 
                            $"{Infrastructure.SafeName}.{prefixSearch}.{request.Method}");

                        // The loop returns from inside the first provider whose method has a
                        // qualifying Request parameter; providers without one are passed over
                        // uninvoked, and if none qualify the method ends with the final message.
                        foreach (var provider in exists)
                        {
                            var serviceapi = GetApiAndMethod(provider);

                            if (serviceapi == null)
                                throw new UniException(ExceptionType.NotFound,
                                    Resources.Messages.Api_NotFound,
                                    Resources.Messages.Api_NotFound);

                            // Looks up provider.Method, the full prefixed name, on the service API
                            // type; the first method with that name is taken.
                            var method = serviceapi.GetMethods().FirstOrDefault(m => m.Name == provider.Method);

                            if (method == null)
                                throw new UniException(ExceptionType.NotFound,
                                    Resources.Messages.Method_NotFound,
                                    Resources.Messages.Method_NotFound);

                            // Gathers concrete classes from all loaded assemblies whose base type
                            // name equals the service API's base type name and that do not
                            // implement IAction. The first one supplies the assembly and namespace
                            // used below, and an empty result throws into the outer catch.
                            var ApiInfo = AppEnvironment.CurrentDomain.GetAssemblies().SelectMany(a =>
                                a.GetTypes()
                                .Where(c => c.IsClass == true
                                            && c.BaseType?.Name == serviceapi.BaseType?.Name
                                            && c.IsAbstract == false
                                            && !c.GetInterfaces().Contains(typeof(IAction))
                                ));

                            // The type name "ApiInfo" is passed to CreateInstance without a
                            // namespace.
                            var apiInfo = (IApiInfo)ApiInfo.ToArray()[0].Assembly.CreateInstance("ApiInfo");

                            if (method.GetParameters().Any() == true)
                            {
                                // Only the parameter type's direct base type is checked for the
                                // name "Request", and ActionRequest itself is excluded.
                                if (method.GetParameters()
                                    .Any(p => p.ParameterType.BaseType.Name == "Request" && p.ParameterType.Name != "ActionRequest"))
                                {
                                    var reqParam = method.GetParameters().First(p => p.ParameterType.BaseType.Name == "Request" && p.ParameterType.Name != "ActionRequest");

                                    Type concreteRequest = reqParam.ParameterType;

                                    ItemIdentity itemIdentity = new ItemIdentity();
                                    // Each flag is read from a fresh instance made by the type's
                                    // first constructor with no arguments. The defaults of the
                                    // request type therefore define the method's IsAction, IsView,
                                    // IsCollection and Engine.
                                    itemIdentity.Method = new DataMethod
                                    {
                                        Id = provider.MethodId,
                                        IsAction = (bool)concreteRequest.GetProperty("IsAction", BindingFlags.Public | BindingFlags.Instance)
                                        .GetValue(concreteRequest.GetConstructors()[0].Invoke(new object[] { })),
                                        IsView = (bool)concreteRequest.GetProperty("IsView", BindingFlags.Public | BindingFlags.Instance)
                                        .GetValue(concreteRequest.GetConstructors()[0].Invoke(new object[] { })),
                                        IsCollection = (bool)concreteRequest.GetProperty("IsCollection", BindingFlags.Public | BindingFlags.Instance)
                                        .GetValue(concreteRequest.GetConstructors()[0].Invoke(new object[] {})),
                                        Engine = (DataEngine)concreteRequest.GetProperty("Engine", BindingFlags.Public | BindingFlags.Instance)
                                        .GetValue(concreteRequest.GetConstructors()[0].Invoke(new object[] { }))
                                    };

                                    // The API identity takes its id from the provider, and its
                                    // Code and Version from the ApiInfo instance.
                                    itemIdentity.Api = new Infos.DataApi
                                    {
                                        Id = provider.ApiId,
                                        Code = apiInfo.Code,
                                        Version = apiInfo.Version
                                    };

                                    Request reqObject = (Request)concreteRequest.GetTypeInfo().GetConstructors()[0].Invoke(new object[] { });
                                    reqObject.Identity = request.Identity;
                                    // The identity is stamped with the app id, the request's code,
                                    // manager, scope and tag, and the provider method name, so the
                                    // invoked method sees its own call context.
                                    reqObject.Identity.App.Id = AppOptions.AppId;
                                    reqObject.Identity.ClientIp = request.Identity.ClientIp;

                                    reqObject.Identity.Code = request.Code;
                                    reqObject.Identity.Manager = request.Manager;
                                    reqObject.Identity.Provider = provider.Method;
                                    reqObject.Identity.Scope = request.Scope;
                                    reqObject.Identity.Tag = request.Tag;

                                    reqObject.Identity.Method = itemIdentity.Method;
                                    reqObject.Identity.Api = itemIdentity.Api;

                                    // When the provider method also takes an ActionRequest, an
                                    // instance of that parameter's type replaces the concrete
                                    // request, carrying the same identity plus the incoming items.
                                    if (method.GetParameters().Any(p => p.ParameterType.Name == "ActionRequest"))
                                    {
                                        var actionParam = method.GetParameters().First(p => p.ParameterType.Name == "ActionRequest");

                                        ActionRequest actionObject = (ActionRequest)actionParam.ParameterType.GetTypeInfo().GetConstructors()[0].Invoke(new object[] { });

                                        actionObject.Identity = reqObject.Identity;
                                        actionObject.Items = request.Items;

                                        reqObject = null;
                                        reqObject = actionObject;
                                    }

                                    try
                                    {
                                        Guid transactionId;
                                        TransactionItem item = null;
                                        DateTime begin, end;

                                        // Without a transaction, a message response is returned
                                        // before the provider is invoked.
                                        if (transaction != null)
                                        {
                                            // The item is registered under the API id and the
                                            // provider's method id and name; its id and the
                                            // transaction id key the later logs and LogAndPaging.
                                            item = await TransactionManager.AddTransactionItem(transaction,
                                                AppOptions.ApiId,
                                                provider.MethodId,
                                                provider.Method,
                                                reqObject.EnableDateInFilter
                                                    .GetHashCode()
                                            );

                                            transactionId = transaction.Id;

                                            await TransactionManager.Log(transactionId, item.Id, $"{provider.Method} start");

                                            // The begin time is taken after the start log, so the
                                            // elapsed time covers only the invocation, paging and
                                            // end-of-call work.
                                            begin = DateTime.Now;
                                        }
                                        else return new ActionResponse("تراکنش ساخته نشده است");

                                        object[] objs;

                                        // This branch runs only when the method has a qualifying
                                        // parameter, so objs always holds the request as its
                                        // single argument.
                                        if (method.GetParameters().Length == 0)
                                            objs = new object[] { };
                                        else
                                            objs = new object[] { reqObject };

                                        object obj;

                                        // The service instance is created case-insensitively, by
                                        // the first matching class's namespace joined with the
                                        // service API type's name.
                                        dynamic @object = apiInfo.Assembly.CreateInstance(ApiInfo.ToArray()[0].Namespace + "." + serviceapi.Name, true);

                                        object[] methodinObjects = new object[] { };

                                        if (objs.Length > 0)
                                            methodinObjects = objs;

                                        // The cast requires the provider method to return a Task;
                                        // the result is then read through the reflected Result
                                        // property once the task has completed.
                                        var task = (Task)method.Invoke(@object, methodinObjects);

                                        // ConfigureAwait(false) lets the rest resume on any
                                        // thread; reading Result afterwards does not block because
                                        // the task is already finished.
                                        await task.ConfigureAwait(false);
                                        // get the Result property
                                        var resultProperty = task.GetType().GetProperty("Result");
                                        // get the result (synchronous)
                                        obj = resultProperty.GetValue(task);

                                        // Only non-null results go through LogAndPaging, whose
                                        // return value becomes the response payload.
                                        if (obj != null)
                                        {
                                            obj = TransactionManager.LogAndPaging(item,
                                                obj,
                                                transactionId,
                                                item.Id);
                                        }

                                        end = DateTime.Now;

                                        // Elapsed time is end minus begin in milliseconds; a begin
                                        // of 0.000 s and an end of 0.250 s logs 250.
                                        await TransactionManager.Log(transactionId, item.Id, $"{provider.Method} End", ElapsedTime: ((TimeSpan)(end - begin)).TotalMilliseconds);

                                        // A null result still gets the end log but yields the
                                        // failure message instead of a payload.
                                        return obj != null ? new ActionResponse(obj) : new ActionResponse("connector operation failed");
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions from invocation, logging or paging become an
                                        // ActionResponse carrying the exception.
                                        return new ActionResponse(ex);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Covers transaction start, reflection lookups and the NotFound
                        // UniExceptions, turning each into an exception response.
                        return new ActionResponse(ex);
                    }
                }
                else return new ActionResponse($"برای سرویس {request.Scope} پرووایدری یافت نشد");
            }

            // Reached when the scope is not declared, or when no provider in the loop had a
            // qualifying parameter.
            return new ActionResponse($"برای کلاس {Manager} سرویسی به نام {request.Scope} یافت نشد");
        }

        /// <summary>
        /// Queries ProviderManager only when the filter has no key starting with "filter.";
        /// otherwise the default MethodProvider_NotFound response is returned.
        /// </summary>
        private async Task<ActionResponse<Infos.MethodProvider>> GetMethodProvider(ActionRequest request, string Api, string Method)
        {
            ActionResponse<Infos.MethodProvider> response = new(Resources.Messages.MethodProvider_NotFound);
            try
            {
                var _filter = request.Filter;

                var filterkeysCol = _filter.Keys.Where(q => q.StartsWith("filter."));

                // A null Filter throws on Keys, and the catch below turns that into an exception
                // response.
                if (filterkeysCol.Count() == 0)
                {
                    Requests.MethodProvider provider = new Requests.MethodProvider
                    {
                        Api = new Requests.DataApi
                        {
                            Code = Api,
                        },
                        Method = new DataMethod
                        {
                            Name = Method
                        }
                    };

                    // The provider is seeded with the API code and method name, then handed with
                    // the raw filter to DynamicHelpers; the object it returns is what gets
                    // selected.
                    var filter = DynamicHelpers.GetModelPropertyInfo(provider);

                    provider = (Requests.MethodProvider)DynamicHelpers.AssignObjectToByFilter(
                        new { Filter = _filter },
                        provider,
                        filter);

                    return await ProviderManager.SelectAsync(provider);
                }
            }
            catch (Exception ex)
            {
                response = new ActionResponse<Infos.MethodProvider>(ex);
            }

            // Holds either the default not-found response or the caught exception.
            return response;
        }

        /// <summary>
        /// Reads a DataApi by id through a cache keyed "DataApi_{Id}"; a cache hit is returned
        /// without querying ApiManager.
        /// </summary>
        private async Task<ActionResponse<Infos.DataApi>> GetApiByIdAsync(string Id)
        {
            var cachedData = await CacheHelper.GetAsync<ActionResponse<Infos.DataApi>>($"DataApi_{Id}");

            if (cachedData != null)
                return cachedData;

            var result = await ApiManager.SelectAsync(new Requests.DataApi { Id = Id });

            // Only results with a non-null Result and Version are cached, with Version.Value
            // passed to AddAsync. Missing or unversioned APIs are queried again on every call.
            if (result.Result != null && result.Result.Version != null)
                await CacheHelper.AddAsync($"DataApi_{Id}", result, result.Result.Version.Value);

            return result;
        }
    }
}
