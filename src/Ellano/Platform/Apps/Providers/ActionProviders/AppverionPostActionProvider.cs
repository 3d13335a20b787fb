/*
 * Completes an app version save by updating its "ellanoapps_versions" row. It takes the document
 * id, version id and version number from the doc parameters, and the marketplace from the request
 * object. If the version has stored queries, their strings are saved as a JSON array along with
 * the app and marketplace fields. The first file of the linked document must then be XML: its path
 * is stored, any other type ends in an error, and a document with no files clears the path. The
 * second ExecuteAsync unpacks a FormActionProviderObject and passes its parts to the first.
 */
using Ellano.Platform.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Keys;
using System.Dynamic;
using System.Text.Json;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ellano.Platform.Apps.Providers.ActionProviders
{
	public class AppverionPostActionProvider : BaseFormActionProvider, IFormActionProvider
	{
		public string ControllerClass => "Ellano.Platform.Apps.Providers.ActionProviders.AppverionPostActionProvider";
		public string FormActionName => "App Version Post";
		public string Description => "App version Saving";
		public int ActionType => 2;

		public UniqueKey UniqueId => Resources.Actions.AppVersion;

		/// <summary>
		/// Each read builds a new empty list.
		/// </summary>
		public List<UniqueKey> AppliedApps => new List<UniqueKey>()
		{
		};

		public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, dynamic IdValue, ExpandoObject obj, List<DocParameter> docParametersList, long defaultPKValue)
		{
			var srequest = SelectRequest.FromRequest(request);
			IDictionary<string, object> dictObj = obj as IDictionary<string, object>;
			IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
			var _fileManager = DependencyConfig.Resolve<IFileManager>();
			var _appManager = DependencyConfig.Resolve<IAppManager>();
			// A "ellanoapps_versions" entry is required, because Find yields null otherwise and
			// the parameter reads below would throw.
			var versionInfo = docParametersList.Find(x => x.DocType == "ellanoapps_versions");
			var documentId = Convert.ToInt64(versionInfo.Parameters["documentid"]);
			var versionId = Convert.ToInt64(versionInfo.Parameters["versionid"]);
			var versionNo = Convert.ToString(versionInfo.Parameters["versionno"]);
			// Indexing the dictionary throws when "RequestObj" or, below, "marketplaceid" is
			// absent.
			var reqobj = dictObj["RequestObj"] as IDictionary<string, object>;

			// The value goes through its string form before conversion, so a value of 12 or "12"
			// both give 12L, while non-numeric text throws.
			long marketplaceId = (long)Convert.ChangeType(((dynamic)reqobj["marketplaceid"]).ToString(), typeof(long));
			// The marketplace result is used without a null check, so an unknown id fails when its
			// fields are read.
			var marketplc = (await _appManager.GetmarketAsync(srequest, marketplaceId)).Result;
			string displaytext = marketplc.Displaytext;
			var refid = marketplc.Refid;
			string uniqueId = string.Empty;
			var _marketplcid = marketplc.Marketplaceid;
			uniqueId = marketplc.Uniqueid;

			var versionQuery = await _appManager.GetVersionQueriesAsync(srequest, versionId);

			// Queries keep their stored order, so two queries "A" and "B" are saved as ["A","B"].
			if (versionQuery.Result.Count > 0)
			{
				var listQueries = new List<string>();
				for (int i = 0; i < versionQuery.Result.Count; i++)    
				{
                    listQueries.Add(versionQuery.Result[i].QueryString);

				}
				
				string serializedStrinig = JsonSerializer.Serialize<List<string>>(listQueries);
				var updateVersionQuery = new Ellano.Data.Sql.Update("ellanoapps_versions")
					.Value("querystring",serializedStrinig)
					.Value("appuniqueid", uniqueId)
					.Value("isupgrade", true)
					.Value("marketplaceid", _marketplcid)
					.Value("marketplace", displaytext)
					.Where(Exp.Eq("versionid", versionId));
				// This update is committed before the file check, so it stays in place even when
				// the XML error is returned below.
				await BaseManager._repository.ExecuteAsync(request, updateVersionQuery);
            }

            var _fileInfo = await _fileManager.GetDocumentAsync(srequest, documentId);
            
            if (_fileInfo.Result !=null && _fileInfo.Result.DocumentFiles.Count > 0)
			{
				// Only the first document file is examined; the "~" prefix is mapped to "/wwwroot"
				// solely for the lookup, and the original "~" path is what gets stored.
				var _versionPath = _fileInfo.Result.DocumentFiles[0].DocumentFilePath;
				string _path = _fileInfo.Result.DocumentFiles[0].DocumentFilePath.Replace("~", "/wwwroot");
				var _FileInfo = await _fileHelper.GetFileInfoAsync(_path);
				var fileExtension = _FileInfo.FileType;
				// This is an exact, case-sensitive comparison, so a FileType of ".XML" takes the
				// error branch.
				if (fileExtension == ".xml")
				{
					var updateVersionPath = new Ellano.Data.Sql.Update("ellanoapps_versions")
						.Value("appuniqueid", uniqueId)
						.Value("versionfilepath", _versionPath)
						.Value("isupgrade", true)
						.Value("marketplaceid", _marketplcid)
						.Value("marketplace", displaytext)
						.Where(Exp.Eq("versionid", versionId));
					var status = await BaseManager._repository.ExecuteAsync(request, updateVersionPath);



                }
                else
                {
					// The error is returned with code "404" and skips the success response below.
					return ActionResponse<FormActionResponse>.CreateErrorResponse("404", "Please Choose XML File");
                }
            }

            // Reached only when the document exists but holds no files; documentId 0 leaves the
            // path untouched. Unlike the other updates, appuniqueid is not written here.
            if (_fileInfo.Result != null && _fileInfo.Result.DocumentFiles.Count == 0 && documentId != 0)
            {
                var updateVersionPath = new Ellano.Data.Sql.Update("ellanoapps_versions")
                        .Value("versionfilepath", "")
                        .Value("isupgrade", true)
						.Value("marketplaceid", _marketplcid)
						.Value("marketplace", displaytext)
						.Where(Exp.Eq("versionid", versionId));
                await BaseManager._repository.ExecuteAsync(request, updateVersionPath);
            }
            // The success response carries back the incoming request object and the caller's
            // default primary key, not any value read from the database.
            var Returnresponse = new FormActionResponse();
			Returnresponse.Obj = dictObj as ExpandoObject;
			Returnresponse.PkValue = defaultPKValue;
			return ActionResponse<FormActionResponse>.CreateSuccessResponse("App Version Saved Successfully.", Returnresponse);

		}
		public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
		{
			return await ExecuteAsync(request, providerObject.IdValue, providerObject.RequestObject, providerObject.DocParametersList, providerObject.DefaultPKValue);
		}
	}
}
