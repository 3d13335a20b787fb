/*
 * Provisions databases and tenant mappings. An employee's child-tenant mappings are rebuilt by
 * deleting the employee's rows and then inserting one row per supplied tenant. Database setup
 * reads SQL script files named in configuration and runs them as text through the resolved
 * IDbContext. For a new database, CreateNewDatabaseAsync then calls a stored procedure with a
 * synthetic identity. Template databases come from a RegisterTenantUser filled with fixed test
 * values, validated, then passed to the template-tenant registration methods. Most methods take
 * the database name and password from fixed positions of a semicolon-separated connection string
 * and turn exceptions into error responses.
 */
using Ellano.Data.Expressions;

using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Ellano.Platform.Common.Infos;
using Ellano.Security.Principal;
using System.IO;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.DataSources.Attributes;
using System.Reflection;
using Ellano.Data.Enums;
using Ellano.Dependency;

using Ellano.Platform.Common.Requests;
using Tenant = Ellano.Platform.Common.Infos.Tenant;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        /// <summary>
        /// Expects obj to carry employeeid and a tenants list whose items have childtenantid and
        /// isdefault. Those values must convert to long and bool; otherwise the conversion throws,
        /// and this method has no catch. An empty list skips both the delete and the inserts, so
        /// existing mappings stay and success is still returned.
        /// </summary>
        [ActionMethod(AppName = "platform", ApiName = "Employee Child Tenant Mapping", ModuleName = "common", PackageName = "ellano", MethodName = "employeechildtenantmapping", Description = "To map employee child tenants", UniqueName = "ellano_common_employeechildtenantmapping")]
        public async Task<ActionResponse> EmployeeChildTenantMapping(ActionRequest request , System.Dynamic.ExpandoObject obj)
        {
            dynamic metaData = obj;
            string employeeId = metaData.employeeid.ToString();
            var tenantList = metaData.tenants as List<dynamic>;
            if (tenantList.Count > 0)
            {


                {
                    // Every existing mapping row for the employee is deleted before the new set is
                    // inserted, so the outcome replaces the old set rather than merging with it. A
                    // delete that does not succeed is returned unchanged, and no inserts happen.
                    var tenantidexist = await _repository.ExecuteAsync(request, new Ellano.Data.Sql.Delete("ellano_childtenantmapping").Where(Exp.Eq("mappedemployeeid", Convert.ToInt64(employeeId))));
                    if (tenantidexist.Status != ResponseStatus.Success)
                    {
                        return tenantidexist;
                    }
                    else
                    {
                        foreach (var tenant in tenantList)
                        {
                            var info = new Dictionary<string, object>
                            {
                                ["mappedemployeeid"] = Convert.ToInt64(employeeId),
                                ["childtenantid"] = Convert.ToInt64(tenant.childtenantid),
                                ["isdefault"] = (bool)tenant.isdefault
                            };
                            // Each tenant becomes a new row whose childtenantmappingid the
                            // database generates. Two tenants 5 and 9, with only the second marked
                            // default, give two rows for the same employee with isdefault false
                            // and true.
                            var result = await _repository.SaveAsync(request, new EntityOptions { IsIdentity = true, IsNewEntity = true, TableName = "ellano_childtenantmapping", PkColumn = "childtenantmappingid" }, info);
                            // Only an Error status stops the loop. The first such error is
                            // returned with an empty code and the repository's message, and the
                            // remaining tenants are not saved.
                            if (result.Status == ResponseStatus.Error)
                            {
                                return ActionResponse.CreateErrorResponse("", result.Message);
                            }
                        }
                    }
                }
            }
            return ActionResponse.CreateSuccessResponse("Child Tenants Mapped Successfully", null);
        }

        /// <summary>
        /// Runs proc_createnewdatabase with DbName and Pswd parameters. A request without an
        /// identity is rejected before anything reaches the database. A procedure error is passed
        /// on with its own code and message. An exception becomes an error whose code GetErrorCode
        /// builds from the class name, the current method name and the exception message.
        /// </summary>
        public async Task<ActionResponse> CreateNewDatabaseAsync(ActionRequest request, string DbName , string ServerPassword)
        {
            try
            {
               var identity = request.Identity;
                if (identity == null)
                {
                    return ActionResponse.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }
                var parameters = new List<Parameter>();
                string procedure = "proc_createnewdatabase";
                parameters.Add(new Parameter("DbName", DbName));
                parameters.Add(new Parameter("Pswd", ServerPassword));
                ActionResponse result = await _repository.ExecuteProcedureAsync(request, procedure, parameters);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(result.Code, result.Message);
                }

                return ActionResponse.CreateSuccessResponse("DataBase Created Successfully", null);
            }
            catch (Exception e)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, e.Message.ToString()), e.Message.ToString());
            }
        }


        public async Task<ActionResponse> CreateCommonDbAsync(string connString)
        {
            try
            {
                // The name is the text after the first '=' in the third ';'-segment, and the
                // password is the same for the fifth segment. For
                // Server=h;Port=1;Database=core;User Id=u;Password=pw this gives core and pw.
                // Fewer than five segments, or a segment without '=', throws and ends in the catch
                // below. A value containing '=' keeps only the part before its second '='.
                string dbName = connString.Split(";")[2].Split("=")[1];
                string pswd = connString.Split(";")[4].Split("=")[1];
                string textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:CreateDBProcedure"];
                // The configured path is appended to the working directory by plain string
                // concatenation, so it must start with a path separator to point inside that
                // directory.
                string query = System.IO.File.ReadAllText(Directory.GetCurrentDirectory() + textFilePath);
                // The script runs on the connection for DatabaseId "-1" before the procedure call.
                // Its scalar result is not inspected, so only an exception counts as failure at
                // this step.
                var result = await DependencyConfig.Resolve<IDbContext>().ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = "-1" }, query, InstructionType.Text);
                // CreateNewDatabaseAsync rejects a null identity, so a synthetic identity with
                // tenant -1 is supplied.
                var request = new ActionRequest() { Identity = new AppIdentity("", -1) { TenantId = -1 } };
                var res = await CreateNewDatabaseAsync(request, dbName, pswd);
                // A procedure failure is rewrapped with an error code built for this method, while
                // the original message is kept.
                if (res.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, res.Message.ToString()), res.Message.ToString());

                return ActionResponse.CreateSuccessResponse("Common DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }
        /// <summary>
        /// Works like the single-argument overload, except that the database name comes from
        /// dbName. Only the password is read, from the fifth connection-string segment.
        /// </summary>
        public async Task<ActionResponse> CreateCommonDbAsync(string connString, string dbName)
        {
            try
            {
                string pswd = connString.Split(";")[4].Split("=")[1];
                string textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:CreateDBProcedure"];
                string query = System.IO.File.ReadAllText(Directory.GetCurrentDirectory() + textFilePath);
                var result = await DependencyConfig.Resolve<IDbContext>().ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = "-1" }, query, InstructionType.Text);
                var request = new ActionRequest() { Identity = new AppIdentity("", -1) { TenantId = -1 } };
                var res = await CreateNewDatabaseAsync(request, dbName, pswd);
                if (res.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, res.Message.ToString()), res.Message.ToString());

                return ActionResponse.CreateSuccessResponse("Common DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }
        /// <summary>
        /// Uses "0" as the database id under which the connection is registered and the script is
        /// run.
        /// </summary>
        public async Task<ActionResponse> ExecuteCommonDBScriptAsync(string connString)
        {
            return await ExecuteCommonDBScriptAsync(connString, "0");
        }
        public async Task<ActionResponse> ExecuteCommonDBScriptAsync(string connString, string databaseId)
        {
            try
            {
                string dbName = connString.Split(";")[2].Split("=")[1];
                string pswd = connString.Split(";")[4].Split("=")[1];
                // Registering first ties databaseId to this connection string, since the execute
                // call below names the database only by that id.
                DbRegistry.RegisterDatabase(databaseId, connString, dbName);
                string textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:CommonDB"];
                string query = System.IO.File.ReadAllText(Directory.GetCurrentDirectory() + textFilePath);               

                // The script's scalar result is ignored, so success here means only that reading
                // and executing threw nothing.
                var result = await DependencyConfig.Resolve<IDbContext>().ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = databaseId }, query, InstructionType.Text);

                return ActionResponse.CreateSuccessResponse("Common DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs a fixed script on DatabaseId "0". The dbscript argument is overwritten before use,
        /// so the file read is always DBScript\CommonDBScript.txt under the working directory.
        /// Nothing is registered first. The connection string is parsed but its values go unused,
        /// though a short string still throws into the catch.
        /// </summary>
        public async Task<ActionResponse> ExecuteCommonDatabaseBScriptAsync(string connString , string dbscript)
        {
            try
            {
                string dbName = connString.Split(";")[2].Split("=")[1];
                string pswd = connString.Split(";")[4].Split("=")[1];

                dbscript = "\\DBScript\\CommonDBScript.txt";
                string query = System.IO.File.ReadAllText(Directory.GetCurrentDirectory() + dbscript);

                var result = await DependencyConfig.Resolve<IDbContext>().ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = "0" }, query, InstructionType.Text);

                return ActionResponse.CreateSuccessResponse("Common DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }
        /// <summary>
        /// Runs the configured CommonDB script on DatabaseId "-2" without registering a connection.
        /// connString is only parsed, so a malformed one still fails through the catch.
        /// </summary>
        public async Task<ActionResponse> ExecuteCommonDBScript_TestAsync(string connString)
        {
            try
            {
                string dbName = connString.Split(";")[2].Split("=")[1];
                string pswd = connString.Split(";")[4].Split("=")[1];

                string textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:CommonDB"];
                string query = System.IO.File.ReadAllText(Directory.GetCurrentDirectory() + textFilePath);

                var result = await DependencyConfig.Resolve<IDbContext>().ExecuteScalarAsync<string>(new ConnectionInfo() { DatabaseId = "-2" }, query, InstructionType.Text);

                return ActionResponse.CreateSuccessResponse("Common DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        public async Task<ActionResponse> CreateTemplateDBAsync(string connString)
        {
            // Uses database id "0" with no prefix and no XML file path.
            return await CreateTemplateDBAsync(connString, "0", "", "");
        }

        /// <summary>
        /// Builds a RegisterTenantUser from fixed test values plus the caller's database id, prefix
        /// and XML path. It validates the object before anything is registered, then passes it to
        /// RegisterFirstTemplateTenantAsync. Validation errors are returned with their Errors
        /// collection. Registration errors are returned with their code and message.
        /// </summary>
        public async Task<ActionResponse> CreateTemplateDBAsync(string connString, string databaseId, string prefix , string xmlPath)
        {
            var identity = new AppIdentity("", 0);
            var request = new ActionRequest { Identity = identity };
            try
            {
                // The literal (a placeholder) fails the password rule; TemplateSettings:AdminPassword sets it.
                var password = ConfigurationRegistry.Configuration["TemplateSettings:AdminPassword"] ?? "<admin-password>";
                var contactnumber = "123456789";
                var dbName = connString.Split(";")[2].Split("=")[1];
                // Convert.ToInt32 throws on a non-numeric databaseId such as "abc", and the catch
                // below turns that into an error response.
                var requestObj = new RegisterTenantUser("", password, contactnumber, Convert.ToInt32(databaseId))
                {
                    FirstName = "Test",
                    LastName = "User",
                    ContactNumber = "123456789",
                    Email = dbName + "@tenant.example",
                    TenantName = "Test_Tenant",
                    TenantId = Convert.ToInt32(databaseId),
                    IndustryId = 0,
                    IndustryName = "Test_Industry",
                    IsDefaultData = true,
                    IndustryTenantId = 0,
                    IsImportApp = true,
                    Prefix = prefix,
                    XmlFilePath= xmlPath
                };
                // Validation runs before registration, so a request that breaks its rules, such as
                // the placeholder password, stops here with no registration call.
                var validatereq = requestObj.Validate(request);
                if (validatereq.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(validatereq.Code, validatereq.Errors);
                }
                var result = await RegisterFirstTemplateTenantAsync(request, requestObj);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(result.Code, result.Message);
                }
                return ActionResponse.CreateSuccessResponse("DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }
        /// <summary>
        /// Does the same as the connection-string template overload but uses tenant id 0 and
        /// registers through RegisterFirstTemplateTenant_ApiAsync. The prefix comes from after the
        /// first '&amp;' in the connection string.
        /// </summary>
        public async Task<ActionResponse> CreateTemplateDB_ApiAsync(string connString)
        {
            var identity = new AppIdentity("", 0);
            var request = new ActionRequest { Identity = identity };
            try
            {
                // The literal (a placeholder) fails the password rule; TemplateSettings:AdminPassword sets it.
                var password = ConfigurationRegistry.Configuration["TemplateSettings:AdminPassword"] ?? "<admin-password>";
                var contactnumber = "123456789";
                var dbName = connString.Split(";")[2].Split("=")[1];
                // For ...;Database=tpl;User=u;Password=pw&pre this gives prefix pre. A string
                // without '&' throws and ends in the catch. The '&' part stays inside the fifth
                // ';'-segment.
                var prefix = connString.Split("&")[1];
                var requestObj = new RegisterTenantUser("", password, contactnumber, 0)
                {
                    FirstName = "Test",
                    LastName = "User",
                    Email = dbName + "@tenant.example",
                    TenantName = "Test_Tenant",
                    TenantId = 0,
                    IndustryId = 0,
                    IndustryName = "Test_Industry",
                    IsDefaultData = true,
                    IndustryTenantId = 0,
                    IsImportApp = true,
                    Prefix = prefix
                };
                var validatereq = requestObj.Validate(request);
                if (validatereq.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(validatereq.Code, validatereq.Errors);
                }
                var result = await RegisterFirstTemplateTenant_ApiAsync(request, requestObj);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(result.Code, result.Message);
                }
                return ActionResponse.CreateSuccessResponse("DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        /// <summary>
        /// Needs no connection string. tenantDbName serves as both the test email's local part and
        /// TemplateDbName, and the caller chooses isImportApp. No prefix or XML path is set before
        /// registration through RegisterFirstTemplateTenantAsync.
        /// </summary>
        public async Task<ActionResponse> CreateTemplateDBAsync(string tenantDbName, bool isImportApp)
        {
            var identity = new AppIdentity("", 0);
            var request = new ActionRequest { Identity = identity };
            try
            {
                var requestObj = new RegisterTenantUser("", ConfigurationRegistry.Configuration["TemplateSettings:AdminPassword"] ?? "<admin-password>", "123456789", 0)
                {
                    FirstName = "Test",
                    LastName = "User",
                    ContactNumber = "123456789",
                    Email = tenantDbName + "@tenant.example",
                    TenantName = "Test_Tenant",
                    TenantId = 0,
                    IndustryId = 0,
                    IndustryName = "Test_Industry",
                    IsDefaultData = true,
                    IndustryTenantId = 0,
                    IsImportApp = isImportApp,
                    TemplateDbName = tenantDbName
                };
                var validatereq = requestObj.Validate(request);
                if (validatereq.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(validatereq.Code, validatereq.Errors);
                }
                var result = await RegisterFirstTemplateTenantAsync(request, requestObj);
                if (result.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse(result.Code, result.Message);
                }
                return ActionResponse.CreateSuccessResponse("DB Created Successfully", null);

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }


    }
}
