/*
 * Saves a tag group from a form request and then links it to the source document row. ExecuteAsync
 * reads the request object and document parameters from the provider's expando. It inserts or
 * updates a row in EllanoCmn_TagGroups through the base repository, then writes the resulting
 * TagGroupId into the document's own table by that row's primary key. The save must run first,
 * because a new group's id is only known from its result.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Providers.ActionProviders
{
    public class TagGroupActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => GetType().AssemblyQualifiedName;
        public string FormActionName => "TagGroup";
        public string Description => "TagGroup ActionProvider";
        public UniqueKey UniqueId => Platform.Common.Resources.Actions.TagGroup;
        public int ActionType => 2;

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request,
            FormActionProviderObject providerObject)
        {
            ExpandoObject exp = providerObject.RequestObject;
            long expPK = providerObject.DefaultPKValue;

            IDictionary<string, dynamic> expObj = exp;
            ExpandoObject Result = expObj["RequestObj"];
            IDictionary<string, object> r = Result;
            List<DocParameter> DocParameters = expObj["DocParameters"];

            // If no parameter has this DocType, Find returns null and the Parameters lookups below
            // throw.
            var docparameter = DocParameters.Find(x => x.DocType == "galmeliocmn_lobs");
            bool IsNewEntity = true;

            // The taggroupid parameter decides create or update: 0 marks a new entity, while 15
            // updates row 15.
            long tagid = Convert.ToInt64(((IDictionary<string, object>)docparameter.Parameters)["taggroupid"]);
            var TagGroupName = Convert.ChangeType(r["lobname"].ToString(), typeof(object)).ToString();
            var ShortCode = Convert.ChangeType(r["shortcode"].ToString(), typeof(object)).ToString();
            // The status is kept as text here and parsed to an int when added to obj, so
            // non-numeric text throws there.
            var StatusId = Convert.ChangeType(((IDictionary<string, object>)docparameter.Parameters)["statusid"].ToString(), typeof(object)).ToString();

            if (tagid > 0)
            {
                IsNewEntity = false;
            }

            var entityOptions = new EntityOptions
            {
                IsIdentity = true,
                IsNewEntity = IsNewEntity,
                TableName = "EllanoCmn_TagGroups",
                PkColumn = "TagGroupId",
                IsExcludeFromAudit = false,
                Id = tagid
            };

            // Keys starting with "__" pass the id and the new-entity flag to SaveAsync alongside
            // the column values.
            dynamic obj = new Dictionary<string, object>();

            obj.Add("groupname", TagGroupName);
            obj.Add("shortcode", ShortCode);
            obj.Add("__Id", tagid);
            obj.Add("__IsNewEntity", IsNewEntity);
            obj.Add("statusid", Convert.ToInt32(StatusId));
            var saveResult = await BaseManager._repository.SaveAsync(request, entityOptions, obj);

            // For a new group the generated identity comes back in saveResult.Result["_Id"], and
            // the update below needs it.
            if (tagid == 0)
            {
                tagid = saveResult.Result["_Id"];
            }

            string primaryKeyColumn = "";
            dynamic pk = 0;
            dynamic obj1 = new Dictionary<string, object>();
            var update = new Update(docparameter.DocType);
            primaryKeyColumn = docparameter.PrimaryKeyColumn;
            // The document key is converted to the type named by Pk_DatatypeUniqueKey so the Where
            // comparison matches the column's type.
            pk = Convert.ChangeType(((IDictionary<string, object>)docparameter.Parameters)[primaryKeyColumn].ToString(),
                System.Type.GetType(docparameter.Pk_DatatypeUniqueKey));

            obj1.Add("TagGroupId", tagid);
            // Only the document row whose key equals pk gets the TagGroupId.
            update.Values(obj1).Where(Exp.Eq(primaryKeyColumn, pk));
            await BaseManager._repository.ExecuteAsync(request, update);

            var resultResponse = new FormActionResponse();
            resultResponse.Obj = expObj as ExpandoObject;
            resultResponse.PkValue = expPK;

            // The response returns the incoming expando with the original DefaultPKValue, not the
            // tag group id.
            var response = new FormActionResponse();
            response.Obj = expObj as ExpandoObject;
            response.PkValue = providerObject.DefaultPKValue;

            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Success.", response);
        }

        /// <summary>
        /// An empty list is returned on each read.
        /// </summary>
        public List<UniqueKey> AppliedApps => new List<UniqueKey>();
    }
}
