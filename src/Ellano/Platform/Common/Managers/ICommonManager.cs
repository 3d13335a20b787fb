using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;

namespace Ellano.Platform.Common.Managers
{
    /// <summary>
    /// Provide implementation for the methods defined to manage settings
    /// </summary>
    public interface ICommonManager : Ellano.Platform.Managers.IManager, IResolvable
    {
        /// <summary>
        /// This method creates the Common DB for the server on a one time basis, which is used to allocate tenant for trynow.
        /// <para>Creates an empty database for the server on a one time basis, which is used to allocate tenant for trynow.</para>
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user information object, for this operation it will be carry dummy data because this method is used to create empty db</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> AllocateEmptyTenantForTryNowAsync(ActionRequest request, Requests.RegisterTenantUser userObj);

        /// <summary>
        /// This method creates the Common DB for the server on a one time basis.
        /// <para>Creates an empty database for the server on a one time basis.</para>
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user information object, for this operation it will be carry dummy data because this method is used to create empty db</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> AllocateEmptyTenantAsync(ActionRequest request, Requests.RegisterTenantUser userObj);

        /// <summary>
        /// This method creates the Common data in DB for the server on a one time basis, which is used to allocate tenant for trynow
        /// <para>Creates an empty database for the server</para>
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user information object, for this operation it will be carry dummy data because this method is used to create empty db</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> RegisterEmptyTenantAsync(ActionRequest request, Requests.RegisterTenantUser userObj);


        /// <summary>
        /// This method save common db related stuff for the server on a one time basis
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user information object, for this operation it will be carry dummy data because this method is used to create empty db</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse<RegisteredTenantUser>> SaveCommonDBDataAsync(ActionRequest request, Requests.RegisterTenantUser userObj);


        /// <summary>
        /// This method Creates the Template DB with all the required data for a initial tenant.
        /// <para>Creates and empty tenant template db with communication and other nessasary tables and data on a one time basis</para>
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user information object, for this operation it will be carry dummy data because this method is used to create empty db</param>
        /// <returns>ActionResponse will be returned from this method</returns>
        Task<ActionResponse> RegisterFirstTemplateTenantAsync(ActionRequest request, Requests.RegisterTenantUser userObj);


        /// <summary>
        /// This method Creates the Template DB with all the required data for a initial tenant.
        /// <para>Creates and empty tenant template db with communication and other nessasary tables and data on a one time basis</para>
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user information object, for this operation it will be carry dummy data because this method is used to create empty db</param>
        /// <returns>ActionResponse will be returned from this method</returns>
        Task<ActionResponse> RegisterFirstTemplateTenant_TestAsync(ActionRequest request, Requests.RegisterTenantUser userObj);
        /// <summary>
        /// This method refreshes provider details in all the Tenants
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="TenantId">This is the Tenant id for whom info has to be refreshed</param>
        /// <returns>Action response will be returned from this method</returns>

        Task<ActionResponse> RefreshProvidersAsync(ActionRequest request, long TenantId);


        /// <summary>
        /// Runs for the single tenant given by TenantId, next to RefreshProvidersAsync, which takes
        /// the same parameters. The result carries no payload, so the caller learns only whether
        /// the call succeeded.
        /// </summary>
        Task<ActionResponse> Proc_DocTypeRefreshAsync(ActionRequest request, long TenantId);
        /// <summary>
        /// Saves the Template database.
        /// TemplateDb has the latest version of Ellano Code.
        /// And When a new Tenant is created, they will get the TemplateDB as their default db.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="OldDbCode"></param>
        /// <returns></returns>
        Task<ActionResponse<Tenant>> SaveTemplateDBAsync(ActionRequest request, Requests.User obj, string OldDbCode);




        /// <summary>
        /// OldDbCode names the existing database the call acts on. Like the other template calls it
        /// returns the Tenant, not just a status.
        /// </summary>
        Task<ActionResponse<Tenant>> DropFkConstraintsAsync(ActionRequest request, Requests.User obj, string OldDbCode);




        /// <summary>
        /// Creates Template Database which has the latest version of the Database for the Ellano Code.
        /// New Tenants are created with this template Database as their default database.
        /// </summary>
        /// <param name="connString"> connString is the connection is used to create new db</param>
        /// <returns></returns>
        Task<ActionResponse> CreateTemplateDB_ApiAsync(string connString);

