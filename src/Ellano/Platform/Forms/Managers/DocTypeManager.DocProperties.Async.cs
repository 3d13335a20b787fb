/*
 * Extends a doctype's physical table and removes single properties from it.
 * AddingDocPropertiesAsync builds extra column definitions from an installed app's flags. It then
 * loads the app's default doctype and its relations and passes everything to CreateTableAsync in
 * one DataTable description. DeletePropertyAsync looks up a property and checks that the doctype
 * and property names are bare identifiers. It then drops the column and deletes the property
 * record inside one request transaction.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;

namespace Ellano.Platform.Forms.Managers
{
	internal partial class DocTypeManager
	{
		/// <summary>
		/// Nothing is added when neither IsSystemLock nor EnableStage is set, or when
		/// DefaultDoctypeId is 0. Every column is queued only under one of those conditions, and
		/// the table step runs only for a non-empty column list. With both flags set and a doctype
		/// id of 12, five columns are queued for doctype 12.
		/// </summary>
		public async Task AddingDocPropertiesAsync(ActionRequest arequest, Ellano.Platform.Apps.Requests.InstalledApp installedApp)
		{
			SelectRequest srequest = SelectRequest.FromRequest(arequest);
			List<Requests.DocTypeRelation> doctyperelations = new();
			List<DataTableColumn> columns = new();
			// The IsSystemLock column keeps IsExcludeFormProperty false, unlike the four stage
			// columns below, which all set it true.
			if (installedApp.IsSystemLock && installedApp.DefaultDoctypeId != 0)
			{
				columns.Add(new DataTableColumn
				{
					constraints = null,
					ControlId = 0,
					DataType = Ellano.Data.Enums.DataType.BooleanYesNo,
					DataTypeId = 9,
					DocPropertyId = 0,
					IndexNumber = 0,
					IsContact = false,
					IsExcludeFormProperty = false,
					IsUnique = false,
					Length = 0,
					Name = "IsSystemLock",
					NotNull = false,
					PropertyWidth = "6",
					Scale = 0
				});
			}
			// Stage tracking adds four columns together: stage id, reason id, update time, and a
			// reason text of length 200.
			if (installedApp.EnableStage && installedApp.DefaultDoctypeId != 0)
			{
				columns.Add(new DataTableColumn
				{
					constraints = null,
					ControlId = 0,
					DataType = Ellano.Data.Enums.DataType.Number,
					DocPropertyId = 0,
					IndexNumber = 0,
					IsContact = false,
					IsExcludeFormProperty = true,
					IsUnique = false,
					Length = 0,
					Name = "stageid",
					NotNull = false,
					PropertyWidth = "6",
					Scale = 0
				});
				columns.Add(new DataTableColumn
				{
					constraints = null,
					ControlId = 0,
					DataType = Ellano.Data.Enums.DataType.Number,
					DocPropertyId = 0,
					IndexNumber = 7,
					IsContact = false,
					IsExcludeFormProperty = true,
					IsUnique = false,
					Length = 0,
					Name = "stagereasonid",
					NotNull = false,
					PropertyWidth = "6",
					Scale = 0
				});
				columns.Add(new DataTableColumn
				{
					constraints = null,
					ControlId = 0,
					DataType = Ellano.Data.Enums.DataType.DateTime,
					DocPropertyId = 0,
					IndexNumber = 8,
					IsContact = false,
					IsExcludeFormProperty = true,
					IsUnique = false,
					Length = 0,
					Name = "stageupdateddate",
					NotNull = false,
					PropertyWidth = "6",
					Scale = 0
				});
				columns.Add(new DataTableColumn
				{
					constraints = null,
					ControlId = 0,
					DataType = Ellano.Data.Enums.DataType.Text,
					DocPropertyId = 0,
					IndexNumber = 9,
					IsContact = false,
					IsExcludeFormProperty = true,
					IsUnique = false,
					Length = 200,
					Name = "reason",
					NotNull = false,
					PropertyWidth = "6",
					Scale = 0
				});
			}
			if (columns.Count > 0)
			{
				// Both lookups use the app's default doctype id. Relations are read even when the
				// doctype lookup returns no result.
				SelectResponse<Infos.DocType> doctypeinfo = await this.GetDocTypeAsync(srequest, installedApp.DefaultDoctypeId);
				SelectResponse<List<Infos.DocTypeRelation>> doctyperelationinfo = await this.GetDocTypeRelationsbyDoctypeIdAsync(srequest, installedApp.DefaultDoctypeId);
				// Each relation info is copied field by field into the request-side
				// DocTypeRelation type that DataTable.DoctypeRelation holds.
				doctyperelationinfo.Result.ForEach(x => doctyperelations.Add(new()
				{
					DocPropertyId = x.DocPropertyId,
					DocTypeId = x.DocTypeId,
					ParentDocPropertyId = x.ParentDocPropertyId,
					ParentDocTypeId = x.ParentDocTypeId,
					DocTypeRelationId = x.DocTypeRelationId,
					IndexNumber = x.IndexNumber,
					RelationTypeId = x.RelationTypeId,
					DocPropertyName = x.DocPropertyName,
					ParentDocPropertyName = x.ParentDocPropertyName,
					DocTypeName = x.DocTypeName,
					ParentDoctypeName = x.ParentDoctypeName
				}));
				// If no doctype is found, the queued columns are dropped and no error is returned.
				if (doctypeinfo.Result != null)
				{
					Infos.DocType obj = doctypeinfo.Result;
					DataTable activeDoctypeObj = new()
					{
						TableName = obj.DocTypeTableName,
						PrimaryKeyColumn = obj.PrimaryKeyColumn,
						DbType = obj.DbType,
						IsIdentity = obj.IsIdentity,
						IsExcludeFromAudit = obj.IsExcludeFromAudit,
						InstalledAppId = installedApp.InstalledAppId,
						DocTypeId = obj.DocTypeId,
						index = 0,
						PartitionColumn = obj.PartitionColumn,
						EnablePartition = obj.EnablePartition,
						Columns = columns,
						DoctypeRelation = doctyperelations
					};
					// The table description copies the doctype's storage settings; only Columns
					// and DoctypeRelation come from this method.
					await CreateTableAsync(arequest, activeDoctypeObj);
				}
			}
		}

		[DeleteMethod(ApiName = "get docpropertiesbydocpropertyid", AppName = "platform",
				   ParamName1 = "docpropertyid", Description = "Delete all app related docproperties", UniqueName = "ellano_platform_doctypes_getdocpropertiesbydocpropertyid",
				   MethodName = "deleteproperties", ModuleName = "doctypes", PackageName = "ellano")]
		public async Task<ActionResponse> DeletePropertyAsync(ActionRequest request, long DocPropertyId)
		{
			SelectRequest srequest = SelectRequest.FromRequest(request);
			// A missing property and a name that fails the identifier check return the same error.
			// Both return before any transaction is opened.
			var info = await this.GetDocPropertybyIdAsync(srequest, DocPropertyId);
			if (info.Result == null)
			{
				return ActionResponse.CreateErrorResponse("1", "Cannot delete Property ");
			}
			if (!IsPlainIdentifier(info.Result.DocTypeName) || !IsPlainIdentifier(info.Result.DocPropertyName))
			{
				return ActionResponse.CreateErrorResponse("1", "Cannot delete Property ");
			}
			using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
			{
				// The table name gets a "Ellano_" prefix, e.g. DocTypeName "Invoice" and
				// DocPropertyName "Total" give "ALTER TABLE Ellano_Invoice DROP COLUMN Total".
				string sql = "ALTER TABLE Ellano_" + info.Result.DocTypeName + " DROP COLUMN " + info.Result.DocPropertyName;
				// The column is dropped before the property record is deleted, and both run in one
				// transaction. The commit happens only when this call opened it; otherwise the
				// caller's transaction decides.
				await base.ExecuteAsync(srequest, sql, null);
				await _repository.DeleteAsync<DocPropertyEntity>(request, DocPropertyId);
				if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
			}
			return ActionResponse.CreateSuccessResponse("Property Deleted Successfully");
		}

		/// <summary>
		/// Accepts only names made entirely of word characters or dollar signs, so "Total" passes
		/// while "Net Total" or "Total;x" fail. \z rejects a trailing newline that $ would allow,
		/// and a null or empty name returns false.
		/// </summary>
		private static bool IsPlainIdentifier(string name)
		{
			return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[\w$]+\z");
		}
	}
}
