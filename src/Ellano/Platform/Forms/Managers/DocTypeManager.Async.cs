/*
 * Creates or alters the database table behind a document type, then keeps the stored type,
 * property, relation and app-link records in step with the table, all inside one request
 * transaction. A request whose type is not stored yet gets a new table with its user columns plus
 * a fixed set of system columns. A stored type instead gets renames, added columns, type,
 * nullability and uniqueness changes, and identity sequence changes. Both paths then save the type
 * record and, in order, its properties, type relations and property relations, with each step
 * reading ids saved by the steps before it. A partitioned type also repeats the whole process for
 * an "_active" companion type through a recursive call that shares the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using DataType = Ellano.Data.Enums.DataType;

namespace Ellano.Platform.Forms.Managers;

partial class DocTypeManager : BaseManager_Ext, IDocTypeManager
{
    /// <summary>
    /// Returns an error response instead of throwing. The success payload is the list of
    /// user-column property records saved on this call. The obj argument is changed in place: names
    /// lose their whitespace, ids and the index get filled in, and relation names get defaults, so
    /// callers see those edits afterwards.
    /// </summary>
    public async Task<ActionResponse> CreateTableAsync(ActionRequest request, DataTable obj)
    {
        // Any exception from the steps below, including null dereferences on failed lookups, ends
        // up in the catch at the bottom as an error response that carries the exception message.
        try
        {
            // StartedLocal on this handle tells whether this call opened the transaction or joined
            // one that is already open. Only the call that opened it commits or rolls back further
            // down, which is what lets the partition recursion share one transaction.
            using var starttransaction = await request.BeginTransactionAsync();

            // Every metadata read below goes through this select request. Writes go through the
            // action request itself.
            var sr = SelectRequest.FromRequest(request);

            string defaultDate = string.Empty;
            bool istablenametest = false;

            // The date default is DateTime.MinValue, round-tripped through the current culture and
            // then formatted as day/month/year, which gives "01/01/0001". DATE columns use it as
            // their default value in every branch.
            var defaultdatetime = Convert.ToDateTime(DateTime.MinValue.ToString()); defaultDate = defaultdatetime.ToString("dd/MM/yyyy");
            // The dictionary holds foreign-key details as parent type name mapped to parent
            // property name. It is handed to NUMBER columns on create, and later refilled for
            // one-to-many columns added on update.
            Dictionary<string, string> columnDetails = new Dictionary<string, string>();
            Create query = new Create();

            // Lookup by UniqueId runs first. When it finds a stored type, its id replaces
            // obj.DocTypeId, so a request that arrives with id 0 but an existing UniqueId still
            // takes the update path.
            var docTypeRes = await GetDocTypeAsync(sr, obj.UniqueId);
            if (docTypeRes.Result != null)
            {
                obj.DocTypeId = docTypeRes.Result.DocTypeId;
            }
            // An id of zero means the type is new, and the table is built from scratch. Any other
            // value goes to the alter branch further down.
            if (obj.DocTypeId == 0)
            {

                string partition = "";

                // The partition column name is passed to the Create builder only when partitioning
                // is on. Otherwise it is an empty string.
                if (obj.EnablePartition)
                {
                    partition = "partitionid";
                }

                // Whitespace is stripped anywhere in the key and table names, not just at the
                // ends. For example, "order id" becomes "orderid". Later steps and the saved
                // records use these stripped names.
                obj.PrimaryKeyColumn = new string(obj.PrimaryKeyColumn.Where(c => !char.IsWhiteSpace(c)).ToArray());
                obj.TableName = new string(obj.TableName.Where(c => !char.IsWhiteSpace(c)).ToArray());

                query = new Create(obj.TableName, obj.PrimaryKeyColumn, obj.IsIdentity, partition);
       

                // The system columns are added only inside this block. A request with no user
                // columns therefore gets a table built only from what the Create constructor sets
                // up.
                if (obj.Columns.Count > 0)
                {
                    foreach (var item in obj.Columns)
                    {
                        // Column names are stripped of whitespace but keep their case on this
                        // path. Both the relation match and the system-column checks below compare
                        // names exactly, including case.
                        item.Name = new string(item.Name.Where(c => !char.IsWhiteSpace(c)).ToArray());

                        // Each one-to-many relation whose property name equals this column name
                        // replaces the dictionary's contents with that relation's parent type and
                        // property. The dictionary is shared by all columns and is cleared only
                        // when such a match occurs.
                        for (int i = 0; i < obj.DoctypeRelation.Count; i++)
                        {
                            if (RelationType.OneToMany == obj.DoctypeRelation[i].RelationType)
                            {
                                obj.DoctypeRelation[i].DocPropertyName = new string(obj.DoctypeRelation[i].DocPropertyName.Where(c => !char.IsWhiteSpace(c)).ToArray());

                                if (item.Name == obj.DoctypeRelation[i].DocPropertyName)
                                {
                                    columnDetails.Clear();
                                    columnDetails.Add(obj.DoctypeRelation[i].ParentDoctypeName.ToString(), obj.DoctypeRelation[i].ParentDocPropertyName);
                                }
                            }

                        }

                        // Each supported type maps to one builder call. A data type missing from
                        // this switch adds no column to the table.
                        var dataTypes = item.DataType;
                        switch (dataTypes)
                        {
                            case DataType.NUMBER:
                                // Only NUMBER columns receive the relation details, so a
                                // one-to-many link column must be declared as NUMBER to get the
                                // parent reference.
                                query.LargeNumberColumn(item.Name, item.NotNull, 0, columnDetails);
                                break;

                            case DataType.INTEGER:
                                // INTEGER columns always pass false for the not-null flag,
                                // whatever the request says.
                                query.NumberColumn(item.Name, false, 0);
                                break;

                            case DataType.STRING:
                                query.StringColumn(item.Name, item.NotNull, item.Length);
                                break;

                            case DataType.TEXT:
                                query.TextColumn(item.Name, item.NotNull);
                                break;

                            case DataType.DECIMAL:
                                query.DecimalColumn(item.Name, item.NotNull, 0, 0, 0);
                                break;

                            case DataType.DATETIME:
                                // The DATETIME default is DateTime.MinValue.ToString(), so its
                                // text follows the current culture.
                                query.DateTimeColumn(item.Name, item.NotNull, DateTime.MinValue.ToString());
                                break;

                            case DataType.DATE:
                                query.DateColumn(item.Name, item.NotNull, defaultDate);
                                break;

                            case DataType.BYTE:
                                // BYTE columns on create pass a null length. The alter paths below
                                // pass item.Length instead.
                                query.ByteColumn(item.Name, item.NotNull, null);
                                break;

                            case DataType.BOOLEAN:
                                query.BooleanColumn(item.Name, item.NotNull, false);
                                break;
                        }
                    }
                    /////  system column checks

                    var @statuses = obj.Columns.Where(item => item.Name == "createdby").AsEnumerable();
                    // Each system column is added only if no user column has exactly that name, so
                    // a user column named "createdby" takes its place. Because the comparison is
                    // case-sensitive, "CreatedBy" does not count as a match and both columns would
                    // be added.
                    if (statuses.ToList().Count == 0)
                    {
                        // These system columns are added after all user columns. The
                        // property-saving loop further down depends on that order when it matches
                        // positions.
                        query.LargeNumberColumn("createdby", false, 0);
                    }


                    var @deviceid = obj.Columns.Where(item => item.Name == "tenantid").AsEnumerable();
                    if (deviceid.ToList().Count == 0)
                    {
                        query.LargeNumberColumn("tenantid", false, 0);
                    }
                    var @parallelid = obj.Columns.Where(item => item.Name == "versionguid").AsEnumerable();
                    if (parallelid.ToList().Count == 0)
                    {
                        query.StringColumn("versionguid", false, 50);
                    }
                    var @statusID = obj.Columns.Where(item => item.Name == "statusid").AsEnumerable();
                    if (statusID.ToList().Count == 0)
                    {
                        query.NumberColumn("statusid", false, 0);
                    }
                    var @createdDate = obj.Columns.Where(item => item.Name == "createddate").AsEnumerable();
                    if (createdDate.ToList().Count == 0)
                    {
                        query.DateTimeColumn("createddate", false, DateTime.MinValue.ToString());
                    }
                    var @lastUpdatedDate = obj.Columns.Where(item => item.Name == "lastupdateddate").AsEnumerable();
                    if (lastUpdatedDate.ToList().Count == 0)
                    {
                        query.DateTimeColumn("lastupdateddate", false, DateTime.MinValue.ToString());
                    }
                    var @lastUpdatedBy = obj.Columns.Where(item => item.Name == "lastupdatedby").AsEnumerable();
                    if (lastUpdatedBy.ToList().Count == 0)
                    {
                        query.LargeNumberColumn("lastupdatedby", false, 0);
                    }
                    var @latiD = obj.Columns.Where(item => item.Name == "latid").AsEnumerable();
                    if (latiD.ToList().Count == 0)
                    {
                        query.DecimalColumn("latid", false, 0, 0, 0);
                    }
                    var @langId = obj.Columns.Where(item => item.Name == "lngid").AsEnumerable();
                    if (langId.ToList().Count == 0)
                    {
                        query.DecimalColumn("lngid", false, 0, 0, 0);
                    }
                    var @clientiD = obj.Columns.Where(item => item.Name == "ownerid").AsEnumerable();
                    if (clientiD.ToList().Count == 0)
                    {
                        query.LargeNumberColumn("ownerid", false, 0);
                    }
                    var @remoteID = obj.Columns.Where(item => item.Name == "remoteid").AsEnumerable();
                    if (remoteID.ToList().Count == 0)
                    {
                        query.StringColumn("remoteid", false, 50);
                    }
                    var @metaID = obj.Columns.Where(item => item.Name == "sourceid").AsEnumerable();
                    if (metaID.ToList().Count == 0)
                    {
                        query.LargeNumberColumn("sourceid", false, 0);
                    }
                    var @ipAddress = obj.Columns.Where(item => item.Name == "ipaddress").AsEnumerable();
                    if (ipAddress.ToList().Count == 0)
                    {
                        query.StringColumn("ipaddress", false, 50);
                    }
                    var @deviceID = obj.Columns.Where(item => item.Name == "deviceid").AsEnumerable();
                    if (deviceID.ToList().Count == 0)
                    {
                        query.LargeNumberColumn("deviceid", false, 0);
                    }
                    var @installedappid = obj.Columns.Where(item => item.Name == "installedappid").AsEnumerable();
                    if (installedappid.ToList().Count == 0)
                    {
                        query.LargeNumberColumn("installedappid", false, 0);
                    }
                    // partitionid is added only for partitioned types. The name matches the
                    // partition string handed to the Create constructor above.
                    if (obj.EnablePartition)
                    {
                        var @partitionid = obj.Columns.Where(item => item.Name == "partitionid").AsEnumerable();
                        if (partitionid.ToList().Count == 0)
                        {
                            query.LargeNumberColumn("partitionid", false, 0);
                        }
                    }
                }
                // The existence check is scoped by the caller's tenant id. If the table already
                // exists, the CREATE is skipped but metadata is still saved for it, so repeating a
                // create over an existing table does not fail here.
                istablenametest = await _dbContext.IsTableExistsAsync(request.Identity.TenantId.ToString(), obj.TableName);
                if (!istablenametest)
                {
                    var response = await _repository.ExecuteAsync(request, query);
                    // A failed CREATE returns before any metadata is saved. The transaction is not
                    // committed in that case.
                    if (response.Status == ResponseStatus.Error)
                    {

                        return ActionResponse.CreateErrorResponse("1", response.Message);
                    }
                }


                var result = new List<Parameter>();
                // Identity tables run the seed procedure with an empty parameter list right after
                // creation.
                if (obj.IsIdentity)
                {
                    await _repository.ExecuteProcedureAsync(request, "public.proc_seedidentity", result);
                }
              

            }
            else
            {

                // This is the update path. The stored type is read by id, and its table and key
                // names are lowercased in memory before they are compared or used in ALTERs.
                var doctypedetails = await GetDocTypeAsync(sr, obj.DocTypeId);

                if (doctypedetails.Result != null)
                {
                    doctypedetails.Result.DocTypeTableName = doctypedetails.Result.DocTypeTableName.ToLower();
                    doctypedetails.Result.PrimaryKeyColumn = doctypedetails.Result.PrimaryKeyColumn.ToLower();
                    obj.UniqueId = doctypedetails.Result.UniqueId.ToLower();
                }


                // If no stored type was found, Result is null here and the dereference throws into
                // the catch below. The rename ALTER is built from the requested table name and the
                // stored type name.
                var docTyperesult = new Alter(obj.TableName.ToLower(), doctypedetails.Result.DocTypeName.ToLower());
                // The rename runs only when the stored name and the requested name differ after
                // both are lowercased and stripped of whitespace. For example, stored "orders" and
                // requested "Orders " count as the same name, so no rename runs.
                if (doctypedetails.Result.DocTypeName.ToLower() != new string(obj.TableName.ToLower().Where(c => !char.IsWhiteSpace(c)).ToArray()))
                {
                    obj.UniqueId = doctypedetails.Result.UniqueId.ToLower();
                    var Updatetable = await _repository.ExecuteAsync(request, docTyperesult);
                    // The in-memory type name follows the rename only when the ALTER succeeds.
                    // Every later ALTER in this branch targets whichever name this leaves in
                    // place.
                    if (Updatetable.Status == ResponseStatus.Success)
                    {
                        doctypedetails.Result.DocTypeName = obj.TableName.ToLower();
                    }
                }



                var doccountinfo = await GetDocPropertyByDocTypeIdAsync(sr, obj.DocTypeId);
                // The fetched property list has its key column and type unique id lowercased in
                // place.
                doccountinfo.Result.ForEach(item =>
                {
                    item.PrimaryKeyColumn = item.PrimaryKeyColumn.ToLower();
                    item.DocTypeUniqueId = item.DocTypeUniqueId.ToLower();

                });

                // Columns with DocPropertyId 0 have no stored property yet, so they are treated as
                // new and are added to the table.
                var adocPropertyList = obj.Columns.Where(member => member.DocPropertyId == 0);

                foreach (var item in adocPropertyList)
                {
                    item.Name = new string(item.Name.Where(c => !char.IsWhiteSpace(c)).ToArray());
                    ///// add column

                    docTyperesult = new Alter(obj.TableName, doctypedetails.Result.DocTypeName);

                    // Each new column gets its own ALTER ... ADD, which runs at once. Its response
                    // is not checked, so a failed add does not stop the loop.
                    if (item.DocPropertyId == 0)
                    {
                        var dataTypestalter = item.DataType;
                        switch (dataTypestalter)
                        {
                            case DataType.NUMBER:
                                docTyperesult.LargeNumberColumn(item.Name, item.NotNull, 0, null, ModifyType.Add, null, false);
                                break;

                            case DataType.INTEGER:
                                docTyperesult.NumberColumn(item.Name, false, 0, null, ModifyType.Add);
                                break;

                            case DataType.STRING:
                                docTyperesult.StringColumn(item.Name, item.NotNull, item.Length, null, null, ModifyType.Add);
                                break;

                            case DataType.TEXT:
                                docTyperesult.TextColumn(item.Name, item.NotNull, 0, null, null, ModifyType.Add);
                                break;

                            case DataType.DECIMAL:
                                docTyperesult.DecimalColumn(item.Name, item.NotNull, 0, 0, 0, ModifyType.Add);
                                break;

                            case DataType.DATETIME:
                                docTyperesult.DateTimeColumn(item.Name, item.NotNull, DateTime.MinValue.ToString(), ModifyType.Add);
                                break;

                            case DataType.DATE:
                                docTyperesult.DateColumn(item.Name, item.NotNull, defaultDate, ModifyType.Add);
                                break;

                            case DataType.BYTE:
                                docTyperesult.ByteColumn(item.Name, item.NotNull, item.Length, ModifyType.Add);
                                break;

                            case DataType.BOOLEAN:
                                docTyperesult.BooleanColumn(item.Name, item.NotNull, false, ModifyType.Add);
                                break;
                        }

                        var response = await _repository.ExecuteAsync(request, docTyperesult);
                    }
                }



                // This is the rename pass. Each column is matched to its stored property by id,
                // and a column whose lowercased, whitespace-free name differs from the stored name
                // is renamed from the stored name. New columns (id 0) are excluded by the id
                // check.
                foreach (var item in obj.Columns)
                {
                    Alter alterquery = new Alter(obj.TableName, doctypedetails.Result.DocTypeName);

                    var existdocPropertyInfo = await GetDocPropertybyIdAsync(sr, item.DocPropertyId);

                    if (existdocPropertyInfo.Result != null)
                    {
                        // On this path the request's column name is lowercased as well as
                        // stripped. Later saves and comparisons see this lowercased name.
                        item.Name = new string(item.Name.ToLower().Where(c => !char.IsWhiteSpace(c)).ToArray());
                        if (existdocPropertyInfo.Result.DocPropertyName.ToLower() != item.Name && item.DocPropertyId != 0)
                        {
                            var propertyname = existdocPropertyInfo.Result.DocPropertyName;

                            var dataTypestalter = item.DataType;
                            switch (dataTypestalter)
                            {
                                case DataType.NUMBER:
                                    // The stored property name is passed as the old name, so the
                                    // builder can turn the change into a rename from the stored
                                    // column to item.Name.
                                    alterquery.LargeNumberColumn(item.Name, item.NotNull, 0, null, ModifyType.Rename, propertyname, false);
                                    break;

                                case DataType.INTEGER:
                                    alterquery.NumberColumn(item.Name, item.NotNull, 0, null, ModifyType.Rename, propertyname, false);
                                    break;

                                case DataType.STRING:
                                    alterquery.StringColumn(item.Name, item.NotNull, item.Length, null, null, ModifyType.Rename, propertyname);
                                    break;

                                case DataType.TEXT:
                                    alterquery.TextColumn(item.Name, item.NotNull, 0, null, null, ModifyType.Rename, propertyname);
                                    break;

                                case DataType.DECIMAL:
                                    alterquery.DecimalColumn(item.Name, item.NotNull, 0, 0, 0, ModifyType.Rename, propertyname);
                                    break;

                                case DataType.DATETIME:
                                    alterquery.DateTimeColumn(item.Name, item.NotNull, DateTime.MinValue.ToString(), ModifyType.Rename, propertyname);
                                    break;

                                case DataType.DATE:
                                    alterquery.DateColumn(item.Name, item.NotNull, defaultDate, ModifyType.Rename, propertyname);
                                    break;

                                case DataType.BYTE:
                                    alterquery.ByteColumn(item.Name, item.NotNull, item.Length, ModifyType.Rename, propertyname);
                                    break;

                                case DataType.BOOLEAN:
                                    alterquery.BooleanColumn(item.Name, item.NotNull, false, ModifyType.Rename, propertyname);
                                    break;
                            }

                            await _repository.ExecuteAsync(request, alterquery);
                        }
                    }
                }

                // One ALTER collects every type, nullability and uniqueness change across all
                // columns. It runs once at the end, and only if it picked up at least one column.
                Alter alterquery1 = new Alter(obj.TableName, doctypedetails.Result.DocTypeName);
                for (int i = 0; i < obj.Columns.Count; i++)
                {
                    if (obj.Columns.Count > i && obj.Columns[i].Name != null)
                    {
                        var existdocPropertyInfo1 = await GetDocPropertybyIdAsync(sr, obj.Columns[i].DocPropertyId);
                        if (existdocPropertyInfo1.Result != null)
                        {
                            // The type change is detected by comparing DataTypeId values, but the
                            // switch chooses the builder from the DataType enum. Both fields of
                            // the request column must therefore agree.
                            if (existdocPropertyInfo1.Result.DataTypeId != obj.Columns[i].DataTypeId)
                            {
                                var dataTypestalter = obj.Columns[i].DataType;
                                switch (dataTypestalter)
                                {
                                    case DataType.NUMBER:
                                        alterquery1.LargeNumberColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.INTEGER:
                                        alterquery1.NumberColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.STRING:
                                        alterquery1.StringColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, obj.Columns[i].Length, null, null, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.TEXT:
                                        alterquery1.TextColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, null, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.DECIMAL:
                                        alterquery1.DecimalColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, 0, 0, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.DATETIME:
                                        alterquery1.DateTimeColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, DateTime.MinValue.ToString(), ModifyType.Alter, null, false);
                                        break;

                                    case DataType.DATE:
                                        alterquery1.DateColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, defaultDate, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.BYTE:
                                        alterquery1.ByteColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, obj.Columns[i].Length, ModifyType.Alter, null, false);
                                        break;

                                    case DataType.BOOLEAN:
                                        alterquery1.BooleanColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, false, ModifyType.Alter, null, false);
                                        break;
                                }
                            }

                            // Nullability is compared against the stored Not_Null flag, and the
                            // column's current NotNull value is sent with ModifyType.Not_null.
                            if (existdocPropertyInfo1.Result.Not_Null != obj.Columns[i].NotNull)
                            {
                                var datatypes = obj.Columns[i].DataType;
                                switch (datatypes)
                                {
                                    case DataType.NUMBER:
                                        alterquery1.LargeNumberColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.INTEGER:
                                        alterquery1.NumberColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.STRING:
                                        alterquery1.StringColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, obj.Columns[i].Length, null, null, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.TEXT:
                                        alterquery1.TextColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, null, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.DECIMAL:
                                        alterquery1.DecimalColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, 0, 0, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.DATETIME:
                                        alterquery1.DateTimeColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, DateTime.MinValue.ToString(), ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.DATE:
                                        alterquery1.DateColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, defaultDate, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.BYTE:
                                        alterquery1.ByteColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, obj.Columns[i].Length, ModifyType.Not_null, null, false);
                                        break;

                                    case DataType.BOOLEAN:
                                        alterquery1.BooleanColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, false, ModifyType.Not_null, null, false);
                                        break;
                                }
                            }

                            // The uniqueness target is passed as the last argument. The default
                            // value is null in these calls because only the constraint is being
                            // changed.
                            if (existdocPropertyInfo1.Result.IsUnique != obj.Columns[i].IsUnique)
                            {
                                var datatypes = obj.Columns[i].DataType;
                                switch (datatypes)
                                {
                                    case DataType.NUMBER:
                                        alterquery1.LargeNumberColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, null, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.INTEGER:
                                        // As on create, INTEGER passes false for not-null here,
                                        // while the other types pass the column's NotNull flag.
                                        alterquery1.NumberColumn(obj.Columns[i].Name, false, null, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.STRING:
                                        alterquery1.StringColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, obj.Columns[i].Length, null, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.TEXT:
                                        alterquery1.TextColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, null, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.DECIMAL:
                                        alterquery1.DecimalColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, 0, 0, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.DATETIME:
                                        alterquery1.DateTimeColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.DATE:
                                        alterquery1.DateColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.BYTE:
                                        alterquery1.ByteColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, obj.Columns[i].Length, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;

                                    case DataType.BOOLEAN:
                                        alterquery1.BooleanColumn(obj.Columns[i].Name, obj.Columns[i].NotNull, null, ModifyType.Unique, null, obj.Columns[i].IsUnique);
                                        break;
                                }
                            }
                        }
                    }
                }
                // GetColumns returns what the builder has collected. An empty list means nothing
                // changed, so no ALTER is sent.
                if (alterquery1.GetColumns().Count != 0)
                {
                    await _repository.ExecuteAsync(request, alterquery1);
                }
            }
            // Both paths reach this point. The type is read again by obj.DocTypeId to pick up its
            // stored identity setting and view name before the type record is saved.
            var doctype = new DocType();
            var identityvalue = "";
            var resdocTypedetails = await GetDocTypeAsync(sr, obj.DocTypeId);
            if (resdocTypedetails.Result != null)
            {
                identityvalue = resdocTypedetails.Result.DocTypeViewName;
                var result = new List<Parameter>();

                // Identity changes are worked out by comparing the stored flag with the requested
                // one. Turning identity on is handled in this branch, and turning it off in the
                // else branch.
                if (!resdocTypedetails.Result.IsIdentity)
                {
                    if (obj.IsIdentity)
                    {
                        // Single quotes are doubled so the names are safe inside the SQL string
                        // literal. For example, type "orders" with key "orderid" looks for a
                        // sequence named orders_orderid_seq.
                        var sql = "select * from information_schema.sequences where sequence_name= '" + resdocTypedetails.Result.DocTypeName?.Replace("'", "''") + "_" + resdocTypedetails.Result.PrimaryKeyColumn?.Replace("'", "''") + "_seq'";
                        var sequencecheck = await _dbContext.GetTableAsync(GetConnection(request), sql, InstructionType.TEXT);
                        System.Data.DataTable seqtable = sequencecheck;
                        var jsonString = JsonHelper.ToJson(seqtable);

                        // A Count of zero from the converted result is taken to mean no such
                        // sequence exists. Only then are the sequence, the column default and the
                        // ownership created, so an existing sequence is left untouched.
                        if (jsonString.Count == 0)
                        {
                            var tableName = QuoteIdentifier(resdocTypedetails.Result.DocTypeName);
                            var keyColumn = QuoteIdentifier(resdocTypedetails.Result.PrimaryKeyColumn);
                            var sequenceName = QuoteIdentifier(resdocTypedetails.Result.DocTypeName + "_" + resdocTypedetails.Result.PrimaryKeyColumn + "_seq");

                            // The sequence runs from 1 up to 9223372036854775807, the largest
                            // bigint value, stepping by 1.
                            var createsequence = "CREATE SEQUENCE public." + sequenceName + " INCREMENT 1 START 1 MINVALUE 1 MAXVALUE 9223372036854775807 CACHE 1;";

                            await ExecuteAsync(sr, createsequence);
                            // nextval receives the quoted sequence name as a string literal, with
                            // any single quotes doubled, so the default keeps the exact folded
                            // name. For example, the default becomes
                            // nextval('"orders_orderid_seq"').
                            var query1 = "ALTER TABLE " + tableName + " ALTER COLUMN " + keyColumn + " SET DEFAULT nextval('" + sequenceName.Replace("'", "''") + "');";
                            await ExecuteAsync(sr, query1);

                            // OWNED BY ties the sequence to the key column, so PostgreSQL drops
                            // the sequence when that column or its table is dropped.
                            var query2 = "ALTER SEQUENCE " + sequenceName + " OWNED BY " + tableName + "." + keyColumn;
                            await ExecuteAsync(sr, query2);

                            // The seed procedure runs after the sequence and default are in place,
                            // using the same empty parameter list as on create.
                            await _repository.ExecuteProcedureAsync(request, "public.proc_seedidentity", result);
                        }
                    }
                }
                else
                {
                    // Turning identity off removes things in a fixed order. The column default
                    // that calls nextval is dropped before the sequence, then the type's row is
                    // removed from _tableidentity, and then the seed procedure runs again.
                    if (resdocTypedetails.Result.IsIdentity && !obj.IsIdentity)
                    {
                        var dropdefault = "ALTER TABLE " + QuoteIdentifier(resdocTypedetails.Result.DocTypeName) + " ALTER COLUMN " + QuoteIdentifier(resdocTypedetails.Result.PrimaryKeyColumn) + " DROP DEFAULT;";
                        await ExecuteAsync(sr, dropdefault);
                        var query1 = "Drop SEQUENCE public." + QuoteIdentifier(resdocTypedetails.Result.DocTypeName + "_" + resdocTypedetails.Result.PrimaryKeyColumn + "_seq") + " ;";
                        await ExecuteAsync(sr, query1);
                        var seedidentity = "delete from _tableidentity  where tablename ='" + resdocTypedetails.Result.DocTypeName?.Replace("'", "''") + "'";
                        await ExecuteAsync(sr, seedidentity);
                        await _repository.ExecuteProcedureAsync(request, "public.proc_seedidentity", result);
                    }
                }

                // The stored values are copied in first. The block below then overwrites each one
                // with the request's value wherever the request supplies one.
                doctype.DocTypeName = resdocTypedetails.Result.DocTypeName.ToLower();
                doctype.DocTypeId = resdocTypedetails.Result.DocTypeId;
                doctype.DocTypeTableName = resdocTypedetails.Result.DocTypeTableName;
                doctype.DocTypeViewName = resdocTypedetails.Result.DocTypeViewName;
                doctype.IsIdentity = resdocTypedetails.Result.IsIdentity;
                doctype.IsExcludeFromAudit = resdocTypedetails.Result.IsExcludeFromAudit;
                doctype.UniqueId = resdocTypedetails.Result.UniqueId;
                doctype.PrimaryKeyColumn = resdocTypedetails.Result.PrimaryKeyColumn;
                doctype.identityColumn = resdocTypedetails.Result.PrimaryKeyColumn;
                doctype.DbType = resdocTypedetails.Result.DbType;
                doctype.DbTypeId = resdocTypedetails.Result.DbTypeId;
                doctype.PartitionColumn = resdocTypedetails.Result.PartitionColumn;
                doctype.EnablePartition = resdocTypedetails.Result.EnablePartition;
                doctype.RemoteId = resdocTypedetails.Result.RemoteId;
            }


            // The request's table name wins whenever it is not empty, and DocTypeName keeps its
            // case while DocTypeTableName is lowercased. For example, "Orders" is saved as name
            // "Orders" and table "orders".
            doctype.DocTypeName = string.IsNullOrEmpty(obj.TableName.ToLower()) ? doctype.DocTypeName : obj.TableName;
            doctype.DocTypeId = obj.DocTypeId == 0 ? doctype.DocTypeId : obj.DocTypeId;
            doctype.DocTypeTableName = string.IsNullOrEmpty(obj.TableName.ToLower()) ? doctype.DocTypeTableName : obj.TableName.ToLower();
            // The view name always comes from the stored type. A type that is not stored yet gets
            // an empty string.
            doctype.DocTypeViewName = identityvalue ?? "";
            doctype.IsIdentity = obj.IsIdentity;
            doctype.IsExcludeFromAudit = obj.IsExcludeFromAudit;
            // A missing UniqueId falls back to the lowercased table name, so a new type without a
            // unique id is keyed by its table name.
            doctype.UniqueId = obj.UniqueId != null ? obj.UniqueId.ToLower() : obj.TableName.ToLower();
            // An empty requested key falls back to the stored key, lowercased. Otherwise the
            // requested key is lowercased. The identity column always mirrors the primary key
            // column.
            doctype.PrimaryKeyColumn = string.IsNullOrEmpty(obj.PrimaryKeyColumn.ToLower()) ? doctype.PrimaryKeyColumn.ToLower() : obj.PrimaryKeyColumn.ToLower();
            doctype.identityColumn = string.IsNullOrEmpty(obj.PrimaryKeyColumn.ToLower()) ? doctype.identityColumn.ToLower() : obj.PrimaryKeyColumn.ToLower();
            doctype.DbType = string.IsNullOrEmpty(obj.DbType) ? doctype.DbType : obj.DbType;
            doctype.DbTypeId = obj.DbTypeId == 0 ? doctype.DbTypeId : obj.DbTypeId;
            doctype.PartitionColumn = string.IsNullOrEmpty(obj.PartitionColumn) ? doctype.PartitionColumn : obj.PartitionColumn;
            doctype.EnablePartition = obj.EnablePartition;
            doctype.RemoteId = string.IsNullOrEmpty(obj.RemoteId) ? doctype.RemoteId : obj.RemoteId;
            // Every later step takes the type id from this save's Result, which is how a newly
            // created type gets its id.
            var doctyperesult = await SaveDocTypeAsync(request, doctype);



            /////  app-doctype
            if (obj.InstalledAppId != 0)
            {
                // Position in the app: a type already linked with a non-zero index keeps that
                // index, and a type not yet linked goes after the current highest. For example,
                // existing indexes 1, 3 and 4 give the new link index 5.
                var res = await GetAppdoctypeByInstalledAppIdAsync(sr,obj.InstalledAppId);
                if (res.Result != null && res.Result.Count > 0)
                {
                    var maxindex = res.Result.Max(a=>a.Index);
                    // The match compares AppDocTypeId against the saved DocTypeId.
                    var appdoctype = res.Result.Where(a => a.AppDocTypeId == doctyperesult.Result.DocTypeId).Select(x=>x).FirstOrDefault();
                    if (appdoctype != null)
                    {
                        if(appdoctype.Index != 0)
                        {
                            obj.index=appdoctype.Index;
                        }
                    }
                    else
                    {
                        obj.index = maxindex + 1;
                    }
                }
                
                // The app link is saved either way. When the app has no linked types yet, the
                // index is whatever the request supplied.
                Apps.Requests.AppDoctype ad = new Apps.Requests.AppDoctype();
                ad.InstalledAppId = obj.InstalledAppId;
                ad.Doctypeid = doctyperesult.Result.DocTypeId;
                ad.Index = obj.index;
               var resappdoctype = await SaveAppDoctypesAsync(request, ad);

            }


            // Collects the saved records for user columns only. System columns are saved but are
            // not included in the response.
            List<Forms.Infos.DocProperty> docPropertyInfo = new List<Forms.Infos.DocProperty>();
            // One request object is reused for the user-column saves, so fields not set in that
            // branch keep the previous iteration's value. Each audit column starts from a new one.
            DocProperty docColumn = new Forms.Requests.DocProperty();

            var counts = 0;
            long Indexnumbers = 0;

            // On create, position i in the builder's column list is paired with position i in
            // obj.Columns. A user column is saved only when the names at that position match.
            // Positions past the last user column are the system columns added above.
            if (obj.DocTypeId == 0)
            {
                for (int i = 0; i < query.GetColumns().Count; i++)
                {
                    if (obj.Columns.Count > i)
                    {
                        // A name mismatch at a user position skips that property record without
                        // raising an error.
                        if (obj.Columns[i].Name != null && query.GetColumns()[i].Name == obj.Columns[i].Name)
                        {

                            docColumn.DocPropertyName = (obj.Columns[i].Name).Trim();
                            docColumn.UniqueId = (obj.Columns[i].Name).Trim();
                            docColumn.DocTypeId = doctyperesult.Result.DocTypeId;
                            docColumn.DataTypeId = (long)obj.Columns[i].DataType;
                            docColumn.PropTableName = obj.TableName;
                            docColumn.PropColumnName = obj.Columns[i].Name;
                            docColumn.IsDefault = false;
                            docColumn.ControlId = obj.Columns[i].ControlId;
                            docColumn.PropertyWidth = obj.Columns[i].PropertyWidth;
                            docColumn.Length = obj.Columns[i].Length;
                            docColumn.Scale = obj.Columns[i].Scale;
                            docColumn.NotNull = obj.Columns[i].NotNull;
                            docColumn.IndexNumber = obj.Columns[i].IndexNumber;
                            docColumn.IsUnique = obj.Columns[i].IsUnique;
                            docColumn.IsContact = obj.Columns[i].IsContact;
                            docColumn.IsExcludeFromAudit = obj.Columns[i].IsExcludeFromAudit;

                            // This tracks the last user column's index so the system columns can
                            // be numbered after it.
                            Indexnumbers = obj.Columns[i].IndexNumber;

                            var docPropertyRes = await SaveDocPropertyAsync(request, docColumn);
                            // IsExcludeFormProperty is set on the returned record, not on the
                            // saved request, so it affects only the response payload.
                            docPropertyRes.Result.IsExcludeFormProperty = obj.Columns[i].IsExcludeFormProperty;
                            docPropertyInfo.Add(docPropertyRes.Result);
                        }
                    }
                    else
                    {

                        // System columns are marked IsDefault with no control. They go through the
                        // same save call as user columns but are not added to the response list.
                        docColumn = new Forms.Requests.DocProperty();
                        docColumn.DocPropertyName = (query.GetColumns()[i].Name).Trim();
                        docColumn.UniqueId = (query.GetColumns()[i].Name).Trim();
                        docColumn.DocTypeId = doctyperesult.Result.DocTypeId;
                        // Stored under the data type providers' ids (the column's bigint, int and
                        // varchar types are the providers' Long, Integer and String).
                        docColumn.DataTypeId = (long)(query.GetColumns()[i].DataType switch { DataType.BigInt => DataType.Long, DataType.Int => DataType.Integer, DataType.NVarchar => DataType.String, var type => type });
                        docColumn.PropTableName = obj.TableName;
                        docColumn.PropColumnName = query.GetColumns()[i].Name;
                        docColumn.IsDefault = true;
                        docColumn.ControlId = 0;
                        docColumn.Length = query.GetColumns()[i].Length;
                        docColumn.Scale = 0;
                        // AllowNull set means NOT NULL in this model, so it is stored as NotNull.
                        docColumn.NotNull = query.GetColumns()[i].AllowNull;
                        docColumn.IsContact = false;
                        // System columns are numbered on from the last user index. If the last
                        // user column had index 5, createdby gets 6 and tenantid gets 7. With no
                        // user columns, numbering starts at 1.
                        docColumn.IndexNumber = Indexnumbers + 1;


                        await SaveDocPropertyAsync(request, docColumn);
                        Indexnumbers = docColumn.IndexNumber;
                    }
                }
            }
            /////
            if (obj.DocTypeId != 0)
            {
                // On update, every named column is saved with its DocPropertyId, where 0 stands
                // for a new property. The DATA columns were already altered above.
                for (int i = 0; i < obj.Columns.Count; i++)
                {
                    if (obj.Columns.Count > i && obj.Columns[i].Name != null)
                    {

                        docColumn.DocPropertyName = (obj.Columns[i].Name).Trim();
                        docColumn.DocPropertyId = obj.Columns[i].DocPropertyId;
                        docColumn.DocTypeId = doctyperesult.Result.DocTypeId;
                        docColumn.DataTypeId = (long)obj.Columns[i].DataType;
                        docColumn.PropTableName = obj.TableName;
                        docColumn.PropColumnName = obj.Columns[i].Name;
                        var properyname = docColumn.DocPropertyName.ToLower();
                        // Names in this list count as system columns and are flagged IsDefault.
                        // The comparison lowercases the name, so case does not matter here, unlike
                        // the create-path checks.
                        if (docColumn.DocPropertyName.ToLower() == "tenantid" || docColumn.DocPropertyName.ToLower() == "versionguid" || docColumn.DocPropertyName.ToLower() == "statusid" || docColumn.DocPropertyName.ToLower() == "createddate" || docColumn.DocPropertyName.ToLower() == "createdby" || docColumn.DocPropertyName.ToLower() == "lastupdateddate" || docColumn.DocPropertyName.ToLower() == "lastupdatedby" || docColumn.DocPropertyName.ToLower() == "latid" || docColumn.DocPropertyName.ToLower() == "lngid" || docColumn.DocPropertyName.ToLower() == "ownerid" || docColumn.DocPropertyName.ToLower() == "remoteid" || docColumn.DocPropertyName.ToLower() == "sourceid" || docColumn.DocPropertyName.ToLower() == "ipaddress" || docColumn.DocPropertyName.ToLower() == "deviceid" || docColumn.DocPropertyName.ToLower() == "installedappid" || docColumn.DocPropertyName.ToLower() == "partitionid")
                        {
                            docColumn.IsDefault = true;
                        }
                        else
                        {
                            docColumn.IsDefault = false;
                        }
                        // installedappid is also saved with a lowercased name. The other system
                        // names keep the case the request sent.
                        if (properyname =="installedappid")
                        {
                            docColumn.IsDefault = true;
                            docColumn.DocPropertyName = docColumn.DocPropertyName.ToLower();
                        }
                        docColumn.ControlId = obj.Columns[i].ControlId;
                        docColumn.PropertyWidth = obj.Columns[i].PropertyWidth;
                        docColumn.Length = obj.Columns[i].Length;
                        docColumn.Scale = obj.Columns[i].Scale;
                        docColumn.NotNull = obj.Columns[i].NotNull;
                        docColumn.IndexNumber = obj.Columns[i].IndexNumber;
                        docColumn.IsUnique = obj.Columns[i].IsUnique;
                        docColumn.IsContact = obj.Columns[i].IsContact;
                        docColumn.IsExcludeFromAudit = obj.Columns[i].IsExcludeFromAudit;
                        var docPropertyRes = await SaveDocPropertyAsync(request, docColumn);
                        docPropertyRes.Result.IsExcludeFormProperty = obj.Columns[i].IsExcludeFormProperty;
                        docPropertyInfo.Add(docPropertyRes.Result);

                    }
                }
            }

            // One relation request object is shared by all relations below. Fields not set on an
            // iteration keep the previous relation's values.
            DocTypeRelation docRelation = new DocTypeRelation();
            // Stored relations are read before any relation is saved. The drop step at the end
            // compares the request against this earlier snapshot.
            var storedRelations = await GetDocTypeRelationsbyDoctypeIdAsync(sr, doctyperesult.Result.DocTypeId);
            if (obj.DoctypeRelation != null && obj.DoctypeRelation.Count > 0)
            {

                foreach (var item in obj.DoctypeRelation)
                {
                    // The relation's property is first looked up by name within the saved type.
                    // When the request gives no property id, that lookup must succeed, or the
                    // Result dereference throws into the catch.
                    var fdocPropertyInfo = await GetDocPropertyAsync(sr, doctyperesult.Result.DocTypeId, item.DocPropertyName);
                    item.DocPropertyId = item.DocPropertyId == 0 ? fdocPropertyInfo.Result.DocPropertyId : item.DocPropertyId;
                    // A second lookup by id supplies the property when the name lookup fails, for
                    // example after the property was renamed.
                    var pdocPropertyInfoRes = await GetDocPropertyAsync(sr, doctyperesult.Result.DocTypeId, item.DocPropertyId);
                    if (fdocPropertyInfo.Result != null)
                    {
                        docRelation.DocPropertyId = fdocPropertyInfo.Result.DocPropertyId;
                    }
                    else
                    {
                        docRelation.DocPropertyId = pdocPropertyInfoRes.Result.DocPropertyId;
                    }
                    // Any existing relation on this type for the resolved property decides whether
                    // the relation is new or already stored.
                    var dtRelationInfo = await GetDocTypeRelationAsync(sr, doctyperesult.Result.DocTypeId, docRelation.DocPropertyId);

                    // Table changes for relations happen only on update. On create, one-to-many
                    // link columns already got their parent details when the table was built.
                    if (obj.DocTypeId != 0)
                    {
                        if (dtRelationInfo.Result == null)
                        {
                            item.DocTypeRelationId = 0;
                            // The relation type comes from parsing the numeric id as text. For
                            // example, an id of 2 gives the enum member with value 2.
                            item.RelationType = (RelationType)Enum.Parse(typeof(RelationType), item.RelationTypeId.ToString(), true);
                            if (RelationType.OneToMany == item.RelationType) 
                            {

                                var adddocRelationColumn = new Alter(obj.TableName, fdocPropertyInfo.Result.DocTypeName);
                                columnDetails.Clear();

                                // Empty or null parent names fall back to the parent unique ids,
                                // so the foreign-key details can still name the parent type and
                                // property.
                                item.ParentDocPropertyName = item.ParentDocPropertyName!="" && item.ParentDocPropertyName!=null ? item.ParentDocPropertyName : item.ParentDocPropertyUniqueId;
                                item.ParentDoctypeName = item.ParentDoctypeName != "" && item.ParentDoctypeName != null ? item.ParentDoctypeName : item.ParentDocTypeUniqueId;

                                columnDetails.Add(item.ParentDoctypeName.ToString(), item.ParentDocPropertyName);
                                // A new one-to-many relation on an existing table adds a bigint
                                // link column with the parent details, using
                                // ModifyType.Primary_Key.
                                adddocRelationColumn.LargeNumberColumn(item.DocPropertyName, false, 0, columnDetails, ModifyType.Primary_Key);

                                var resp = await _repository.ExecuteAsync(request, adddocRelationColumn);
                            }
                        }
                        else
                        {
                            if (fdocPropertyInfo.Result != null)
                            {
                                // An existing relation keeps its id only when its stored property
                                // name equals the name lookup's result. The later save then
                                // updates that relation instead of inserting a new one.
                                if (dtRelationInfo.Result.DocPropertyName == fdocPropertyInfo.Result.DocPropertyName)
                                {
                                    docRelation.DocTypeRelationId = dtRelationInfo.Result.DocTypeRelationId;
                                    item.DocTypeRelationId = dtRelationInfo.Result.DocTypeRelationId;
                                }
                            }
                            else
                            {
                                // When the name lookup fails, the relation keeps its stored id. An
                                // ALTER with ModifyType.Delete is then sent for the column stored
                                // under the id lookup's property name, with the requested name
                                // passed as the extra name argument.
                                docRelation.DocTypeRelationId = dtRelationInfo.Result.DocTypeRelationId;
                                item.DocTypeRelationId = dtRelationInfo.Result.DocTypeRelationId;
                                var adddocRelationColumn = new Alter(obj.TableName, doctyperesult.Result.DocTypeName);
                                adddocRelationColumn.LargeNumberColumn(pdocPropertyInfoRes.Result.DocPropertyName, false, 0, null, ModifyType.Delete, item.DocPropertyName);
                                var resp = await _repository.ExecuteAsync(request, adddocRelationColumn);
                            }

                        }
                    }
                    if (doctyperesult.Result != null)
                    {
                        item.ParentDocPropertyName = item.ParentDocPropertyName != "" && item.ParentDocPropertyName != null ? item.ParentDocPropertyName : item.ParentDocPropertyUniqueId;
                        item.ParentDoctypeName = item.ParentDoctypeName != "" && item.ParentDoctypeName != null ? item.ParentDoctypeName : item.ParentDocTypeUniqueId;
                        // A relation with no parent type unique id defaults to this type's own
                        // unique id.
                        if(item.ParentDocTypeUniqueId == null)
                        {
                            item.ParentDocTypeUniqueId = doctyperesult.Result.UniqueId;
                        }
                    }
                    if (pdocPropertyInfoRes.Result != null)
                    {
                        item.ParentDocPropertyName = item.ParentDocPropertyName != "" && item.ParentDocPropertyName != null ? item.ParentDocPropertyName : item.ParentDocPropertyUniqueId;
                        item.ParentDoctypeName = item.ParentDoctypeName != "" && item.ParentDoctypeName != null ? item.ParentDoctypeName : item.ParentDocTypeUniqueId;
                        if (item.ParentDocPropertyUniqueId == null)
                        {
                            // A missing parent property unique id is filled from the property
                            // found by id.
                            item.ParentDocPropertyUniqueId = pdocPropertyInfoRes.Result.Uniqueid;
                        }
                    }
                    // The parent type id is looked up from its unique id when not given. If the
                    // lookup finds nothing, the id stays 0 and the relation is skipped below
                    // without any error.
                    if (item.ParentDocTypeId == 0)
                    {
                        var pdocTypeInfoRes = await GetDocTypeAsync(sr, item.ParentDocTypeUniqueId);
                        var pdocTypeInfo = pdocTypeInfoRes.Result;
                        if(pdocTypeInfo != null)
                        item.ParentDocTypeId = pdocTypeInfo.DocTypeId;
                    }
                    var parentdoctypeId = item.ParentDocTypeId;
                    if (parentdoctypeId != 0)
                    {
                        var paredocPropertyInfoRes = await GetDocPropertiesbyUniqueIdAsync(sr, item.ParentDocPropertyUniqueId, parentdoctypeId);

                        // A parent property id of 0 is resolved by unique id within the parent
                        // type. A failed lookup there throws into the catch.
                        var parentdocproperty = item.ParentDocPropertyId == 0 ? paredocPropertyInfoRes.Result.DocPropertyId : item.ParentDocPropertyId;
                        docRelation.DocTypeRelationId = item.DocTypeRelationId;
                        docRelation.DocTypeId = doctyperesult.Result.DocTypeId;
                        docRelation.ParentDocTypeId = parentdoctypeId;
                        docRelation.ParentDocPropertyId = parentdocproperty;
                        docRelation.RelationTypeId = item.RelationTypeId;
                        docRelation.IndexNumber = item.IndexNumber;
                        // The relation id from the steps above decides whether this save updates a
                        // stored relation or inserts a new one.
                        var docTypeRelationRes = await SaveDocTypeRelationAsync(request, docRelation);
                    }
                }
            }
            /////// for update
            if (obj.DocTypeId != 0)
            {

                // Stored relations whose ids are missing from the request are dropped. For
                // example, stored {10, 11, 12} against request {10, 0} drops 11 and 12. Relations
                // inserted on this call are absent from the earlier snapshot, so they are never
                // dropped here.
                if (obj.DoctypeRelation != null)
                {
                    var droppedRelations = from rel in storedRelations.Result where !(from orl in obj.DoctypeRelation select orl.DocTypeRelationId).Contains(rel.DocTypeRelationId) select rel;
                    foreach (var item in droppedRelations)
                    {
                        var alterquery = new Alter(obj.TableName, doctyperesult.Result.DocTypeName);
                        // Each dropped relation first gets an ALTER with ModifyType.BeforeAdd on
                        // its property column, and then its relation record is deleted.
                        alterquery.LargeNumberColumn(item.DocPropertyName, false, 0, null, ModifyType.BeforeAdd);
                        await _repository.ExecuteAsync(request, alterquery);
                        await DeleteDoctypeRelationByIdAsync(request, item.DocTypeRelationId);
                    }
                }
            }


            // Property relations hang off the link between this type and the installed app.
            // Without that link, the whole property-relation step is skipped.
            var docTypeInfo = await GetAppdoctypeAsync(sr, doctyperesult.Result.DocTypeId,obj.InstalledAppId);
            
            if (docTypeInfo.Result != null)
            {
                var docproperty = await GetDocPropertyRelationByAppDocTypeIdAsync(sr, docTypeInfo.Result.AppDocTypeId);
                if(obj.DocPropertyRelation !=null && obj.DocPropertyRelation.Count > 0)
                {
                    foreach (var item in obj.DocPropertyRelation)

                    {
                        var procs = item;
                        DocPropertyRelation rel = new DocPropertyRelation();

                        // An entry with no ids at all is resolved through unique ids. Before it is
                        // resolved, every stored property relation on the link is deleted.
                        if (procs.DocTypeId == 0 && procs.ParentDocTypeId == 0 && procs.DocPropertyId == 0) 
                        {
                            if (!string.IsNullOrEmpty(procs.DocTypeUniqueId) && !string.IsNullOrEmpty(procs.DocPropertyUniqueId) && !string.IsNullOrEmpty(procs.ParentDocTypeUniqueId))
                            {
                                if (docproperty != null && docproperty.Result != null && docproperty.Result.Count > 0)
                                {
                                    foreach (var existsRecord in docproperty.Result)
                                    {
                                        var res = await DeleteDocPropertyRelationByIdAsync(request, existsRecord.DocPropertyRelationId);
                                    }
                                }
                                var ftdocTypInfoRes = await GetDocTypeAsync(sr, procs.DocTypeUniqueId);
                                var ftdocTypeInfo = ftdocTypInfoRes.Result;

                                var pdocTypInfoRes = await GetDocTypeAsync(sr, procs.ParentDocTypeUniqueId);
                                var pdocTypeInfo = pdocTypInfoRes.Result;

                                if(pdocTypeInfo !=null && ftdocTypeInfo !=null)
                                {
                                    var AlldocPropertyInfo = await GetDocPropertiesAsync(sr, ftdocTypeInfo.DocTypeId);
                                    var ppAlldocPropertyInfo = await GetDocPropertiesAsync(sr, pdocTypeInfo.DocTypeId);
                                    if (AlldocPropertyInfo.Result != null && AlldocPropertyInfo.Result.Count > 0 && ppAlldocPropertyInfo.Result != null && ppAlldocPropertyInfo.Result.Count > 0)
                                    {
                                        // These three lookups match property Uniqueid values as
                                        // written here: the child type's property against
                                        // DocTypeUniqueId, and the parent type's properties
                                        // against DocPropertyUniqueId and DocTypeUniqueId.
                                        var FfdocPropertyInfo = AlldocPropertyInfo.Result.Find(c => c.Uniqueid == procs.DocTypeUniqueId);
                                        var FpdocPropertyInfo = ppAlldocPropertyInfo.Result.Find(c => c.Uniqueid == procs.DocPropertyUniqueId);
                                        var ppdocPropertyInfo1 = ppAlldocPropertyInfo.Result.Find(c => c.Uniqueid == procs.DocTypeUniqueId);
                                        // If any of the three lookups fails, rel stays an empty
                                        // new relation, and that empty relation is still passed to
                                        // the save below.
                                        if (FfdocPropertyInfo != null && FpdocPropertyInfo != null && ppdocPropertyInfo1 != null)
                                        {
                                            rel = new Forms.Requests.DocPropertyRelation
                                            {
                                                DocTypeId = ftdocTypeInfo.DocTypeId,
                                                DocPropertyId = FfdocPropertyInfo.DocPropertyId,
                                                ParentDocTypeId = pdocTypeInfo.DocTypeId,
                                                ParentDocTypeIdValue = FpdocPropertyInfo.DocPropertyId,
                                                ParentDocTypeTextValue = ppdocPropertyInfo1.DocPropertyId,
                                                IndexNumber = procs.IndexNumber,
                                                AppDocTypeId = docTypeInfo.Result == null || docTypeInfo.Result.AppDocTypeId == 0 ? 0 : docTypeInfo.Result.AppDocTypeId
                                            };


                                        }
                                    }

                                }
                                

                            }

                        }
                        else
                        {
                            // An entry that carries ids is saved as given, including its
                            // DocPropertyRelationId, so an entry with a stored id updates that
                            // record.
                            rel = new Forms.Requests.DocPropertyRelation
                            {
                                DocTypeId = procs.DocTypeId,
                                DocPropertyId = procs.DocPropertyId,
                                AppDocTypeId = docTypeInfo.Result == null || docTypeInfo.Result.AppDocTypeId == 0 ? 0 : docTypeInfo.Result.AppDocTypeId,
                                ParentDocTypeId = procs.ParentDocTypeId,
                                ParentDocTypeIdValue = procs.ParentDocTypeIdValue,
                                ParentDocTypeTextValue = procs.ParentDocTypeTextValue,
                                IndexNumber = procs.IndexNumber,
                                DocPropertyRelationId = procs.DocPropertyRelationId
                            };
                        }
                        // The first failed save ends the whole call with this error. Later entries
                        // and steps do not run.
                        var resp = await SaveDocPropertyRelationAsync(request, rel);
                        if (resp.Status == ResponseStatus.Error)
                        {
                            return ActionResponse.CreateErrorResponse("Failed to create DocProperty Relation", resp.Message);
                        }

                    }
                    // Stored property relations whose ids are not in the request are deleted. This
                    // uses the list read before the saves above.
                    var droppedPropertyRelations = from rel in docproperty.Result where !(from orl in obj.DocPropertyRelation select orl.DocPropertyRelationId).Contains(rel.DocPropertyRelationId) select rel;
                    foreach (var item in droppedPropertyRelations)
                    {
                        var res = await DeleteDocPropertyRelationByIdAsync(request, item.DocPropertyRelationId);
                    }
                }
                else
                {
                    // When the request has no property relations, every stored one on the link is
                    // deleted.
                    if (docproperty.Result != null && docproperty.Result.Count > 0)
                    {
                        foreach (var item in docproperty.Result)
                        {
                            var res = await DeleteDocPropertyRelationByIdAsync(request, item.DocPropertyRelationId);
                        }
                    }
                }
               

            }


            /////// active doctype
            if (obj.EnablePartition)
            {
                var doctypeid = (long)0;
                // The companion table is named after the main table with "_active" appended. For
                // example, "orders" becomes "orders_active". If that type is already stored, its
                // id sends the nested call down the update path.
                var archivedoctype = await GetDocTypeByTableAsync(sr, obj.TableName + "_active");
                if (archivedoctype.Result != null)
                {
                    doctypeid = archivedoctype.Result.DocTypeId;
                }
                // The companion is never an identity table and never partitioned, so the nested
                // call does not build a further companion and the recursion stops after one level.
                DataTable newdoctype = new DataTable();
                newdoctype.TableName = obj.TableName + "_active";
                newdoctype.PrimaryKeyColumn = obj.PrimaryKeyColumn;
                newdoctype.DbType = obj.DbType;
                newdoctype.IsIdentity = false;
                newdoctype.IsExcludeFromAudit = obj.IsExcludeFromAudit;
                newdoctype.InstalledAppId = obj.InstalledAppId;
                newdoctype.DocTypeId = doctypeid;
                newdoctype.index = 0;
                newdoctype.PartitionColumn = "";
                newdoctype.EnablePartition = false;
                // The companion is given the same column list and relation list objects, not
                // copies. Name and id changes made by the nested call are therefore visible on
                // this call's obj as well.
                newdoctype.Columns = obj.Columns;
                newdoctype.DoctypeRelation = obj.DoctypeRelation;
                // The nested call's work joins the outer transaction, which commits only below. A
                // failed nested call rolls it back and returns its error.
                var resp = await CreateTableAsync(request, newdoctype);
                if (resp.Status == ResponseStatus.Error)
                {
                    if (starttransaction.StartedLocal) await request.RollbackTransactionAsync();
                    return resp;
                }

            }
            // On update, each form built on this type has its JSON rebuilt once. Grouping by
            // FormId keeps one row per form, so property rows for forms 7, 7 and 9 rebuild forms 7
            // and 9.
            if(obj.DocTypeId > 0)
            {
                var formmgr = Dependency.DependencyConfig.Resolve<IFormManager>();
                var getformdetails= await formmgr.GetFormPropertiesByDocTypeIdAsync(sr, obj.DocTypeId);

                getformdetails.Result = getformdetails.Result.GroupBy(p => p.FormId).Select(p => p.First()).ToList();
                if (getformdetails.Result != null && getformdetails.Result.Count > 0 )
                {

                    foreach (var item in getformdetails.Result)
                    {
                        await formmgr.UpdateFormJsonsAsync(request,false,true, item.FormId);
                    }
                }

            }
            

            // Only the call that opened the transaction commits. A nested partition call skips
            // this step and leaves the commit to its caller.
            if (starttransaction.StartedLocal)
            {
               await request.CommitTransactionAsync();
            }

            if (counts != 0)
            {
                return ActionResponse.CreateErrorResponse("1", "length for type  must be at least 1");
            }

            // The message reflects the path chosen at the start. A request whose UniqueId matched
            // a stored type reports an update even though it arrived with id 0.
            if (obj.DocTypeId == 0)
            {
                return ActionResponse.CreateSuccessResponse("Create Table Successfully", docPropertyInfo);
            }
            else
            {
                return ActionResponse.CreateSuccessResponse("Table Update Successfully", docPropertyInfo);
            }
        }
        catch (Exception exception)
        {
                      // The error code is null here, unlike the "1" used for the table-creation
                      // error above. Only the exception message is passed back.
                      return ActionResponse.CreateErrorResponse(null,exception.Message);
        }

    }

    /// <summary>
    /// Quotes a PostgreSQL identifier. Only ASCII A–Z is lowercased and other characters are kept,
    /// embedded double quotes are doubled, and the result is wrapped in double quotes. For example,
    /// My"Tab becomes "my""tab", and null becomes "".
    /// </summary>
    private static string QuoteIdentifier(string name)
    {
        var folded = new string((name ?? string.Empty).Select(c => c >= 'A' && c <= 'Z' ? char.ToLowerInvariant(c) : c).ToArray());
        return "\"" + folded.Replace("\"", "\"\"") + "\"";
    }

   
}
