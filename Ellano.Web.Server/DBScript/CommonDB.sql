-- DBScriptPath:CommonDB. Run by CommonManager.ExecuteCommonDBScriptAsync on the new common database
-- (id "0"). Tables: the ICommonEntity entities (property = column, BaseEntity audit columns)
-- plus the columns that the common Infos' GetQuery() and the code's raw SQL read.
-- RegisterFirstTemplateTenantAsync calls proc_createnewdatabase on this database for the template
-- tenant's database, so it is defined here as in CreateDBProcedure.sql.
create extension if not exists dblink;

create or replace procedure proc_createnewdatabase(dbname text, pswd text)
language plpgsql
as $$
begin
    if not exists (select 1 from pg_database where datname = dbname) then
        perform dblink_exec(
            format('host=%s port=%s dbname=%s user=%s password=%s',
                   coalesce(host(inet_server_addr()), 'localhost'), coalesce(inet_server_port(), 5432),
                   '''' || replace(replace(current_database(), '\', '\\'), '''', '\''') || '''',
                   '''' || replace(replace(current_user, '\', '\\'), '''', '\''') || '''',
                   '''' || replace(replace(coalesce(pswd, ''), '\', '\\'), '''', '\''') || ''''),
            format('create database %I', dbname));
    end if;
end
$$;

create table if not exists ellanocommon_connectedtenants (
    connectedtenantid bigserial primary key,
    parenttenantid bigint default 0,
    childtenantid bigint default 0,
    lobs text,
    portals text,
    lastsynceddate timestamp default now(),
    supportenabled boolean default false,
    supportname text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_devicetypes (
    devicetypeid bigint primary key,
    devicetypename text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_domains (
    domainid bigserial primary key,
    domainurl text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_domainsettings (
    domainsettingid bigserial primary key,
    domainid bigint default 0,
    settingtypeid bigint default 0,
    settingvalue text,
    settingvalue1 text,
    settingvalue2 text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_industries (
    industryid bigserial primary key,
    industryname text,
    description text,
    uniqueid text,
    filepath text,
    appuniquekeys text,
    isdefaultdata boolean default false,
    industrytenantid bigint default 0,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_onlineusers (
    onlineuserid bigserial primary key,
    connectionid text,
    ellanoid text,
    userid bigint default 0,
    username text,
    usertenantid bigint default 0,
    sessionid text,
    fromdate timestamp default now(),
    todate timestamp default now(),
    usertype text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_otps (
    otpid bigserial primary key,
    encrytedotp text,
    otpvalidatedate timestamp default now(),
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_settings (
    settingid bigserial primary key,
    settingkey text,
    settingname text,
    settingvalue text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_settingtypes (
    settingtypeid bigserial primary key,
    settingtypename text,
    "index" integer default 0,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_signups (
    signupid bigserial primary key,
    firstname text,
    lastname text,
    email text,
    contactnumber text,
    passwordhash text,
    tenantname text,
    tenantshortcode text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_supportusers (
    supportuserid bigserial primary key,
    userid bigint default 0,
    ellanoid text,
    staticlisturl text,
    staticcreateurl text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_tenants (
    tenantid bigserial primary key,
    tenantname text,
    shortcode text,
    ellanoid text,
    rdbconstr text,
    adbconstr text,
    nsdbconstr text,
    rdbversion numeric default 0,
    adbversion numeric default 0,
    nsdbversion numeric default 0,
    dbcode integer default 0,
    assignedtenantid bigint default 0,
    adminauthtoken text,
    baseuri text,
    industryid bigint default 0,
    serviceid integer default 0,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    clustercode text
);

create table if not exists ellanocommon_tenantsettings (
    settingid bigserial primary key,
    settingname text,
    settingvalue text,
    refguid text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_userdevices (
    userdeviceid bigserial primary key,
    ellanoid text,
    deviceuniqueid text,
    devicename text,
    isdefault boolean default false,
    devicetypeid integer default 0,
    token text,
    appid text,
    refguid text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_users (
    userid bigserial primary key,
    email text,
    emailconfirmed boolean default false,
    contactnumber text,
    contactnumberconfirmed boolean default false,
    twofactorenabled boolean default false,
    lockoutenddate timestamp default now(),
    lockoutenabled boolean default false,
    accessfailedcount integer default 0,
    username text,
    passwordhash text,
    securitystamp text,
    firstname text,
    lastname text,
    staticsession text,
    isanonymoususer boolean default false,
    primarytenantid bigint default 0,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0,
    secdataenabled text,
    sourcevalue text
);

create table if not exists ellanocommon_usertenants (
    usertenantid bigserial primary key,
    ellanoid text,
    isdefault boolean default false,
    secdataenabled boolean default false,
    totaltickets bigint default 0,
    pendingtickets bigint default 0,
    totalanswered bigint default 0,
    autologin boolean default false,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellanocommon_allocatedtenants (
    allocatedtenantid bigserial primary key,
    isallocated boolean default false,
    issuccess boolean default false,
    tenantname text
);

create table if not exists ellanocommon_sharedtenants (
    sharedtenantid bigserial primary key,
    fromtenantid bigint default 0,
    totenantid bigint default 0
);

create table if not exists ellanocommon_supporttenants (
    supporttenantid bigserial primary key,
    shortcode text,
    refguid text,
    skipnumbervalidation boolean default false
);

-- Read by the PgSql provider's DbContext.GetConnectionStrings for each tenant database.
alter table ellanocommon_tenants add column if not exists nsdbremoteconstr text;
-- Read by UserManager.GetUsersAsync (raw filter) and Infos.User.Property.IsPasswordEncrypt.
alter table ellanocommon_users add column if not exists ispasswordencrypt boolean default false;

-- Accounts and tenants (CommonManager): columns the common Infos filter on that the tables lacked
-- (Tenant.IsSecondaryTenant/IsTemplateDb, AllocatedTenant.TenantId, ConnectedTenant.IsEnabled), and
-- Proc_CreateTenantNewDatabase (CommonManager.CreateNewDatabaseForTenantAsync): a new tenant database
-- copied from the template tenant's.
alter table ellanocommon_tenants add column if not exists issecondarytenant boolean default false;
alter table ellanocommon_tenants add column if not exists istemplatedb boolean default false;
alter table ellanocommon_allocatedtenants add column if not exists tenantid bigint default 0;
alter table ellanocommon_connectedtenants add column if not exists isenabled integer default 1;
-- Account/GetSupportUserSession (CommonManager.GetSupportUserAsync) looks a support user up by its session id.
alter table ellanocommon_supportusers add column if not exists sessionid text;

create or replace procedure proc_createtenantnewdatabase(newdbname text, templatedbname text, serverpassword text)
language plpgsql
as $$
begin
    if not exists (select 1 from pg_database where datname = newdbname) then
        -- Any other session on the template (such as one a failed request left idle in a
        -- transaction) keeps it "accessed by other users" and the copy fails: end them first.
        perform pg_terminate_backend(pid) from pg_stat_activity where datname = templatedbname and pid <> pg_backend_pid();
        perform dblink_exec(
            format('host=%s port=%s dbname=%s user=%s password=%s',
                   coalesce(host(inet_server_addr()), 'localhost'), coalesce(inet_server_port(), 5432),
                   '''' || replace(replace(current_database(), '\', '\\'), '''', '\''') || '''',
                   '''' || replace(replace(current_user, '\', '\\'), '''', '\''') || '''',
                   '''' || replace(replace(coalesce(serverpassword, ''), '\', '\\'), '''', '\''') || ''''),
            format('create database %I template %I', newdbname, templatedbname));
    end if;
end
$$;