        /// <summary>
        /// This method update common DB with latest code changes and structures
        /// </summary>
        /// <param name="connString">connString is the connection is used to insert the data into common DB</param>
        /// <returns>This return the action response object</returns>
        Task<ActionResponse> ExecuteCommonDBScript_ApiAsync(string connString);

        /// <summary>
        /// this method gives all the connected tenant configured for the user
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <returns>This returns the action response</returns>
        Task<ActionResponse<List<Common.Infos.UserConnectedTenant>>> RefreshConnectedTenantsAsync(ActionRequest request);

        /// <summary>
        /// This method Inserts data in to the common_db for the TryNow! tenants and registered tenants.
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="userObj">This is the registered tenant user object to insert data into the common_db</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> SaveDefaultDataAsync(ActionRequest request, Requests.RegisterTenantUser userObj);

        /// <summary>
        /// This method is used to update/save data to the common_db
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="obj">This is the registered tenant user information object, to update tenant details in DB</param>
        /// <returns>Tenant information will be returned from this method</returns>
        Task<ActionResponse<Tenant>> UpdateTenantDataAsync(ActionRequest request, Requests.User obj);

        /// <summary>
        /// Takes a Requests.User like UpdateTenantDataAsync but returns no payload. Only the
        /// success flag of the response is available to the caller.
        /// </summary>
        Task<ActionResponse> Proc_TemplateDbInsertsAsync(ActionRequest request, Requests.User obj);
        /// <summary>
        /// XmlPath is a file path string, not XML content. The matching CreateTemplateDBAsync
        /// overload likewise takes an xmlPath for import.
        /// </summary>
        Task<ActionResponse> ExecuteAppImportAsync(ActionRequest request, string XmlPath);
        /// <summary>
        /// Registers a new tenant.
        /// Creates the necessary log. This saves the passed on connection details also in the log
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Returns the LogId as the ResultObject</returns>
        Task<ActionResponse<string>> SaveTenantCreationLogAsync(ActionRequest request, ExpandoObject obj);


        /// <summary>
        /// Registers a new tenant.
        /// Creates Database from the Template Database
        /// Inserts data into the CommonDB passed in connection string.
        /// </summary>
        /// <param name="providerObject"></param>
        /// <returns></returns>
        Task<ActionResponse> CreateTenantAsync(ActionRequest request, ExpandoObject providerObject);





        /// <summary>
        /// Get the tenant details for the specified tenant id.
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="TenantId"></param>
        /// <returns></returns>
        Task<SelectResponse<Tenant>> GetTenantAsync(SelectRequest srequest, long TenantId);



        /// <summary>
        /// This method fetches the specified tenant defined in the TenantName.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <param name="TenantName">This is the TenantName of the tenant that is to be fetched from the database.</param>
        /// <returns>Output would provide the detail of the specified tenant alone</returns>
        Task<SelectResponse<Tenant>> GetTenantByNameAsync(SelectRequest request, string TenantName);
        /// <summary>
        /// This methods fetches the list of tenants that are available
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <returns>This would provide the list of tenants satisfying the criteria provided in the request object</returns>
        Task<SelectResponse<List<Tenant>>> GetTenantsAsync(SelectRequest request);
        /// <summary>
        /// This method fetches the secondary tenant.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <returns>Output would provide the detail of the specified tenant alone</returns>
        ///ONLY USED IN DEV PURPOSE
        Task<SelectResponse<Tenant>> GetSecondaryTenantAsync(SelectRequest request);

        /// <summary>
        /// This action provides the save functionality of the Tenant object. If the table details are passed, then the user will be saved along with the table details. And if the WorkflowId property in the obj is less than zero, it treated as new user, else the user is updated in the database.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="obj">This is the tenant object that has to be saved in the database. </param>
        /// <returns>The Tenant information would be returned as response</returns>
        Task<ActionResponse<Tenant>> SaveCommonTenantAsync(ActionRequest request, Requests.Tenant obj);
        /// <summary>
        /// This actions saves the specified database name in the common tenant. It will not validate the database code. Hence it is our responsibilty to ensure that the code is proper.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="TenantId">Tenant id for which the database code has to be updated</param>
        /// <param name="DbCode">The database code to be updated in the tenant</param>
        /// <returns>Output object would provide no data but whether the action has successfully completed or not is updated in the response</returns>
        Task<ActionResponse> UpdateDbCodeAsync(ActionRequest request, long TenantId, string DbCode);

