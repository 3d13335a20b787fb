/*
 * Builds the argument list for a data API call from a request description, one entry for each
 * entry of DataTypes, in order. Each type name is resolved to a Type and chooses where its value
 * comes from: a BaseRequest subclass is built from Set_Options.Data, file types come from uploaded
 * form files saved by GetFilePathAsync, other generic types from ListData, ExpandoObject takes the
 * raw data, and any other type converts a string found by id or by name. The result carries
 * ParamTypes and RequestParameters filled in matching order.
 */
using System.ComponentModel;
using System.Dynamic;
using System.Runtime;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using File = Ellano.Core.Helpers.Files.Infos.File;

namespace Ellano.Platform.DataSources.Managers
{
    internal partial class DataApiManager : BaseManager, IDataApiManager
    {
        protected string Key => "7B6C90E9-E7A1-4E4C-AED7-B34025F4E547";

        async public Task<SelectResponse<Infos.DataApiOptions>> BuildRequest(SelectRequest request, Requests.DataApiOptions obj)
        {
            var dataApiOption = new Infos.DataApiOptions()
            {
                ParamTypes = obj.ParamTypes,
                RequestParameters =  obj.RequestParameters,
                Set_Options = obj.Set_Options,
                Get_Options = obj.Get_Options,
            };
            var aliasNames = obj.AliasNames;
            // Taken before the loop, so the ExpandoObject branch gets the data with its original
            // key names even after a BaseRequest parameter has renamed Set_Options.Data.
            var setOptionData = obj.Set_Options?.Data;
            var Options = obj.Get_Options != null ? obj.Get_Options.Parameters : obj.Set_Options.Parameters;
            var idvalue = obj.Get_Options != null ? obj.Get_Options.IdValue : obj.Set_Options.IdValue;
            var types = obj.DataTypes as Dictionary<string, string>;
            var idGiven = false;

            // ParamTypes and RequestParameters each gain one entry per iteration, so their indices
            // stay aligned with the order of the DataTypes dictionary.
            for (var i = 0; i < types.Count; i++)
            {
                var type = types.ElementAt(i);
                // The type name is matched case-insensitively, and a name that cannot be resolved
                // throws rather than returning null.
                var ptype = Type.GetType(type.Value.ToString(), true, true);
                if (ptype == null) continue;
                dataApiOption.ParamTypes.Add(ptype);
                // Only direct subclasses of BaseRequest match here, since BaseType is compared
                // rather than the whole inheritance chain.
                if (ptype.BaseType == typeof(BaseRequest))
                {
                    if (aliasNames != null)
                    {
                        var ReqSetOptionData = new ExpandoObject();
                        foreach (var option in obj.Set_Options.Data)
                        {
                            // AliasNames is searched by value: a data key equal to an alias value
                            // is renamed to that alias's key, for example data key "custId" with
                            // alias {"customerId": "custId"} becomes "customerId". Keys without an
                            // alias keep their own name.
                            var keyName = aliasNames == null ? null : aliasNames.Count == 0 ? null :
                                aliasNames.FirstOrDefault(x => x.Value?.ToString() == option.Key.ToString()).Key;
                            if (keyName == null) keyName = option.Key.ToString();
                            ((IDictionary<string, object>)ReqSetOptionData)[keyName] = option.Value;
                            keyName = null;
                        }
                        dataApiOption.Set_Options.Data = ReqSetOptionData;
                        ReqSetOptionData = null;
                    }
                    // The dynamic data is serialized to JSON and read back as the parameter type,
                    // which maps its members onto the request's properties.
                    string data = JsonSerializer.Serialize(dataApiOption.Set_Options?.Data, typeof(ExpandoObject));
                    object convertedData = JsonHelper.DeserializeJson(data, ptype);
                    dataApiOption.RequestParameters.Add(convertedData);
                    data = null;
                    convertedData = null;
                }
                else if (ptype == typeof(List<File>))
                {
                    string details = "";
                    // Each list-of-files parameter saves and receives every uploaded file.
                    var fileDatas = await GetFilePathAsync(request, obj.Set_Options.FormCollection);
                    dataApiOption.RequestParameters.Add(fileDatas);
                    details = null;
                    fileDatas = null;
                }
                else if (ptype == typeof(File))
                {
                    string details = "";
                    var fileDatas = await GetFilePathAsync(request, obj.Set_Options.FormCollection);
                    // Only the first saved file is passed, so this needs at least one upload.
                    dataApiOption.RequestParameters.Add(fileDatas[0]);
                    details = null;
                    fileDatas = null;
                }
                else if (ptype.IsGenericType && Nullable.GetUnderlyingType(ptype) == null)
                {
                    string data = JsonSerializer.Serialize(obj.Set_Options.ListData, typeof(List<ExpandoObject>));
                    object convertedData = JsonHelper.DeserializeJson(data, ptype);
                    dataApiOption.RequestParameters.Add(convertedData);
                    data = null;
                    convertedData = null;
                }
                else if (ptype == typeof(ExpandoObject))
                {
                    dataApiOption.RequestParameters.Add(setOptionData);
                }
                else
                {
                    string details = "";
                    dynamic paramsData = new KeyValuePair<string, object>();
                    // The route's id goes to the first plain parameter, the method's id.
                    if (!string.IsNullOrEmpty(idvalue) && !idGiven)
                    {
                        details = idvalue;
                        idGiven = true;
                    }
                    else
                    {
                        // Here AliasNames is read by key, the parameter name, giving the name to
                        // search for. Options is preferred over the set data, and the match
                        // ignores case.
                        object aliasName = aliasNames == null ? null : !aliasNames.ContainsKey(type.Key.ToString()) ? null : aliasNames[type.Key.ToString()];
                        if (aliasName == null) aliasName = type.Key.ToString();
                        if (Options != null)
                            paramsData = Options.Where(option => string.Equals(option.Key, aliasName.ToString(), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                        else if (setOptionData != null)
                            paramsData = setOptionData.Where(option => string.Equals(option.Key, aliasName.ToString(), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                        // With no match, or with neither source present, paramsData is an empty
                        // pair whose Value is null, so details becomes null.
                        details = paramsData.Value?.ToString();
                    }

                    // The converter parses the text into the parameter type, for example "42" into
                    // an int.
                    var typeConverter = TypeDescriptor.GetConverter(ptype);
                    // A parameter the call leaves out is passed as Type.Missing, so an optional one keeps its default.
                    var convertedData = details == null ? Type.Missing : typeConverter.ConvertFromString(details);
                    dataApiOption.RequestParameters.Add(convertedData);
                    details = null;
                    paramsData = null;
                    typeConverter = null;
                    convertedData = null;
                }
            }

            return new SelectResponse<Infos.DataApiOptions>() { Result = dataApiOption };
        }

        /// <summary>
        /// Saves each uploaded file under the request's tenant and returns the file infos in upload
        /// order. The source may be an enumerator of name/value pairs or a form or file collection.
        /// </summary>
        private async Task<List<File>> GetFilePathAsync(SelectRequest request, object Files)
        {
            List<File> Paths = new List<File>();
            string details = "";
            // An enumerator is advanced here and not reset, so whatever it yields is read once.
            if (Files is IEnumerator<KeyValuePair<string, object>> items)
            {
                while (items.MoveNext())
                {
                    IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
                    File Path = await fileHelper.GetFileInfoAsync(await fileHelper.SaveFileFromFormAsync(items.Current.Value, request.Identity.TenantId));
                    Paths.Add(Path);
                }
            }
            else
            {
                var ReqData = Files as IFormCollection;
                // A file collection is used as it is. Otherwise the files of the form collection
                // are read.
                foreach (var data in (Files as IFormFileCollection ?? ReqData.Files) as IEnumerable<IFormFile>)
                {
                    IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
                    File Path = await fileHelper.GetFileInfoAsync(await fileHelper.SaveFileFromFormAsync(data, request.Identity.TenantId));
                    Paths.Add(Path);
                }
            }
            return Paths;
        }

    }
}