        /// <summary>
        /// This method gets an assigned/not assigned tenant.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="Allocated">Defines if the tenant is assigned or not</param>
        /// <returns>Output would provide the tenant whether it is assigned/not assigned</returns>
        Task<SelectResponse<AllocatedTenant>> GetAllocateTenantAsync(SelectRequest request, bool Allocated);

        /// <summary>
        /// This action provides the save functionality of the tenant setting object. If the table details are passed, then the user will be saved along with the table details. And if the WorkflowId property in the obj is less than zero, it treated as new Setting, else the Setting is updated in the database.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="obj">This is the tenant setting object that has to be saved in the database. </param>
        /// <returns>The Setting information would be returned as response</returns>
        Task<ActionResponse<TenantSetting>> SaveTenantSettingsAsync(ActionRequest request, Requests.TenantSetting obj);

        /// <summary>
        /// This method fetches the specified tenant setting defined for the key.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <param name="settingname">This is the Keyname of the tenant  setting that is to be fetched from the database.</param>
        /// <param name="TenantId">Specifies the tenant for which the setting has to be fetched.</param>
        /// <returns>Output would provide the detail of the specified tenant setting alone</returns>
        Task<SelectResponse<TenantSetting>> GetTenantSettingAsync(SelectRequest request, string settingname, long TenantId);


        /// <summary>
        /// This action provides the save functionality of the UserTenant object. If the table details are passed, then the user will be saved along with the table details. And if the WorkflowId property in the obj is less than zero, it treated as new user, else the user is updated in the database.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="obj">This is the userTenant object that has to be saved in the database. </param>
        /// <returns>The UserTenant information would be returned as response</returns>
        Task<ActionResponse<UserTenant>> SaveUserTenantAsync(ActionRequest request, Requests.UserTenant obj);

        /// <summary>
        /// This method saves user tenant for shared users while adding relationships, removing relationships and also during approval
        /// </summary>
        /// <param name="arequest">Defines the request object that has information about the user of the IT application and who could verify the user's access rights.</param>
        /// <param name="TenantId">This is the tenant of the user who would be provided access with the shared tenants</param>
        /// <param name="UserName">This is the name of the user to whom the shared tenant are to be configured</param>
        /// <returns></returns>
        Task<ActionResponse> SaveSharedUserTenantsAsync(ActionRequest arequest, long TenantId, string UserName);
        /// <summary>
        /// This method fetches the default user tenant of the specified user.
        /// </summary>
        /// <param name="srequest">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <param name="EllanoId">This is the id of the user whose default user tenant is to be fetched from the database.</param>
        /// <returns>Output would provide the detail of the specified UserTenant alone</returns>
        /// 
        Task<SelectResponse<UserTenant>> GetDefaultUserTenantAsync(SelectRequest srequest, string EllanoId);
        /// <summary>
        /// Overload that looks up a user tenant by its own numeric id. The next overload looks it
        /// up by the pair of tenant id and ellano id instead.
        /// </summary>
        Task<SelectResponse<UserTenant>> GetUserTenantAsync(SelectRequest srequest, long UserTenantId);


        /// <summary>
        /// Looks up the link for one user in one tenant. Both tenantid and ellanoid identify the
        /// row, so pass the pair together.
        /// </summary>
        Task<SelectResponse<UserTenant>> GetUserTenantAsync(SelectRequest srequest, long tenantid, string ellanoid);

        /// <summary>
        /// Marks TenantId as the default tenant for the user EllanoId. GetDefaultUserTenantAsync
        /// reads that default back with the same EllanoId.
        /// </summary>
        Task<ActionResponse> SetTenantAsDefaultAsync(ActionRequest request, long TenantId, string EllanoId);
        /// <summary>
        /// This method fetches the list of connected tenants that are available
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <returns>This would provide the list of tenants satisfying the criteria provided in the request object</returns>
        Task<SelectResponse<List<ConnectedTenant>>> GetConnectedTenantsAsync(SelectRequest request);

        /// <summary>
        /// This action provides the save functionality of the ConnectedTenant object. If the table details are passed, then the user will be saved along with the table details. And if the WorkflowId property in the obj is less than zero, it treated as new  ConnectedTenant, else the ConnectedTenant is updated in the database.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user of the IT application and who could verify the user's access details.</param>
        /// <param name="obj">This is the ConnectedTenant object that has to be saved in the database. </param>
        /// <returns>The ConnectedTenant information would be returned as response</returns>
        Task<ActionResponse<ConnectedTenant>> SaveConnectedTenantAsync(ActionRequest request, Requests.ConnectedTenant obj);

        /// <summary>
        /// Method changes the status of the device registered for the user
        /// </summary>
        /// <param name="arequest">defines the information of the requesting user</param>
        /// <param name="deviceuniqueid">Id of the target device</param>
        /// <param name="status">Status to be set for the device</param>
        /// <returns>true if operation is successful else false</returns>
        Task<ActionResponse> ChangeUserDeviceStatusAsync(ActionRequest arequest, string deviceuniqueid, Data.RowStatus status);

        /// <summary>
        /// Method that gets the list of devices connected through Signalr
        /// </summary>
        /// <param name="request">defines the details of the user connecting over theapi</param>
        /// <returns>the list of supported device for the user</returns>
        Task<System.Collections.Generic.IEnumerable<Common.Infos.UserDevice>> GetUserDevicesAsync(SelectRequest request, string EllanoId);
        /// <summary>
        /// Method that retrieves the user device details provided the device id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="DeviceUniqueId"></param>
        /// <returns></returns>
        Task<SelectResponse<UserDevice>> GetUserDeviceAsync(SelectRequest request, string DeviceUniqueId);
        /// <summary>
        /// Method that deletes the userdevices registered for the user and cleans the references as well
        /// It is used for logging off the user from all devices as well
        /// </summary>
        /// <param name="request">defines the details of the requesting user</param>
        /// <param name="EllanoId"></param>
        /// <returns>Response of the user device deletion</returns>
        Task<ActionResponse> DeleteUserDevicesAsync(ActionRequest request, string EllanoId);

        /// <summary>
        /// This method will refresh the ProviderId field to system settings for this particular tenant
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> RefreshDefaultSettingProvidersAsync(ActionRequest request);



        /// <summary>
        /// This Method gets the Setting based on the UniqueKey.
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="UniqueKey">This is the Setting Id to filter the Setting</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<SelectResponse<Setting>> GetSettingByKeyAsync(SelectRequest request, string UniqueKey);

        /// <summary>
        /// This method creates/Update new Tenant
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="DbName">This is the database name for newly created tenant database name</param>
        /// <param name="ServerPassword">This is the database password for creating new tenant database</param>
        /// <returns>This will return ActionResponse Object </returns>
        Task<ActionResponse> CreateNewDatabaseAsync(ActionRequest request, string DbName, string ServerPassword);



        /// <summary>
        /// This method creates a new Database for a tenant, [coking] wit teh full db creation
        /// </summary>
        /// <param name="request">ActionRequest to track the requesting user</param>
        /// <param name="obj">This is the tenant information in which the code for the new tenant database is to be updated.</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse<Tenant>> CreateNewDatabaseForTenantAsync(ActionRequest request, Requests.Tenant obj);

        /// <summary>
        /// Overload without a database name. The overload below takes dbName explicitly when the
        /// name must be chosen by the caller.
        /// </summary>
        Task<ActionResponse> CreateCommonDbAsync(string connString);

        /// <summary>
        /// This method creates Common DB for the tenant.
        /// </summary>
        /// <param name="connString">This is the connection string for Database to be create the common_db .</param>
        /// <param name="dbName">This is Database name</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> CreateCommonDbAsync(string connString, string dbName);
        /// <summary>
        /// This method creates Template DB for the tenant.
        /// </summary>
        /// <param name="connString">connString is the connection is used to create new db .</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> CreateTemplateDBAsync(string connString);

        /// <summary>
        /// This method creates Template DB for the tenant.
        /// </summary>
        /// <param name="connString">Connection string to create db with.</param>
        /// <param name="databaseId">Name of the database that is to be created</param>
        /// <param name="prefix">Prefix to be appended after the name of the database, shortcode in case else random string</param>
        /// <param name="xmlPath">The xml file path from which data is to be imported.</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> CreateTemplateDBAsync(string connString, string databaseId, string prefix, string xmlPath);
        /// <summary>
        /// This method creates Template DB for the tenant.
        /// </summary>
        /// <param name="tenantDbName">Database name</param>
        /// <param name="isImportApp">Whether the app is to be imported</param>
        /// <returns>Action Response will be returned from this method</returns>
        Task<ActionResponse> CreateTemplateDBAsync(string tenantDbName, bool isImportApp);

        /// <summary>
        /// This method update common DB with latest code changes and structures
        /// </summary>
        /// <param name="connString">connString is the connection is used to insert the data into common DB</param>
        /// <returns>This return the action response object</returns>
        Task<ActionResponse> ExecuteCommonDBScriptAsync(string connString);
        /// <summary>
        /// Same as the single-argument ExecuteCommonDBScriptAsync, plus databaseId to name the
        /// target database. This matches the databaseId parameter of CreateTemplateDBAsync.
        /// </summary>
        Task<ActionResponse> ExecuteCommonDBScriptAsync(string connString, string databaseId);
        /// <summary>
        /// This method update common DB with latest code changes and structures
        /// </summary>
        /// <param name="connString">connString is the connection is used to insert the data into common DB</param>
        /// <returns>This return the action response object</returns>
        Task<ActionResponse> ExecuteCommonDBScript_TestAsync(string connString);

        /// <summary>
        /// Gets the list of tenants with whom the current user is configured.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user accepting the datatow details from the database, which enables datafilters etc. on this based on the user who is accessing</param>
        /// <param name="EllanoId">Id of the user</param>
        /// <returns>Tenant list details, which is the result of the select request.</returns>
        Task<SelectResponse<List<UserTenant>>> GetUserTenantsAsync(SelectRequest request, string EllanoId);
        /// <summary>
        /// Gets the tenant list to which the user can be configured to specific db logins.Used for integration login.
        /// </summary>
        /// <param name="srequest">Defines the details of the user</param>
        /// <param name="ellanoid">User id of the user</param>
        /// <returns>List of tenants</returns>
        Task<SelectResponse<List<Tenant>>> GetUserTenantsToSwitchAsync(SelectRequest srequest, string ellanoid);
        /// <summary>
        /// Gets the tenant list to which the user is shared tenants.
        /// </summary>
        /// <param name="srequest">Defines the details of the user</param>
        /// <param name="ellanoid">User id of the user</param>
        /// <returns>List of tenants</returns>
        Task<SelectResponse<List<Tenant>>> GetSharedTenantsToSwitchAsync(SelectRequest srequest, string ellanoid);

        /// <summary>
        /// Gets a specific connected tenant
        /// </summary>
        /// <param name="request">Request object containing details of the requesting user</param>
        /// <param name="ParantTenantId">The current tenant id</param>
        /// <param name="ChildTenantId">The connected tenant id for which the configuration is to be sought</param>
        /// <returns>Details of the connected tenant.</returns>
        Task<SelectResponse<ConnectedTenant>> GetConnectedTenantAsync(SelectRequest request, long ParantTenantId, long ChildTenantId);

        /// <summary>
        /// Overload without a parent id. Only the child tenant is given, so the parent has to come
        /// from the request context, unlike the overload above, which takes ParantTenantId
        /// explicitly.
        /// </summary>
        Task<SelectResponse<ConnectedTenant>> GetConnectedTenantAsync(SelectRequest srequest, long childTenantId);
        /// <summary>
        /// Returns the list for an explicit ParentTenantId. The overload taking only the request
        /// returns the list without naming a parent.
        /// </summary>
        Task<SelectResponse<List<ConnectedTenant>>> GetConnectedTenantsAsync(SelectRequest request, long ParentTenantId);

        /// <summary>
        /// This method sets the authorization token for the current tenant.
        /// </summary>
        /// <param name="request">Defines the request object that has information about the user setting the token.</param>
        /// <param name="EllanoId">Unid of the tenant</param>
        /// <param name="TenantId">UserId of the tenant</param>
        /// <param name="AuthToken">AuthToken to be set against the tenant</param>
        /// <returns>Tenant details</returns>
        Task<ActionResponse<Tenant>> SaveTokenAsync(ActionRequest request, string EllanoId, long TenantId, string AuthToken);
        /// <summary>
        /// Checks if a valid support user session is opened.
        /// </summary>
        /// <param name="srequest">Defines the details of the user</param>
        /// <param name="SessionId">Id of the session opened.</param>
        /// <returns>Support User details</returns>
        Task<SelectResponse<SupportUser>> GetSupportUserAsync(SelectRequest srequest, string SessionId);
        /// <summary>
        /// Saves the user info in the support users table.
        /// </summary>
        /// <param name="arequest">Defines the info of rbac user</param>
        /// <param name="obj">Defines the info of support user</param>
        /// <returns>Support user session</returns>
        Task<ActionResponse<SupportUser>> SaveSupportUsersAsync(ActionRequest arequest, Requests.SupportUser obj);
        /// <summary>
        /// Here we will get all the tenants where cross tenant login activated for support user
        /// </summary>
        /// <param name="srequest">Defines the details of the user accessing the information</param>
        /// <returns>List of tenant </returns>

        Task<SelectResponse<UserConnectedTenant>> GetSupportEnableConnectedTenantAsync(SelectRequest srequest);
        /// <summary>
        /// get the list of support users ellanos
        /// </summary>
        /// <param name="srequest">Defines the details of user info who is currently accessing the system</param>
        /// <param name="ellanoid">Id of the user</param>
        /// <returns>List of support user details</returns>
        Task<SelectResponse<SupportUser>> GetSupportUsersAsync(SelectRequest srequest, string ellanoid);
        /// <summary>
        /// For displaying all the tenant for login with nick name
        /// </summary>
        /// <param name="srequest">Get the current tenant id and ellanoid</param>
        /// <param name="tenantid">Id of the tenant</param>
        /// <param name="ellanoid">Id of the user</param>
        /// <returns>List of all the tenant for the user with the nick names.</returns>
        Task<SelectResponse<UserTenant>> GetUserTenantsNewAsync(SelectRequest srequest, long tenantid, string ellanoid);


        /// <summary>
        /// Returns a single UserConnectedTenant, not a list, for the given child tenant.
        /// </summary>
        Task<SelectResponse<UserConnectedTenant>> GetUserConnectedTenantAsync(SelectRequest srequest, long childTenantId);

        /// <summary>
        /// DomainUrl selects the settings. The result is a list, so one URL can match more than one
        /// Domainsettings entry.
        /// </summary>
        Task<SelectResponse<List<Domainsettings>>> GetDomainSettingsAsync(SelectRequest request, string DomainUrl);
        /// <summary>
        /// This method gives us the ability to execute the follow-up functions for each child tenants connected to the parent tenant. It execute asynchronously and returns the result asynchronously.
        /// </summary>
        /// <param name="function">This provides the function to be executed as a delegate. This function should have only the request and the ResultObject types as the parameters and object would be provided to theat function.</param>
        /// <param name="rquest">request object provides the token generated with the claims containing information about the user who is executing the request</param>
        /// <returns>Summarized Action Response. This method ignores indivisual responses and creates a consolidated result with any overall failure state in the returning action response.</returns>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync(Func<ActionRequest, Task<ActionResponse>> function, ActionRequest rquest);
        /// <summary>
        /// This method gives us the ability to execute the follow-up functions for each child tenants connected to the parent tenant. It execute asynchronously and returns the result asynchronously.
        /// </summary>
        /// <param name="function">This provides the function to be executed as a delegate. This function should have only the request and the ResultObject types as the parameters and object would be provided to theat function.</param>
        /// <param name="rquest">request object provides the token generated with the claims containing information about the user who is executing the request</param>
        /// <param name="processinfo">Background process information</param>
        /// <returns>Summarized Action Response. This method ignores indivisual responses and creates a consolidated result with any overall failure state in the returning action response.</returns>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(Func<ActionRequest, T1, Task<ActionResponse>> function, ActionRequest rquest, T1 obj, string processinfo);

        /// <summary>
        /// Same as the overload without concurrency, plus concurrency to bound how many child
        /// tenants run at once. Choose the value with the database load in mind, since each run
        /// acts on a tenant.
        /// </summary>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(Func<ActionRequest, T1, Task<ActionResponse>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency);
        /// <summary>
        /// Adds clustercode to the concurrency overload so the run can be tied to one cluster. The
        /// result is still the single consolidated ActionResponse.
        /// </summary>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1>(Func<ActionRequest, T1, Task<ActionResponse>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency, string clustercode);

        /// <summary>
        /// This method gives us the ability to execute the follow-up functions for each child tenants connected to the parent tenant. It execute asynchronously and returns the result asynchronously.
        /// </summary>
        /// <param name="function">This provides the function to be executed as a delegate. This function should have only the request and the ResultObject types as the parameters and object would be provided to theat function.</param>
        /// <param name="rquest">request object provides the token generated with the claims containing information about the user who is executing the request</param>
        /// <returns>Summarized Action Response. This method ignores indivisual responses and creates a consolidated result with any overall failure state in the returning action response.</returns>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1, T2>(Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, ActionRequest rquest, T1 obj, string processinfo);
        /// <summary>
        /// Variant for delegates that return ActionResponse&lt;T2&gt;. The typed per-tenant results
        /// are not passed through, and the method still returns an untyped ActionResponse.
        /// </summary>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1, T2>(Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency);
        /// <summary>
        /// Same as the overload above, plus clustercode. With both concurrency and clustercode
        /// given, this is the most specific form of the typed-delegate variant.
        /// </summary>
        Task<ActionResponse> ExecuteForAllChildTenantsAsync<T1, T2>(Func<ActionRequest, T1, Task<ActionResponse<T2>>> function, ActionRequest rquest, T1 obj, string processinfo, int concurrency, string clustercode);

        /// <summary>
        /// This method saves the process and logs details about the process whenever anything that is to be triggered on all tenants or all users is initiated.
        /// The process is saved as pending initially and updated with details overtime.
        /// </summary>
        /// <param name="arequest">Defines the requesting user details withing the action request</param>
        /// <param name="process">Provides the process information to be saved by this method in an asynchronous manner</param>
        /// <returns>The summary action response object</returns>
        Task<ActionResponse<ParentProcess>> SaveParentProcessAsync(ActionRequest arequest, Requests.Process process);
        /// <summary>
        /// Child counterpart of SaveParentProcessAsync. It takes the same Requests.Process shape
        /// but returns a ChildProcess.
        /// </summary>
        Task<ActionResponse<ChildProcess>> SaveChildProcessAsync(ActionRequest arequest, Requests.Process process);

        /// <summary>
        /// processid is a string key, not a numeric id. Use the same value that
        /// SaveParentProcessAsync returned.
        /// </summary>
        Task<SelectResponse<ParentProcess>> GetParentProcessAsync(SelectRequest arequest, string processid);
        /// <summary>
        /// Fetches one child process by its string id. GetChildProcessByParentAsync fetches every
        /// child of a parent instead.
        /// </summary>
        Task<SelectResponse<ChildProcess>> GetChildProcessAsync(SelectRequest arequest, string processid);
        /// <summary>
        /// Here processid is the id of the parent process, and the result lists its children.
        /// </summary>
        Task<SelectResponse<List<ChildProcess>>> GetChildProcessByParentAsync(SelectRequest arequest, string processid);

        /// <summary>
        /// Generates the session key for the link generated before - for auto login.
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="TenantName"></param>
        /// <returns></returns>
        Task<SelectResponse<string>> GenerateSessionAsync(SelectRequest srequest, string TenantName);

        /// <summary>
        /// Gets the time bound auth token for the help link documents stored in the documents folders
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="TenantName"></param>
        /// <returns></returns>
        Task<SelectResponse<string>> GetStaticTokenAsync(SelectRequest srequest, string TenantName);
        /// <summary>
        /// Returns a plain bool rather than a SelectResponse, so no error details reach the caller;
        /// only the answer for TenantId does.
        /// </summary>
        Task<bool> IsSkipMobileNumberValidationEnabled(SelectRequest srequest, long TenantId);
    }
}
