-- DBScriptPath:TemplateDB. Run by CommonManager.RegisterFirstTemplateTenantAsync on the new tenant
-- database (id = tenant id, found through EllanoCommon_Tenants.RDbConStr). Tables: the SQL entities
-- (IEntity<long|int>) of the parts that are not common (property = column, BaseEntity audit columns,
-- __PkColumn = key, identity keys as serial), plus the columns and the entity-less tables that the
-- Infos' GetQuery() read. Procedures: the ones Proc_TemplateDbInsertsAsync and DocTypeManager call.
-- uuid_generate_v4() is used by the followers insert in BaseRepository.AddFollowersAsync.
create extension if not exists "uuid-ossp";

create table if not exists _db (
    dbid bigserial primary key,
    dbcode integer default 0,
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

create table if not exists ellano_actionproviders (
    actionproviderid bigserial primary key,
    actionname text,
    description text,
    uniqueid text,
    appliedapps text,
    controllerclass text,
    actionprovidertype integer default 0,
    actiontype integer default 0,
    isoptional boolean default false,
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

create table if not exists ellano_appconfigurations (
    appconfigurationid bigserial primary key,
    installedappid bigint default 0,
    settingname text,
    settingurl text,
    permission bigint default 0,
    linkwidgetid bigint default 0,
    uniqueid text,
    appconfigtype integer default 0,
    icon text,
    isdefault boolean default false,
    widgetid bigint default 0,
    installedappguid text,
    jsfunction text,
    ungrouped boolean default false,
    propertyindex bigint default 0,
    settingurltype integer default 0,
    settingdesignhtml text,
    formprimarycolumn text,
    dynamicjs text,
    description text,
    apppermissionid bigint default 0,
    linkappid bigint default 0,
    formsize integer default 0,
    linkdashboardid bigint default 0,
    linkdashboardgroupid bigint default 0,
    excludefromlock boolean default false,
    linkprocname text,
    groupname text,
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

create table if not exists ellano_appdependencies (
    appdependentid bigserial primary key,
    installedappid bigint default 0,
    dependentid bigint default 0,
    dependenttype integer default 0,
    appindex integer default 0,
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

create table if not exists ellano_appdoctyperelations (
    appdoctyperelationid bigserial primary key,
    appdoctypeid bigint default 0,
    doctypeid bigint default 0,
    docpropertyid bigint default 0,
    parentdoctypeid bigint default 0,
    parentdocpropertyid bigint default 0,
    indexnumber bigint default 0,
    primarykeycolumn text,
    parentrelationdocttypeid bigint default 0,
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

create table if not exists ellano_appdoctypes (
    appdoctypeid bigserial primary key,
    installedappid bigint default 0,
    doctypeid bigint default 0,
    "index" integer default 0,
    isdefault boolean default false,
    viewname text,
    refcolumn text,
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

create table if not exists ellano_appgroups (
    appgroupid bigserial primary key,
    appgroupname text,
    iconname text,
    displayindex integer default 0,
    userid bigint default 0,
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

create table if not exists ellano_appkeys (
    appkeyid bigserial primary key,
    uniqueid text,
    isdisablebranch boolean default false,
    isdisablelob boolean default false,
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

create table if not exists ellano_appsettings (
    appsettingid bigserial primary key,
    settingname text,
    installedappid bigint default 0,
    settingtypeid integer default 0,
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

create table if not exists ellano_appwidgetproviders (
    appwidgetproviderid bigserial primary key,
    appuniqueid text,
    widgetid bigint default 0,
    installedappid bigint default 0,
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

create table if not exists ellano_browsers (
    browserid bigserial primary key,
    browsername text,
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

create table if not exists ellano_colors (
    colorid bigserial primary key,
    colorname text,
    colorcode text,
    background text,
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

create table if not exists ellano_configrules (
    configruleid bigserial primary key,
    configrulename text,
    providerclass text,
    notes text,
    uniqueid text,
    groupname text,
    listurl text,
    createurl text,
    refcolumn text,
    tagcategoryid bigint default 0,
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

create table if not exists ellano_connectedtenants (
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

create table if not exists ellano_cryptoproviders (
    cryptoproviderid bigserial primary key,
    providerclass text,
    providername text,
    description text,
    uniqueid text,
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

create table if not exists ellano_dbcons (
    dbid bigserial primary key,
    dbname text,
    constr text,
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

create table if not exists ellano_defaultstageroles (
    defaultstageroleid bigserial primary key,
    installedappid bigint default 0,
    stageid bigint default 0,
    roleid bigint default 0,
    isexclude boolean default false,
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

create table if not exists ellano_detailswidgetproperties (
    detailswidgetpropertyid bigserial primary key,
    detailwidgetid bigint default 0,
    label text,
    value text,
    propertyindex bigint default 0,
    hyperlink text,
    convertertype integer default 0,
    convertervalue text,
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

create table if not exists ellano_detailwidgets (
    detailwidgetid bigserial primary key,
    designuniqueid text,
    title text,
    uniqueid text,
    layoutuniqueid text,
    widgetlayoutid bigint default 0,
    widgetdesignid bigint default 0,
    reportid bigint default 0,
    widgetid bigint default 0,
    parameters text,
    linkurl text,
    icon text,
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
    apimethod text,
    html text
);

create table if not exists ellano_devicemodels (
    devicemodelid bigserial primary key,
    devicemodelname text,
    devicebrandname text,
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

create table if not exists ellano_devices (
    deviceid bigserial primary key,
    devicetypeid bigint default 0,
    browserid bigint default 0,
    osid bigint default 0,
    devicemodelid bigint default 0,
    ismobileapp boolean default false,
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
    tenantid bigint default 0
);

create table if not exists ellano_docpropertyactionproviders (
    docpropertyactionproviderid bigserial primary key,
    installedappid bigint default 0,
    docpropertyid bigint default 0,
    actionproviderid bigint default 0,
    actiontype integer default 0,
    actionindex integer default 0,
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

create table if not exists ellano_favorites (
    favoriteid bigserial primary key,
    contactid bigint default 0,
    installedappid bigint default 0,
    displayindex integer default 0,
    typeid integer default 0,
    refid bigint default 0,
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

create table if not exists ellano_installedapps (
    installedappid bigserial primary key,
    apptitle text,
    description text,
    appcolor text,
    appindex integer default 0,
    refid text,
    isdynamic boolean default false,
    parentappid bigint default 0,
    appgroupid bigint default 0,
    reportid bigint default 0,
    defaultwidgettemplatetext text,
    defaultwidgetparameters text,
    appkeyid bigint default 0,
    uniqueid text,
    iconname text,
    moduleid bigint default 0,
    appprovidertypeid integer default 0,
    wishlist boolean default false,
    viewrolesetting text,
    isduplicate boolean default false,
    duplicateid bigint default 0,
    appversion text,
    apppermissionid bigint default 0,
    enablestage boolean default false,
    defaultdoctypeid bigint default 0,
    imageurl text,
    displaytext text,
    reversetext text,
    roleids text,
    issystemlock boolean default false,
    lockappliedon bigint default 0,
    issyncenabled boolean default false,
    enableseriesexport boolean default false,
    enablepermissionsexport boolean default false,
    apptypeid integer default 0,
    versionfilepath text,
    isupdateavailable boolean default false,
    providertype text,
    svgiconurl text,
    displayindex integer default 0,
    ispublic boolean default false,
    enablebackwardstage boolean default false,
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

create table if not exists ellano_kpiwidgets (
    kpiwidgetid bigserial primary key,
    title text,
    widgetlayoutid bigint default 0,
    widgetdesignid bigint default 0,
    widgetid bigint default 0,
    uniqueid text,
    class text,
    reportid bigint default 0,
    parameter text,
    icon text,
    color text,
    linkurl text,
    ismaximize boolean default false,
    linkreportid bigint default 0,
    selected_columns text,
    selected_columns_labels text,
    kpiheight text,
    kpisetting text,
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

create table if not exists ellano_log (
    thread bigserial primary key,
    logtypeid integer default 0,
    providerkey text,
    uniqueid text,
    message text,
    latd bigint default 0,
    lgtd bigint default 0,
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

create table if not exists ellano_navigation (
    navigationid bigserial primary key,
    navigationtypeid integer default 0,
    navigationname text,
    refid bigint default 0
);

create table if not exists ellano_navigationgroups (
    navigationgroupid bigserial primary key,
    navigationgroupname text,
    navigationid bigint default 0,
    parentid bigint default 0,
    ischild boolean default false,
    isfooter boolean default false,
    image text,
    icon text,
    index integer default 0,
    statusid integer default 0
);

create table if not exists ellano_navigationitems (
    navigationitemid bigserial primary key,
    navigationgroupid bigint default 0,
    mappingid bigint default 0,
    navigationgrouptypename integer default 0,
    itemtypeid bigint default 0,
    itemname text,
    appid bigint default 0,
    reportid bigint default 0,
    dashboardid bigint default 0,
    appgroupid bigint default 0,
    reportgroupid bigint default 0,
    dashboardgroupid bigint default 0,
    icon text,
    imageurl text,
    svgiconurl text,
    onclick text,
    isgroup boolean default false,
    index integer default 0,
    statusid integer default 0
);

create table if not exists ellano_os (
    osid bigserial primary key,
    osname text,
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

create table if not exists ellano_partitionlog (
    partitionlogid bigserial primary key,
    doctypeid bigint default 0,
    partitionid bigint default 0,
    partitiontablename text,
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

create table if not exists ellano_partitions (
    partitionid bigserial primary key,
    fromdate timestamp default now(),
    todate timestamp default now(),
    refid bigint default 0,
    partitionname text,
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

create table if not exists ellano_portletgrouproles (
    portletgrouproleid bigserial primary key,
    roleid bigint default 0,
    portletgroupid bigint default 0,
    isexclude boolean default false,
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

create table if not exists ellano_portletgroups (
    portletgroupid bigserial primary key,
    portletgroupname text,
    displayindex bigint default 0,
    viewall boolean default false,
    iconname text,
    installedappid bigint default 0,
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

create table if not exists ellano_portletroles (
    portletroleid bigserial primary key,
    roleid bigint default 0,
    portletid bigint default 0,
    isexclude boolean default false,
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

create table if not exists ellano_portlets (
    portletid bigserial primary key,
    portletname text,
    portletindex integer default 0,
    installedappid bigint default 0,
    roles text,
    ismandatory boolean default false,
    portletgroupid bigint default 0,
    istrackable boolean default false,
    viewallstages boolean default false,
    pincommonfilters boolean default false,
    isstructureenabled boolean default false,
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
    versionno bigint default 0
);

create table if not exists ellano_portletstages (
    portletstageid bigserial primary key,
    portlet_stageid bigint default 0,
    portletid bigint default 0,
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

create table if not exists ellano_portletwidgets (
    portletwidgetid bigserial primary key,
    portletid bigint default 0,
    widgetid bigint default 0,
    rowindex integer default 0,
    viewall boolean default false,
    displaytext text,
    structuredesignid bigint default 0,
    strctwidgetindex bigint default 0,
    portletwidgetheight bigint default 0,
    iscollapse boolean default false,
    portletwidgetcss text,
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

create table if not exists ellano_printproviders (
    printproviderid bigserial primary key,
    providername text,
    providerclass text,
    uniquekey text,
    printprovidertypeid integer default 0,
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

create table if not exists ellano_randomseries (
    randomseriesid bigserial primary key,
    randomseriescode text,
    applieddate timestamp default now(),
    seriesstatus boolean default false,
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

create table if not exists ellano_reasons (
    reasonid bigserial primary key,
    reasoncode text,
    reason text,
    description text,
    appkeyid bigint default 0,
    installedappid bigint default 0,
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

create table if not exists ellano_reportwidgets (
    reportwidgetid bigserial primary key,
    reportid bigint default 0,
    widgetid bigint default 0,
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

create table if not exists ellano_series (
    seriesid bigserial primary key,
    seriesname text,
    appkeyid bigint default 0,
    description text,
    installedappid bigint default 0,
    manualnumbering boolean default false,
    israndom boolean default false,
    seriestype integer default 0,
    companies text,
    branches text,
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

create table if not exists ellano_seriesformats (
    seriesformatid bigserial primary key,
    seriesformat text,
    seriesid bigint default 0,
    startingnumber integer default 0,
    numbersize integer default 0,
    lastnumber integer default 0,
    numberprefix text,
    fromdate timestamp default now(),
    todate timestamp default now(),
    istodateundefined boolean default false,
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

create table if not exists ellano_settings (
    settingid bigserial primary key,
    settingname text,
    settingvalue text,
    culturecodeid integer default 0,
    refguid text,
    updateguid text,
    branchid bigint default 0,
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

create table if not exists ellano_sources (
    sourceid bigserial primary key,
    sourcename text,
    description text,
    stageid bigint default 0,
    uniqueid text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0,
    latid numeric default 0,
    lngid numeric default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellano_sourcesettings (
    sourcesettingid bigserial primary key,
    refguid text,
    value text,
    refsourceid bigint default 0,
    installedappid bigint default 0,
    refid bigint default 0,
    doctypeid bigint default 0,
    docpropertyid bigint default 0,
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

create table if not exists ellano_stagechanges (
    stagechangeid bigserial primary key,
    stageid bigint default 0,
    oldstageid bigint default 0,
    installedappid bigint default 0,
    reasonid bigint default 0,
    refguid text,
    description text,
    commentid bigint default 0,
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

create table if not exists ellano_stagereasons (
    stagereasonid bigserial primary key,
    reason text,
    stageid bigint default 0,
    reasontype integer default 0,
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

create table if not exists ellano_stageroles (
    stageroleid bigserial primary key,
    roleid bigint default 0,
    stageid bigint default 0,
    viewstage boolean default false,
    changestage boolean default false,
    excludeviewrole boolean default false,
    excludechangerole boolean default false,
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

create table if not exists ellano_stages (
    stageid bigserial primary key,
    stagename text,
    stageindex integer default 0,
    description text,
    colorcode text,
    shortcode text,
    stagestatusid bigint default 0,
    installedappid bigint default 0,
    viewall boolean default false,
    changeall boolean default false,
    successpercentage integer default 0,
    reasonmandatory integer default 0,
    isforward boolean default false,
    isbackward boolean default false,
    isdefault boolean default false,
    workflowid bigint default 0,
    stageupdatedtable text,
    formid bigint default 0,
    defaultforall boolean default false,
    isconclusive boolean default false,
    overdue integer default 0,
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

create table if not exists ellano_stagestatus (
    stagestatusid bigserial primary key,
    stagestatusname text,
    refstatusid integer default 0,
    appkeyid bigint default 0,
    issystemgenerated boolean default false,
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

create table if not exists ellano_status (
    statusid integer primary key,
    statusname text,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    remoteid text,
    ownerid bigint default 0,
    ipaddress text,
    deviceid bigint default 0,
    tenantid bigint default 0
);

create table if not exists ellano_structuredesigns (
    structuredesignid bigserial primary key,
    structureid bigint default 0,
    parentid bigint default 0,
    portletid bigint default 0,
    droporderindex bigint default 0,
    structurehindex bigint default 0,
    structurevindex bigint default 0,
    strctwidgetindex bigint default 0,
    structuremobilewidth text,
    structuretabwidth text,
    installedappid bigint default 0,
    structuredesignname text,
    structurecss text,
    iscarouselenabled boolean default false,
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

create table if not exists ellano_structures (
    structureid bigserial primary key,
    structurename text,
    structurewidth text,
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

create table if not exists ellano_tenants (
    tenantid bigint primary key,
    parentid bigint default 0,
    defaultlanguageid bigint default 0,
    defaultcurrencyid bigint default 0,
    cmsurl text,
    shortcode text,
    tenantname text,
    timezoneoffset integer default 0,
    dateformatid integer default 0,
    timeformatid integer default 0,
    distance integer default 0,
    timeinterval integer default 0,
    intervaltype integer default 0,
    contactgroup text,
    fileproviderid bigint default 0,
    isconfigured boolean default false,
    isloggedin boolean default false,
    ischatappenabled boolean default false,
    appurl text,
    asseturl text,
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
    deviceid bigint default 0
);
-- The session limit of the tenant's users (UserManager, login; 0: no limit).
alter table ellano_tenants add column if not exists maxsessionsperuser integer default 0;

create table if not exists ellano_userapps (
    userappid bigserial primary key,
    userid bigint default 0,
    installedappid bigint default 0,
    groupablestatusid integer default 0,
    displayindex smallint default 0,
    appgroupid bigint default 0,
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

create table if not exists ellano_userlogins (
    userloginid bigserial primary key,
    logindate timestamp default now(),
    contactid bigint default 0,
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

create table if not exists ellano_utilityproviders (
    utilityproviderid bigserial primary key,
    providerclass text,
    uniqueid text,
    apptitle text,
    providername text,
    installedappid bigint default 0,
    appprovideruniqueid text,
    appuserids text,
    ismandatory boolean default false,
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

create table if not exists ellano_utilityviewapps (
    utilityviewid bigserial primary key,
    utilityproviderid bigint default 0,
    installedappid bigint default 0,
    contactid bigint default 0,
    orggroupid bigint default 0,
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

create table if not exists ellano_validationlog (
    validationlogid bigserial primary key,
    errormessage text,
    oldobject text,
    newobject text,
    apilogid bigint default 0,
    addlinfo text,
    errorcolumn text,
    refno text,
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

create table if not exists ellano_walkthrough_elements (
    elementid bigserial primary key,
    walkthroughid bigint default 0,
    title text,
    description text,
    element text,
    position text
);

create table if not exists ellano_walkthrough_training (
    trainingid bigserial primary key,
    walkthroughid bigint default 0,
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

create table if not exists ellano_widgetdesigns (
    widgetdesignid bigserial primary key,
    widgetdesignname text,
    htmlurl text,
    widgetlayoutid bigint default 0,
    jspath text,
    js text,
    imageurl text,
    uniquename text,
    defaultsettings text,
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

create table if not exists ellano_widgetlayouts (
    widgetlayoutid bigserial primary key,
    widgetlayoutname text,
    configpageurl text,
    uniquename text,
    imageurl text,
    widgetlayouttypeid bigint default 0,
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

create table if not exists ellano_widgetroles (
    widgetroleid bigserial primary key,
    roleid bigint default 0,
    portletwidgetid bigint default 0,
    isexclude boolean default false,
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

create table if not exists ellano_widgets (
    widgetid bigserial primary key,
    widgetname text,
    widgettypeid integer default 0,
    widgetformatid integer default 0,
    uniqueid text,
    notes text,
    widgeturl text,
    iconname text,
    width integer default 0,
    thumbimgurl text,
    imageurl text,
    ismandatory boolean default false,
    widgetlayoutid bigint default 0,
    widgetdesignid bigint default 0,
    js text,
    isfilterable text,
    reportid bigint default 0,
    highlighter text,
    staticjspath text,
    parameter text,
    customhtml text,
    height integer default 0,
    x integer default 0,
    y integer default 0,
    cssproperty text,
    viewallstages boolean default false,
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
    versionno bigint default 0
);

create table if not exists ellano_widgetsettings (
    widgetsettingid bigserial primary key,
    widgetid bigint default 0,
    settingname text,
    displaytext text,
    settingvalue text,
    isrequired boolean default false,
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

create table if not exists ellano_widgetstages (
    widgetstageid bigserial primary key,
    widget_stageid bigint default 0,
    portletwidgetid bigint default 0,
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

create table if not exists ellano_workflows (
    workflowid bigserial primary key,
    workflowname text,
    description text,
    shortcode text,
    installedappid bigint default 0,
    isactive boolean default false,
    isdeleted boolean default false,
    ispublic boolean default false,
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

create table if not exists ellanoanalytics_calendarview (
    calendarviewid bigserial primary key,
    calendarname text,
    displayname text,
    fromdatecolumn text,
    todatecolumn text,
    valuecolumn text,
    reportid bigint default 0,
    displaymodetypeid integer default 0,
    textcolumn text,
    viewall boolean default false,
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

create table if not exists ellanoanalytics_cardview (
    cardviewid bigserial primary key,
    cardname text,
    displayname text,
    appliedcolumn text,
    assigncolumn text,
    isdividegroup boolean default false,
    templatetext text,
    reportid bigint default 0,
    displaymodetypeid integer default 0,
    viewall boolean default false,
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

create table if not exists ellanoanalytics_chartcolumns (
    chartcolumnid bigserial primary key,
    aliasname text,
    name text,
    columnvalue bigint default 0,
    color text,
    sortby text,
    datatype integer default 0,
    aggregationvalue integer default 0,
    reportid bigint default 0,
    isfilterable boolean default false,
    istooltip boolean default false,
    isvisible boolean default false,
    isxaxis boolean default false,
    isyaxis boolean default false,
    isgroupby boolean default false,
    colorappliedon integer default 0,
    islinechart boolean default false,
    ischartbasecolumn boolean default false,
    isnumabb boolean default false,
    tooltipindex integer default 0,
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

create table if not exists ellanoanalytics_commonfiltercolumns (
    commonfiltercolumnid bigserial primary key,
    commonfilterid bigint default 0,
    widgetid bigint default 0,
    mappedcolumn text,
    expoptid integer default 0,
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

create table if not exists ellanoanalytics_commonfilters (
    commonfilterid bigserial primary key,
    commonfiltername text,
    portletgroupid bigint default 0,
    portletid bigint default 0,
    datalistid bigint default 0,
    controltypeid bigint default 0,
    valuecolumn text,
    textcolumn text,
    parentcolumn text,
    childcolumn text,
    parentvalue bigint default 0,
    applyfor text,
    cascadingparentcolumn text,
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

create table if not exists ellanoanalytics_defaultfilters (
    defaultfilterid bigserial primary key,
    installedappid bigint default 0,
    reportid bigint default 0,
    userid bigint default 0,
    filterid bigint default 0,
    opt1 text,
    opt2 text,
    opt3 text,
    opt4 text,
    opt5 text,
    opt6 text,
    opt7 text,
    opt8 text,
    opt9 text,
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

create table if not exists ellanoanalytics_dynamicfilters (
    dynamicfilterid bigserial primary key,
    datalistid bigint default 0,
    reportid bigint default 0,
    valuecolumn text,
    mappedcolumn text,
    textcolumn text,
    "index" integer default 0,
    isfilterablecolumn text,
    controltypeid integer default 0,
    datatype integer default 0,
    displayname text,
    ispartition boolean default false,
    fontcasetypeid integer default 0,
    isdefault boolean default false,
    isunlimited boolean default false,
    isrequired boolean default false,
    parentcolumn text,
    applyfor text,
    iscustomfilter boolean default false,
    daterangetypeid integer default 0,
    replaceexistingdates boolean default false,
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

create table if not exists ellanoanalytics_filteroptions (
    filteroptionid bigserial primary key,
    filterid bigint default 0,
    optionname text,
    expoptid integer default 0,
    optionvalue1 text,
    optionvalue2 text,
    isstage boolean default false,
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

create table if not exists ellanoanalytics_filterroles (
    filterroleid bigserial primary key,
    roleid bigint default 0,
    filter_id bigint default 0,
    viewfilter boolean default false,
    changefilter boolean default false,
    excludeviewfilter boolean default false,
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

create table if not exists ellanoanalytics_filters (
    filterid bigserial primary key,
    filtername text,
    iconurl text,
    defaultindex integer default 0,
    shortcode text,
    refguid text,
    refid bigint default 0,
    systemgenerated boolean default false,
    includedroles text,
    description text,
    viewall boolean default false,
    changeall boolean default false,
    excludedroles text,
    isdefault boolean default false,
    appliedforguid text,
    sorttypeid integer default 0,
    reportid bigint default 0,
    isstage boolean default false,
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

create table if not exists ellanoanalytics_mapview (
    mapviewid bigserial primary key,
    mapname text,
    displayname text,
    latcolumn text,
    lngcolumn text,
    reportid bigint default 0,
    templatetext text,
    headertemplatetext text,
    detailtemplatetext text,
    footertemplatetext text,
    displaymodetypeid integer default 0,
    viewall boolean default false,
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

create table if not exists ellanoanalytics_reportcolumns (
    reportcolumnid bigserial primary key,
    reportcolumnname text,
    aliasname text,
    displaytext text,
    columnindex integer default 0,
    columnvalue bigint default 0,
    reportid bigint default 0,
    width integer default 0,
    widthunit text,
    columnformat text,
    groupby boolean default false,
    isprimarykey boolean default false,
    iscontactcolumn boolean default false,
    ispivotcolumn boolean default false,
    ispivotaggrcolumn boolean default false,
    ispivotrow boolean default false,
    ispivotchildcolumn boolean default false,
    ispivotparentcolumn boolean default false,
    pivotvalue bigint default 0,
    pivotdatetype integer default 0,
    istenureapplied boolean default false,
    timeinterval text,
    groupindex integer default 0,
    datatype integer default 0,
    aggrfuncid integer default 0,
    datalistid bigint default 0,
    roleid text,
    sorttype text,
    sortindex integer default 0,
    isvisible boolean default false,
    isfilterable boolean default false,
    dependencycolumnid bigint default 0,
    groupbycategory boolean default false,
    dlcolumnname text,
    isdistinct boolean default false,
    ispivottablecol boolean default false,
    pivottableaggrtypeid integer default 0,
    tableaggrtypeid integer default 0,
    isdownload boolean default false,
    isnumformatting boolean default false,
    isrowtotal boolean default false,
    isimageurl boolean default false,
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

create table if not exists ellanoanalytics_reportgroups (
    reportgroupid bigserial primary key,
    groupname text,
    isinternalgroup boolean default false,
    reportgroupindex integer default 0,
    parentgroupid bigint default 0,
    displayname text,
    recursiveparentname text,
    enablefolder boolean default false,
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

create table if not exists ellanoanalytics_reportroles (
    reportroleid bigserial primary key,
    roleid bigint default 0,
    reportid bigint default 0,
    changereport boolean default false,
    viewreport boolean default false,
    excludeviewreport boolean default false,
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

create table if not exists ellanoanalytics_reportrolesettings (
    reportrolesettingid bigserial primary key,
    reportid bigint default 0,
    installedappid bigint default 0,
    apppermissionid bigint default 0,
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

create table if not exists ellanoanalytics_reports (
    reportid bigserial primary key,
    reportname text,
    displayname text,
    connectedapps text,
    description text,
    datalistid bigint default 0,
    reporttypeid integer default 0,
    reportgroupid bigint default 0,
    staticfilter text,
    reportquery text,
    sortcolumns text,
    charttypeid integer default 0,
    viewertypeid bigint default 0,
    viewerid bigint default 0,
    onclick text,
    installedappid bigint default 0,
    isnotification boolean default false,
    parameters text,
    searchcolumns text,
    isinternalreport boolean default false,
    toprecords integer default 0,
    tabletypeid integer default 0,
    linkreportid bigint default 0,
    uniqueid text,
    tooltip text,
    islegend boolean default false,
    legendtypeid integer default 0,
    reportjson text,
    pivotvalue bigint default 0,
    ispivottree boolean default false,
    viewall boolean default false,
    changeall boolean default false,
    isenablecount boolean default false,
    desktopviewerid bigint default 0,
    mobileviewerid bigint default 0,
    isenableglobaldatepicker boolean default false,
    paletteid bigint default 0,
    colorappliedtypeid integer default 0,
    pivottypeid integer default 0,
    timeinterval text,
    istreeexpand boolean default false,
    reportindex integer default 0,
    connectedreports text,
    legendtitletypeid integer default 0,
    enablepivottableconfig boolean default false,
    islinkreport boolean default false,
    js text,
    pindynamicfilters boolean default false,
    isdatalabel boolean default false,
    istooltipheader boolean default false,
    showdatalistcolsondynfil boolean default false,
    ticklabellength integer default 0,
    stageid bigint default 0,
    stageupdateddate timestamp default now(),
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
    datefilterapplied text,
    versionno text
);

create table if not exists ellanoanalytics_subreports (
    subreportid bigserial primary key,
    filters text,
    reportid bigint default 0,
    childreportid bigint default 0,
    parametername text,
    operator text,
    parametervalue text,
    linksubreport boolean default false,
    subreporttypeid integer default 0,
    rowclick boolean default false,
    reportcolumnid bigint default 0,
    primarykeycolumn text,
    installedappid bigint default 0,
    inline boolean default false,
    ismultipleinstalledapps boolean default false,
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

create table if not exists ellanoanalytics_templateview (
    templateviewid bigserial primary key,
    templatename text,
    displayname text,
    headertext text,
    templatetext text,
    footertext text,
    reportid bigint default 0,
    enablecardmode boolean default false,
    pagesize integer default 0,
    subtemplates text,
    enablesubtemplatesmode boolean default false,
    iscarousel boolean default false,
    js text,
    displaymodetypeid integer default 0,
    printtemplatetext text,
    printheadertext text,
    printfootertext text,
    viewall boolean default false,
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

create table if not exists ellanoanalytics_viewerroles (
    viewerroleid bigserial primary key,
    roleid bigint default 0,
    reportid bigint default 0,
    viewerid bigint default 0,
    changeviewer boolean default false,
    viewviewer boolean default false,
    excludeviewviewer boolean default false,
    isreportpermissions boolean default false,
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

create table if not exists ellanoapps_versionqueries (
    versionqueryid bigserial primary key,
    queryname text,
    querystring text,
    versionid bigint default 0,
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

create table if not exists ellanoapps_versions (
    versionid bigserial primary key,
    versionno text,
    appid bigint default 0,
    description text,
    filepath text,
    queryname text,
    querystring text,
    isupgrade boolean default false,
    documentid bigint default 0,
    versiongroupid bigint default 0,
    isnew boolean default false,
    ishistory boolean default false,
    providertype text,
    stageid bigint default 0,
    widgetid bigint default 0,
    reportid bigint default 0,
    portletid bigint default 0,
    appuniqueid text,
    versionfilepath text,
    marketplaceid bigint default 0,
    marketplace text,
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

create table if not exists ellanoautomation_actions (
    actionid bigserial primary key,
    actionname text,
    systemname text,
    assemblyname text,
    jsurl text,
    jsvariablename text,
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

create table if not exists ellanoautomation_activeeventlogs (
    activeeventlogid bigserial primary key,
    userid bigint default 0,
    commentid bigint default 0,
    eventid bigint default 0,
    oldvalue text,
    newvalue text,
    eventlogstatusid integer default 0,
    refid bigint default 0,
    refguid text,
    iconcolor text,
    keys text,
    updatedcolumnname text,
    ruleactionid bigint default 0,
    parentuserid bigint default 0,
    authenticationtoken text,
    authellanoid text,
    auditid text,
    transactionid text,
    priority integer default 0,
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

create table if not exists ellanoautomation_activeruleactions (
    activeruleactionid bigserial primary key,
    ruleactionid bigint default 0,
    refid text,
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

create table if not exists ellanoautomation_activerules (
    activeruleid bigserial primary key,
    ruleid bigint default 0,
    refid bigint default 0,
    refguid text,
    nextscheduledate timestamp default now(),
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

create table if not exists ellanoautomation_comments (
    commentid bigserial primary key,
    commentbody text,
    commentsubject text,
    parentid bigint default 0,
    fromuserid bigint default 0,
    refguid text,
    refid bigint default 0,
    issystemgenerated boolean default false,
    messageurl text,
    imageurl text,
    commenttypeid integer default 0,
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

create table if not exists ellanoautomation_eventgroups (
    eventgroupid bigserial primary key,
    ruleid bigint default 0,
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

-- The archive of completed active event logs, which keep their ids (RuleManager
-- _ArchieveActiveEventLogsAsync): its own rows take ids from the same sequence.
create table if not exists ellanoautomation_eventlogs (
    eventlogid bigint primary key default nextval('ellanoautomation_activeeventlogs_activeeventlogid_seq'),
    userid bigint default 0,
    commentid bigint default 0,
    eventid bigint default 0,
    oldvalue text,
    newvalue text,
    eventlogstatusid integer default 0,
    refid bigint default 0,
    refguid text,
    iconcolor text,
    keys text,
    updatedcolumnname text,
    ruleactionid bigint default 0,
    parentuserid bigint default 0,
    authenticationtoken text,
    authellanoid text,
    auditid text,
    transactionid text,
    priority integer default 0,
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

create table if not exists ellanoautomation_eventnotes (
    eventnoteid bigserial primary key,
    eventid bigint default 0,
    cultureid bigint default 0,
    templatetext text,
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

create table if not exists ellanoautomation_events (
    eventid bigserial primary key,
    eventname text,
    systemname text,
    autourl text,
    items text,
    iconname text,
    eventtypeid integer default 0,
    doctypeid bigint default 0,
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

create table if not exists ellanoautomation_eventtemplatekeys (
    templatekeyid bigserial primary key,
    templateid bigint default 0,
    keyname text,
    reportid bigint default 0,
    docpropertyid bigint default 0,
    reportcolumnid bigint default 0,
    resultcolumnid bigint default 0,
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
    installedappid bigint default 0
);

create table if not exists ellanoautomation_eventtemplatenotes (
    templatenoteid bigserial primary key,
    templateid bigint default 0,
    notestext text,
    languageid integer default 0,
    issystemgenerated boolean default false,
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
    installedappid bigint default 0
);

create table if not exists ellanoautomation_eventtemplates (
    templateid bigserial primary key,
    eventid bigint default 0,
    eventaliasname text,
    autocompleteobject text,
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

create table if not exists ellanoautomation_notificationgroups (
    notificationgroupid bigserial primary key,
    notificationgroupname text,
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

create table if not exists ellanoautomation_recipientproviders (
    recipientproviderid bigserial primary key,
    recipientname text,
    systemname text,
    assemblyname text,
    reportid bigint default 0,
    columnname text,
    displayname text,
    idcolumn text,
    valuecolumn text,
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

create table if not exists ellanoautomation_ruleactions (
    ruleactionid bigserial primary key,
    ruleid bigint default 0,
    actionid bigint default 0,
    string1 text,
    string2 text,
    string3 text,
    string4 bigint default 0,
    string5 text,
    string6 text,
    string7 boolean default false,
    bstring1 text,
    bstring2 text,
    bstring3 text,
    bstring4 text,
    bstring5 text,
    bstring6 text,
    bstring7 text,
    bstring8 text,
    bstring9 text,
    bstring10 text,
    bstring11 text,
    bstring12 text,
    bstring13 text,
    ruleactionname text,
    users text,
    secondaryusers text,
    sqlwhere text,
    sqlwherejson text,
    maxrestime integer default 0,
    rejectstageid bigint default 0,
    approvestageid bigint default 0,
    isfollowerrequired boolean default false,
    delaytime integer default 0,
    resultactionid bigint default 0,
    parentactionid bigint default 0,
    executestatusid integer default 0,
    resultactionname text,
    eventgroupid bigint default 0,
    ruleeventid bigint default 0,
    externalreportid bigint default 0,
    externalreportcolumnid bigint default 0,
    providercolumnid bigint default 0,
    isparent boolean default false,
    fromstage bigint default 0,
    tostage bigint default 0,
    notificationgroupid bigint default 0,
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

create table if not exists ellanoautomation_ruleconditions (
    ruleconditionid bigserial primary key,
    ruleid bigint default 0,
    propertyname text,
    operatorid bigint default 0,
    fromvalue text,
    tovalue text,
    isany boolean default false,
    ruleactionid bigint default 0,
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

create table if not exists ellanoautomation_ruleevents (
    ruleeventid bigserial primary key,
    ruleid bigint default 0,
    eventid bigint default 0,
    eventcolumnname text,
    ruleactionid bigint default 0,
    eventgroupid bigint default 0,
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

create table if not exists ellanoautomation_ruleproviders (
    ruleproviderid bigserial primary key,
    ruleprovidername text,
    installedappid bigint default 0,
    doctypeid bigint default 0,
    reportid bigint default 0,
    docpropertyid bigint default 0,
    reportcolumnid bigint default 0,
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
    isany boolean default false
);

create table if not exists ellanoautomation_rules (
    ruleid bigserial primary key,
    rulename text,
    notes text,
    schedulerid integer default 0,
    startdate timestamp default now(),
    enddate timestamp default now(),
    sqlwhere text,
    sqlwherejson text,
    iterations integer default 0,
    executedcount integer default 0,
    ruletypeid integer default 0,
    nextscheduledate timestamp default now(),
    ruleflow text,
    ruleproviderid bigint default 0,
    automationmodeid integer default 0,
    identityuserid bigint default 0,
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

create table if not exists ellanoautomation_schedulers (
    schedulerid integer primary key,
    schedulername text,
    tenure integer default 0,
    tenuretypeid integer default 0,
    systemname text,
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

create table if not exists ellanoautomation_secondarylogrelations (
    logrelationid bigserial primary key,
    installedappid bigint default 0,
    doctypeid bigint default 0,
    docpropertyid bigint default 0,
    relationdoctypeid bigint default 0,
    relationdocpropertyid bigint default 0,
    ispriority boolean default false,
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

create table if not exists ellanocmn_devorgs (
    devorgid bigserial primary key,
    devorgname text,
    shortcode text,
    description text,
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

create table if not exists ellanocmn_followermanagers (
    followermanagerid bigserial primary key,
    managerid bigint default 0,
    userid bigint default 0,
    issystemgenerated boolean default false,
    ismanager boolean default false,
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

create table if not exists ellanocmn_followerparents (
    followerparentid bigserial primary key,
    parentid bigint default 0,
    userid bigint default 0,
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

create table if not exists ellanocmn_followers (
    followerid bigserial primary key,
    followguid text,
    userid bigint default 0,
    refguid text,
    issystemgenerated boolean default false,
    followid bigint default 0,
    refid bigint default 0,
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

create table if not exists ellanocmn_groupwisetags (
    groupwisetagid bigserial primary key,
    refid bigint default 0,
    taggroupid bigint default 0,
    installedappid bigint default 0,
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

create table if not exists ellanocmn_modules (
    moduleid bigserial primary key,
    modulename text,
    shortcode text,
    description text,
    moduletypeid bigint default 0,
    devorgid bigint default 0,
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
    iconurl text
);

create table if not exists ellanocmn_moduletypes (
    moduletypeid bigserial primary key,
    moduletypename text,
    description text,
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

create table if not exists ellanocmn_tagcategories (
    tagcategoryid bigserial primary key,
    categoryname text,
    disablegroups boolean default false,
    uniquekey text,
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

create table if not exists ellanocmn_taggroups (
    taggroupid bigserial primary key,
    groupname text,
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

create table if not exists ellanocmn_tagitems (
    tagitemid bigserial primary key,
    tagid bigint default 0,
    refid bigint default 0,
    refguid text,
    autoassignedfromtagitemid bigint default 0,
    isautoassigned boolean default false,
    installedappid bigint default 0,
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

create table if not exists ellanocmn_tagparents (
    tagparentid bigserial primary key,
    tagid bigint default 0,
    parentid bigint default 0,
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

create table if not exists ellanocmn_tags (
    tagid bigserial primary key,
    tagname text,
    tagcategoryid bigint default 0,
    taggroupid bigint default 0,
    displaytext text,
    issystemgenerated boolean default false,
    colorcode text,
    parentid bigint default 0,
    isrequired boolean default false,
    ismultiple boolean default false,
    isglobal boolean default false,
    parenttagcategoryid bigint default 0,
    refguid text,
    appliedfor text,
    tagimage text,
    tagshowtypeid integer default 0,
    tagtypeid integer default 0,
    autotags text,
    parentrootid bigint default 0,
    assignedcolumnid text,
    docpropertyid bigint default 0,
    haschild boolean default false,
    installedappid bigint default 0,
    description text,
    freezetag boolean default false,
    ishide boolean default false,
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

create table if not exists ellanocmn_users (
    userid bigserial primary key,
    cin text,
    username text,
    phonenumber text,
    emailaddress text,
    titleid integer default 0,
    ellanoid text,
    joindate timestamp default now(),
    photourl text,
    defaulttenantid bigint default 0,
    loginenabled boolean default false,
    installedappid bigint default 0,
    themeid bigint default 0,
    displaymodeid bigint default 0,
    fromdate timestamp default now(),
    todate timestamp default now(),
    defaultfiltercolumn integer default 0,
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
    staticsession text
);

create table if not exists ellanocommunications_additionaltokens (
    additionaltokenid bigserial primary key,
    token text,
    templateid bigint default 0,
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

create table if not exists ellanocommunications_calls (
    callid bigserial primary key,
    userid bigint default 0,
    subject text,
    message text,
    duration text,
    calldate timestamp default now(),
    calltypeid integer default 0,
    alertmebefore integer default 0,
    phonenumber text,
    stageid bigint default 0,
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

create table if not exists ellanocommunications_defaultreminderreports (
    defaultreportid bigserial primary key,
    userid bigint default 0,
    reportid bigint default 0,
    isdefault boolean default false,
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

create table if not exists ellanocommunications_instantreminders (
    instantreminderid bigserial primary key,
    body text,
    subject text,
    actionid bigint default 0,
    executiondate timestamp default now(),
    reportid bigint default 0,
    isscheduled boolean default false,
    reminderstatus integer default 0,
    users text,
    string1 text,
    string2 text,
    string3 text,
    string4 text,
    string5 text,
    isduplicate boolean default false,
    refguid text,
    stageid bigint default 0,
    installedappid bigint default 0,
    externalreportid bigint default 0,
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

create table if not exists ellanocommunications_messagerecipients (
    messagerecipientid bigserial primary key,
    refguid uuid,
    touserid bigint default 0,
    refid integer default 0,
    addldetails text,
    recipienttypeid integer default 0,
    recipientstatusid integer default 0,
    vieweddate timestamp default now(),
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

create table if not exists ellanocommunications_messagetypes (
    messagetypeid serial primary key,
    messagetypename text,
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

create table if not exists ellanocommunications_recipienttypes (
    recipienttypeid serial primary key,
    recipienttypename text,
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

create table if not exists ellanocommunications_reminderfilters (
    reminderfilterid bigserial primary key,
    columnname text,
    columnvalues text,
    instantreminderid bigint default 0,
    reportid bigint default 0,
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

create table if not exists ellanofiles_fileproviders (
    fileproviderid bigserial primary key,
    providername text,
    controllerclass text,
    uniqueid text,
    description text,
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

create table if not exists ellanoforms_autocompleteproperties (
    autocompletepropertyid bigserial primary key,
    reportid bigint default 0,
    autocompletetextcolumn text,
    autocompletefiltercolumn text,
    autocompleteidcolumn text,
    autocompletereturnidcolumn text,
    ismultiselect boolean default false,
    docpropertyid bigint default 0,
    istagselect boolean default false,
    formid bigint default 0,
    appconfigid bigint default 0,
    parameters text,
    isincludealloption boolean default false,
    rolesetting text,
    textformpropertyid bigint default 0,
    showtotalreportdata boolean default false,
    totaldatareportid bigint default 0,
    mappingidcolumn text,
    mappingtextcolumn text,
    additionaldatacolumn text,
    formpropertyid bigint default 0,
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

create table if not exists ellanoforms_cascadingautocomplete (
    cascadingid bigserial primary key,
    controlid bigint default 0,
    docpropertyid bigint default 0,
    formpropertyid bigint default 0,
    formid bigint default 0,
    reportid bigint default 0,
    reportcolumntext text,
    reportcolumnvalue text,
    applyfor text,
    parentformpropertyid bigint default 0,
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

create table if not exists ellanoforms_checkboxcolumns (
    checkboxcolumnid bigserial primary key,
    docpropertyid bigint default 0,
    columntext text,
    columnvalue text,
    controlid bigint default 0,
    indexnumber bigint default 0,
    ismultiple boolean default false,
    isswitch boolean default false,
    formpropertyid bigint default 0,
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
    checkboxparentid bigint default 0,
    parentdocpropertyid bigint default 0
);

create table if not exists ellanoforms_controlproperties (
    controlpropertyid bigserial primary key,
    controlid bigint default 0,
    propertyname text,
    defaultvalue text,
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

create table if not exists ellanoforms_controls (
    controlid bigserial primary key,
    controlname text,
    url text,
    controluniqueid text,
    settingspageurl text,
    jsvariablename text,
    isstaticcontrol boolean default false,
    settingjsvariablename text,
    assembly text,
    installedappids text,
    controljson text,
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

create table if not exists ellanoforms_datatypecontrols (
    datatypecontrolid bigserial primary key,
    controlid bigint default 0,
    datatypeid bigint default 0,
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

create table if not exists ellanoforms_datatypes (
    datatypeid bigserial primary key,
    datatypename text,
    datatypeuniqueid text,
    dbdatatype text,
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

create table if not exists ellanoforms_docproperties (
    docpropertyid bigserial primary key,
    doctypeid bigint default 0,
    docpropertyname text,
    uniqueid text,
    isrequired boolean default false,
    controlid bigint default 0,
    propertywidth text,
    proptablename text,
    propcolumnname text,
    isdefault boolean default false,
    ismultiple boolean default false,
    datatypeid bigint default 0,
    isexcludefromform boolean default false,
    isunique boolean default false,
    controljsontext text,
    includedstages text,
    excludedstages text,
    includedroles text,
    excludedroles text,
    sectionid bigint default 0,
    placeholder text,
    length bigint default 0,
    indexnumber bigint default 0,
    scale bigint default 0,
    not_null boolean default false,
    iscontact boolean default false,
    isexcludefromaudit boolean default false,
    connectedsources text,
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

create table if not exists ellanoforms_docpropertyrelations (
    docpropertyrelationid bigserial primary key,
    doctypeid bigint default 0,
    docpropertyid bigint default 0,
    indexnumber bigint default 0,
    parentdoctypeid bigint default 0,
    parentdoctypeidvalue bigint default 0,
    parentdoctypetextvalue bigint default 0,
    appdoctypeid bigint default 0,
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

create table if not exists ellanoforms_doctyperelations (
    doctyperelationid bigserial primary key,
    doctypeid bigint default 0,
    docpropertyid bigint default 0,
    parentdoctypeid bigint default 0,
    parentdocpropertyid bigint default 0,
    relationtypeid integer default 0,
    level integer default 0,
    indexnumber bigint default 0,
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

create table if not exists ellanoforms_doctypes (
    doctypeid bigserial primary key,
    doctypename text,
    iscustom boolean default false,
    jspath text,
    uniqueid text,
    datalistid bigint default 0,
    doctypetablename text,
    primarykeycolumn text,
    dbtype text,
    doctypeviewname text,
    packagename text,
    isidentity boolean default false,
    identitycolumn text,
    isexcludefromaudit boolean default false,
    partitioncolumn text,
    enablepartition boolean default false,
    parentdoctypeid bigint default 0,
    dbtypeid integer default 0,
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

create table if not exists ellanoforms_documentfiles (
    documentfileid bigserial primary key,
    documentid bigint default 0,
    documentfilename text,
    documentfilepath text,
    documenttypeid integer default 0,
    filedata bytea,
    filetype text,
    filetitle text,
    txtfilepath text,
    fileproviderid bigint default 0,
    sourcefileid bigint default 0,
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

create table if not exists ellanoforms_documents (
    documentid bigserial primary key,
    documentname text,
    refid bigint default 0,
    formpropertyid bigint default 0,
    fileproviderid bigint default 0,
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

create table if not exists ellanoforms_dropdowncolumns (
    dropdowncolumnid bigserial primary key,
    docpropertyid bigint default 0,
    columntext text,
    columnvalue text,
    controlid bigint default 0,
    indexnumber bigint default 0,
    dropdownparentid bigint default 0,
    reportid bigint default 0,
    parentdocpropertyid bigint default 0,
    columnnumber integer default 0,
    enableselectoption boolean default false,
    formpropertyid bigint default 0,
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

create table if not exists ellanoforms_formactionproviders (
    formactionproviderid bigserial primary key,
    formid bigint default 0,
    actionproviderid bigint default 0,
    actionprovidertype integer default 0,
    actionproviderindex integer default 0,
    isactive boolean default false,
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

create table if not exists ellanoforms_formproperties (
    formpropertyid bigserial primary key,
    docpropertyid bigint default 0,
    formid bigint default 0,
    controlid bigint default 0,
    rowindex bigint default 0,
    formpropertystatusid integer default 0,
    propertyhtmltext text,
    labelname text,
    placeholder text,
    isrequired boolean default false,
    width integer default 0,
    sectionid bigint default 0,
    doctypeid bigint default 0,
    isswitch boolean default false,
    includedstages text,
    excludedstages text,
    includedroles text,
    excludedroles text,
    formpropertyname text,
    propertytype integer default 0,
    parentformpropertyid bigint default 0,
    ishelp boolean default false,
    helptext text,
    helpdisplaytype integer default 0,
    validationmessage text,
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

create table if not exists ellanoforms_formroles (
    formroleid bigserial primary key,
    roleid bigint default 0,
    formid bigint default 0,
    appconfigurationid bigint default 0,
    isduplicateform boolean default false,
    defaultsavesetting integer default 0,
    jstext text,
    refuniqueid text,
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

create table if not exists ellanoforms_forms (
    formid bigserial primary key,
    formname text,
    doctypeid bigint default 0,
    formtypeid bigint default 0,
    url text,
    isdefault boolean default false,
    formuniqueid text,
    jsurl text,
    jstext text,
    defaultjsurl text,
    formjsvariablename text,
    parentformid bigint default 0,
    photourl text,
    isdefaultformchanged boolean default false,
    formjson text,
    reportid bigint default 0,
    forminstalledappid bigint default 0,
    editformname text,
    successmessage text,
    editformsuccessmessage text,
    formsaveobject text,
    onsuccessfunction text,
    templatetext text,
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
    jsondata text
);

create table if not exists ellanoforms_formvalidations (
    formvalidationid bigserial primary key,
    formvalidationname text,
    formids text,
    errormessage text,
    executiontypeid integer default 0,
    formtypeid integer default 0,
    validationtypeid integer default 0,
    reportid bigint default 0,
    staticfilter text,
    systemname text,
    methodproviderid bigint default 0,
    methodname text,
    parameters text,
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

create table if not exists ellanoforms_propertysettings (
    propertysettingid bigserial primary key,
    formpropertyid bigint default 0,
    controlpropertyid bigint default 0,
    value text,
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

create table if not exists ellanoforms_scanproperties (
    scanpropertyid bigserial primary key,
    settingmethod text,
    docpropertyid bigint default 0,
    formpropertyid bigint default 0,
    minlength bigint default 0,
    maxlength bigint default 0,
    jsurl text,
    reportid bigint default 0,
    filtercolumn text,
    templatetext text,
    sumcolumn text,
    enablecount boolean default false,
    displaytext text,
    actionproviderid bigint default 0,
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

create table if not exists ellanoforms_sectionproperties (
    sectionpropertyid bigserial primary key,
    sectionid bigint default 0,
    formid bigint default 0,
    sectionpropertyname text,
    groupname text,
    sectiontype integer default 0,
    width integer default 0,
    rowindex integer default 0,
    sectionpropertystatusid integer default 0,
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

create table if not exists ellanoforms_sections (
    sectionid bigserial primary key,
    formid bigint default 0,
    sectionname text,
    sectiontype bigint default 0,
    rowindex bigint default 0,
    enableautocollapse boolean default false,
    hidesection boolean default false,
    hyperlinksection boolean default false,
    parentdivid text,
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

create table if not exists ellanoforms_seriessettingproperties (
    seriessettingpropertyid bigserial primary key,
    formpropertyid bigint default 0,
    docpropertyid bigint default 0,
    docpropertyname text,
    formpropertyname text,
    ismanualseries boolean default false,
    refformpropertyid bigint default 0,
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

create table if not exists ellanoforms_subforms (
    subformid bigserial primary key,
    subformname text,
    parentformid bigint default 0,
    childformid bigint default 0,
    installedappid bigint default 0,
    relationpropertyid bigint default 0,
    enablesubformsettings boolean default false,
    enablelistformsettings boolean default false,
    buttonname text,
    formpropertyid bigint default 0,
    isgridview boolean default false,
    subformpropertieslistjson text,
    templatehtml text,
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

create table if not exists ellanoforms_tagsettings (
    tagsettingid bigserial primary key,
    tagtypeid bigint default 0,
    tagcategoryid bigint default 0,
    formid bigint default 0,
    isapplyfilter boolean default false,
    appliedapps text,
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

create table if not exists ellanoforms_texteditorproperties (
    texteditorpropertyid bigserial primary key,
    tokenreportid bigint default 0,
    docpropertyid bigint default 0,
    formpropertyid bigint default 0,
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

create table if not exists ellanoforms_validations (
    validationid bigserial primary key,
    validationtype text,
    regularexp text,
    errormessage text,
    formpropertyid bigint default 0,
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

create table if not exists ellanoforms_validationsettings (
    validationsettingid bigserial primary key,
    formvalidationid bigint default 0,
    executiontypeid integer default 0,
    formpropertyid bigint default 0,
    formpropertyid2 bigint default 0,
    infopropertyname text,
    reportcolumnid bigint default 0,
    expoperator text,
    errormessage text,
    validationtext text,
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

create table if not exists ellanogps_gpssettings (
    gpssettingid bigserial primary key,
    distance integer default 0,
    timeinterval integer default 0,
    intervaltype integer default 0,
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

create table if not exists ellanogps_gpsusers (
    gpsuserid bigint default 0,
    userid bigint default 0,
    gpsstatusid integer default 0,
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

create table if not exists ellanointegrations_integrationproviders (
    integrationproviderid bigserial primary key,
    servicename text,
    uniqueid text,
    controllerclass text,
    apitype integer default 0,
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

create table if not exists ellanointegrations_integrators (
    integratorid bigserial primary key,
    integratortype integer default 0,
    integratorname text,
    uniqueid text,
    providerids text,
    authtoken text,
    nextscheduledate timestamp default now(),
    integratorstatusid boolean default false,
    integratorreferenceid integer default 0,
    description text,
    code text,
    seriesid bigint default 0,
    userid bigint default 0,
    isuser boolean default false,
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

create table if not exists ellanointegrations_providers (
    providerid bigserial primary key,
    integratortype bigint default 0,
    providername text,
    uniqueid text,
    refsourceid bigint default 0,
    installedappid bigint default 0,
    enablessl boolean default false,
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

create table if not exists ellanointegrations_providersettings (
    providersettingid bigserial primary key,
    uniqueid text,
    settingname text,
    settingvalue text,
    encryptdecrypttypeid integer default 0,
    providerid bigint default 0,
    settingtypeid integer default 0,
    isinput boolean default false,
    settingsubtypeid integer default 0,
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

create table if not exists ellanointegrations_serviceintegrators (
    serviceintegratorid bigserial primary key,
    serviceid bigint default 0,
    integratorid bigint default 0,
    userid bigint default 0,
    timeinterval integer default 0,
    isupdate boolean default false,
    istodate boolean default false,
    displaytext text,
    lastsyncdate timestamp default now(),
    todate timestamp default now(),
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

create table if not exists ellanointegrations_serviceresponses (
    serviceresponseid bigserial primary key,
    serviceid bigint default 0,
    propertyname text,
    propertyvalue text,
    responsemessage text,
    responsestatusid integer default 0,
    uniqueid text,
    responseserviceid bigint default 0,
    duration integer default 0,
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

create table if not exists ellanointegrations_services (
    serviceid bigserial primary key,
    providerid bigint default 0,
    parentserviceid text,
    servicename text,
    servicecode text,
    uniqueid text,
    dataapiid bigint default 0,
    methodtypeid integer default 0,
    servicetypeid integer default 0,
    responseserviceid bigint default 0,
    iscustomjson boolean default false,
    url text,
    integrationproviderid bigint default 0,
    enablelog boolean default false,
    ispagination boolean default false,
    pageindex integer default 0,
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
    bussinesscontrollerclass text
);

create table if not exists ellanointegrations_servicesettings (
    servicesettingid bigserial primary key,
    serviceid bigint default 0,
    settingname text,
    settingvalue text,
    settingtypeid integer default 0,
    encryptdecrypttypeid integer default 0,
    isinput boolean default false,
    uniqueid text,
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
    tenantid bigint default 0,
    settingsubtypeid bigint default 0
);

create table if not exists ellanointegrations_settings (
    settingid bigserial primary key,
    servicesettingid bigint default 0,
    settingvalue text,
    serviceintegratorid bigint default 0,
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
    indexno bigint default 0,
    settingname text,
    uniqueid bigint default 0
);

create table if not exists ellanointegrations_synclogs (
    synclogid bigserial primary key,
    syncid bigint default 0,
    syncmemberid bigint default 0,
    count integer default 0,
    notes text,
    synclogstatusid integer default 0,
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

create table if not exists ellanointegrations_syncs (
    syncid bigserial primary key,
    syncdate timestamp default now(),
    serviceintegratorid bigint default 0,
    initiatetypeid integer default 0,
    syncstatusid integer default 0,
    refguid uuid,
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

create table if not exists ellanonavigation_appgroupitems (
    appgroupitemid bigserial primary key,
    appgroupid bigint default 0,
    installedappid bigint default 0,
    appindex integer default 0,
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

create table if not exists ellanonavigation_appprovidertypes (
    appprovidertypeid serial primary key,
    appprovidertypename text,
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

create table if not exists ellanonavigation_appwidgetkeys (
    appwidgetkeyid bigserial primary key,
    appid integer default 0,
    widgetkey text,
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

create table if not exists ellanonavigation_defaultfilters (
    defaultfilterid bigserial primary key,
    installedappid bigint default 0,
    contactid bigint default 0,
    filterid bigint default 0,
    opt1 text,
    opt2 text,
    opt3 text,
    opt4 text,
    opt5 text,
    opt6 text,
    opt7 text,
    opt8 text,
    opt9 text,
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

create table if not exists ellanonavigation_layouttemplates (
    layouttemplateid serial primary key,
    layouttemplatename text,
    layoutimgurl text,
    layouttemplateurl text,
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

create table if not exists ellanonavigation_linkedapps (
    linkedappid bigserial primary key,
    appproviderid bigint default 0,
    connectedappid bigint default 0,
    url text,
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

create table if not exists ellanonavigation_listwidget (
    listwidgetid bigserial primary key,
    title text,
    uniqueid text,
    widgetlayoutid bigint default 0,
    widgetdesignid bigint default 0,
    widgetid bigint default 0,
    datalistid bigint default 0,
    templatetext text,
    headertext text,
    parameter text,
    linkurl text,
    js text,
    ispagination boolean default false,
    issearchable boolean default false,
    icon text,
    issortable boolean default false,
    groupby text,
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

create table if not exists ellanonavigation_lobportlets (
    lobportletid bigserial primary key,
    lobid bigint default 0,
    portletid bigint default 0,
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

create table if not exists ellanonavigation_portletwidgetsettings (
    portletwidgetsettingid bigserial primary key,
    portletwidgetid bigint default 0,
    widgetid bigint default 0,
    settingname text,
    settingvalue text,
    lobid bigint default 0,
    portalid bigint default 0,
    widgetsettingid bigint default 0,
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

create table if not exists ellanonavigation_userportlets (
    userportletid bigserial primary key,
    portletid bigint default 0,
    groupablestatusid bigint default 0,
    displayindex integer default 0,
    userid bigint default 0,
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

create table if not exists ellanopermissions_apppermissions (
    apppermissionid bigserial primary key,
    installedappid bigint default 0,
    systemname text,
    settingname text,
    permissionlevelid integer default 0,
    description text,
    applicablevalues text,
    stageid bigint default 0,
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

create table if not exists ellanopermissions_approlesettings (
    approlesettingid bigserial primary key,
    roleid bigint default 0,
    refid bigint default 0,
    refguid text,
    settingname text,
    settingvalue integer default 0,
    stageid bigint default 0,
    apppermissionid bigint default 0,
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

create table if not exists ellanopermissions_internalroles (
    internalroleid bigint primary key,
    internalrolename text,
    isadminrole boolean default false,
    description text,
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

create table if not exists ellanopermissions_roles (
    roleid bigserial primary key,
    rolename text,
    description text,
    ispublic boolean default false,
    autoassignment boolean default false,
    isadminrole boolean default false,
    internalroleid bigint default 0,
    securitymode integer default 0,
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
    displaymodeid bigint default 0,
    photourl text,
    themeid bigint default 0
);

create table if not exists ellanopermissions_userroles (
    userroleid bigserial primary key,
    userid bigint default 0,
    roleid bigint default 0,
    issysgenerated boolean default false,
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

create table if not exists ellanoportable_connectedforms (
    connectedformid bigserial primary key,
    formid bigint default 0,
    portabilityproviderid bigint default 0,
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
    tenantid bigint default 0,
    installedappid bigint default 0
);

create table if not exists ellanoportable_importcolumns (
    importcolumnid bigserial primary key,
    columnname text,
    formpropertyid bigint default 0,
    formid bigint default 0,
    uniqueid text,
    portabilityproviderid bigint default 0,
    customjson text,
    defaultvalue text,
    isdefault boolean default false,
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
    installedappid bigint default 0
);

create table if not exists ellanoportable_importformats (
    importformatid serial primary key,
    importformatname text,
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

create table if not exists ellanoportable_importlogs (
    importlogid bigserial primary key,
    importid bigint default 0,
    count integer default 0,
    errorcount integer default 0,
    notes text,
    linenumber integer default 0,
    logtypeid integer default 0,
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

create table if not exists ellanoportable_importrows (
    importrowid bigserial primary key,
    tableid integer default 0,
    recordid integer default 0,
    importid bigint default 0,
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

create table if not exists ellanoportable_imports (
    importid bigserial primary key,
    importfilepath text,
    actualpath text,
    portabilityproviderid bigint default 0,
    branchid bigint default 0,
    importstatusid integer default 0,
    importedcount integer default 0,
    errorcount integer default 0,
    childtenantserrorcount integer default 0,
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

create table if not exists ellanoportable_portabilityproviders (
    portabilityproviderid bigserial primary key,
    portabilityprovidername text,
    uniqueid text,
    description text,
    appid bigint default 0,
    rolesetting bigint default 0,
    installedappid bigint default 0,
    reportid bigint default 0,
    executiontypeid integer default 0,
    flattablename text,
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

create table if not exists ellanoreports_filtercolumns (
    filtercolumnid bigserial primary key,
    filterid bigint default 0,
    filtercolumnname text,
    columnindex integer default 0,
    defaultvalue text,
    addlvalue text,
    operator text,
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

create table if not exists ellanoreports_portletwidgetreports (
    portletwidgetreportid bigserial primary key,
    portletwidgetid bigint default 0,
    reportid bigint default 0,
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

create table if not exists ellanoreports_reporttype (
    reporttypeid bigserial primary key,
    reporttypevalue integer default 0,
    reporttypename text,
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

create table if not exists ellanoreports_viewreportproviders (
    reportproviderid bigserial primary key,
    viewname text,
    uniqueid text,
    groupname text,
    providerclass text,
    reporttypeid integer default 0,
    filterurl text,
    onclick text,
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

create table if not exists ellanothemes_backgroundimages (
    backgroundimageid bigserial primary key,
    thumbnail text,
    isdefault boolean default false,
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

create table if not exists ellanothemes_displaymodes (
    displaymodeid bigserial primary key,
    displaymodename text,
    primarycolor text,
    transparentprimarycolor text,
    secondarycolor text,
    highlightcolor text,
    primarytextcolor text,
    secondarytextcolor text,
    paletteid bigint default 0,
    highlighttextcolor text,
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

create table if not exists ellanothemes_layoutsettings (
    layoutsettingid bigserial primary key,
    layoutid bigint default 0,
    settingvalue text,
    logoimageurl text,
    isoverridelogo boolean default false,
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

create table if not exists ellanothemes_themes (
    themeid bigserial primary key,
    themename text,
    layoutid bigint default 0,
    detailsviewid bigint default 0,
    backgroundimageid bigint default 0,
    isdefault boolean default false,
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
    installedappid bigint default 0
);

create table if not exists ellanotransact_taxclassification (
    taxclassificationid bigint primary key,
    name text,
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

create table if not exists ellanoutilities_conflicts (
    conflictid bigserial primary key,
    conflictname text,
    reportid bigint default 0,
    description text,
    roles text,
    ismandatory boolean default false,
    issms boolean default false,
    isemail boolean default false,
    thresoldlevel bigint default 0,
    recurringdate timestamp default now(),
    conflicttype text,
    tenuretype text,
    tenurevalue integer default 0,
    nextrundate timestamp default now(),
    conflictlogid bigint default 0,
    overallcount bigint default 0,
    code text,
    seriesid bigint default 0,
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

create table if not exists ellanoutilities_conflictslog (
    conflictlogid bigserial primary key,
    conflictid bigint default 0,
    count bigint default 0,
    conflicttype text,
    reportid bigint default 0,
    thresoldlevel bigint default 0,
    isexecuteinalldistributors boolean default false,
    countreportid bigint default 0,
    datareportid bigint default 0,
    iscomparison boolean default false,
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

create table if not exists galmeliocommunications_copyitems (
    copyitemid bigserial primary key,
    templateid bigint default 0,
    copyitemname text,
    itemindex integer default 0,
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

create table if not exists galmeliocommunications_templateproviders (
    templateproviderid bigserial primary key,
    providerclass text,
    notes text,
    code text,
    systemname text,
    templateprovidername text,
    groupname text,
    viewname text,
    seriesid bigint default 0,
    appproviderid text,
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
    issystemgenerated boolean default false,
    installedappid bigint default 0,
    appproviderid_text text
);

create table if not exists galmeliocommunications_templates (
    templateid bigserial primary key,
    templateproviderid bigint default 0,
    templatename text,
    templatetext text,
    issystemdefined boolean default false,
    refguid text,
    templateimageurl text,
    templateapplytype integer default 0,
    templatefilename text,
    datalistid bigint default 0,
    code text,
    seriesid bigint default 0,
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
    templatefooter text,
    templateheader text,
    templatetypeid bigint default 0
);

create table if not exists galmeliocommunications_templatetypes (
    templatetypeid serial primary key,
    templatetypename text,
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

create table if not exists galmeliogps_meterreadings (
    meterreadingid bigserial primary key,
    contactid bigint default 0,
    vehicletypeid bigint default 0,
    startdate timestamp default now(),
    enddate timestamp default now(),
    startreading double precision default 0,
    endreading double precision default 0,
    tripid bigint default 0,
    tripgroupid bigint default 0,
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

create table if not exists galmeliogps_tripgroups (
    tripgroupid bigserial primary key,
    tripgroupname text,
    tripgroupstatusid integer default 0,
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

create table if not exists galmeliogps_trips (
    tripid bigserial primary key,
    contactid bigint default 0,
    tripgroupid bigint default 0,
    toaddressid bigint default 0,
    startdate timestamp default now(),
    enddate timestamp default now(),
    tripstatusid integer default 0,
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

create table if not exists galmeliogps_triptrack (
    triptrackid bigserial primary key,
    tripid bigint default 0,
    triptrackstatusid integer default 0,
    startdate timestamp default now(),
    gpslocationid bigint default 0,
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

create table if not exists ixremexnavigation_layouts (
    layoutid serial primary key,
    tbid bigint default 0,
    layoutname text,
    pageid integer default 0,
    roles text,
    users text,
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

create table if not exists ixremexnavigation_searchtemplates (
    searchtemplateid bigserial primary key,
    tbid bigint default 0,
    searchtemplatename text,
    installedpageid integer default 0,
    roles text,
    users text,
    templatetext text,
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

create table if not exists tteamnotifications_conflictoptions (
    conflictoptionid bigserial primary key,
    conflictid bigint default 0,
    optionname text,
    expoptid integer default 0,
    optionvalue1 text,
    optionvalue2 timestamp default now(),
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

create table if not exists tteamnotifications_conflictproviders (
    conflictproviderid bigserial primary key,
    conflictprovidername text,
    uniqueid text,
    providername text,
    description text,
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

create table if not exists ellano_appstorescreenshots (
    appimageid bigint default 0,
    appproviderid bigint default 0,
    imageurl text
);

create table if not exists ellano_columns (
    columnid serial primary key,
    columnname text,
    datatypeid bigint default 0
);

create table if not exists ellano_currency (
    currencyid bigserial primary key,
    currencyname text,
    shortcode text,
    currencysymbol text,
    integerpart text,
    decimalpart text,
    property text
);

create table if not exists ellano_currencyconversion (
    fromcurrencyid bigint default 0,
    tocurrencyid bigint default 0
);

create table if not exists ellano_dataapi (
    dataapiid bigserial primary key,
    dataapiname text,
    tablename text,
    uniqueid bigint default 0
);

create table if not exists ellano_stagecolors (
    stagecolorid bigserial primary key,
    colorname text,
    colorcode text
);

create table if not exists ellano_userportlets (
    userportletid bigserial primary key,
    userid bigint default 0,
    portletid bigint default 0,
    groupablestatusid bigint default 0,
    displayindex integer default 0,
    tenantid bigint default 0,
    statusid integer default 0,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    ownerid bigint default 0,
    remoteid text,
    versionguid text,
    ipaddress text
);

create table if not exists ellanoapps_marketplace (
    marketplaceid bigserial primary key,
    refid bigint default 0,
    uniqueid text,
    description text,
    displaytext text,
    typeid integer default 0
);

create table if not exists ellanoapps_versiongroups (
    versiongroupid bigserial primary key,
    groupname text,
    versionid bigint default 0
);

create table if not exists ellanoautomation_actionrecipients (
    actionrecipientid bigserial primary key,
    ruleactionid bigint default 0,
    userrecipients text,
    rolerecipients text,
    externalrecipients text,
    primarycolumn text,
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

create table if not exists ellanoautomationutilities_progesstodos (
    todoid bigserial primary key,
    actiontype integer default 0,
    workflowid integer default 0,
    name text,
    description text,
    createddate timestamp default now(),
    helplink text,
    formid bigint default 0,
    stageid bigint default 0,
    helplinktext text,
    actiontext text,
    configid bigint default 0,
    query text,
    appid bigint default 0,
    reportid bigint default 0,
    "index" integer default 0,
    exclude boolean default false,
    taskopen boolean default false,
    pkitemgroup text,
    statusid integer default 0,
    todoopencount integer default 0
);

create table if not exists ellanoautomationutilities_workflows (
    workflowid serial primary key
);

create table if not exists ellanocommunications_tasks (
    taskid bigserial primary key,
    duedate timestamp default now(),
    fromuserid bigint default 0,
    tasktypeid integer default 0,
    subject text,
    body text,
    acceptedby bigint default 0,
    accepteddate timestamp default now(),
    closeddate timestamp default now(),
    taskstatusid integer default 0,
    ruleid bigint default 0,
    parenttaskid bigint default 0,
    rejectformid bigint default 0,
    rejectformpkid bigint default 0,
    parentrefguid text,
    confirmkeytext text,
    rejectkeytext text,
    approvalformid bigint default 0,
    approvalformpkid bigint default 0,
    tasktype text,
    installedappid bigint default 0,
    ruleactionid bigint default 0,
    refid text,
    refguid text,
    startdate timestamp default now(),
    accesstypeid integer default 0,
    versionguid text,
    createddate timestamp default now(),
    createdby bigint default 0,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid bigint default 0,
    ownerid bigint default 0,
    remoteid text,
    tenantid bigint default 0,
    statusid integer default 0,
    stageupdateddate timestamp default now(),
    stageid bigint default 0,
    isreopened boolean default false,
    duration text,
    actualstartdate timestamp default now(),
    actualenddate timestamp default now(),
    executedactionid text,
    assignedto bigint default 0,
    remarks text,
    code text,
    alerttime text,
    seriesid bigint default 0,
    priorityid integer default 0
);

create table if not exists ellanocommunications_whatsappproviders (
    providerid bigserial primary key,
    providername text,
    incomingurl text,
    outgoingurl text
);

create table if not exists ellanocommunications_whatsappsenders (
    senderid bigserial primary key,
    sendername text,
    username text,
    password text,
    apikey text,
    isdefault boolean default false,
    userid bigint default 0,
    providerid bigint default 0
);

create table if not exists ellanodatasources_dataapis (
    dataapiid bigserial primary key,
    uniqueid text,
    apiname text,
    packagename text,
    appname text,
    modulename text,
    methodname text,
    idvalue text,
    methodproviderid bigint default 0,
    fromurl text,
    description text,
    installedappid bigint default 0,
    paramname1 text,
    paramname2 text,
    paramname3 text,
    paramname4 text,
    paramname5 text,
    paramname6 text,
    paramname7 text,
    paramname8 text,
    mappingjson text,
    executiontypeid integer default 0,
    requesttypeid integer default 0,
    versionguid text,
    staticfilter text,
    isdefault boolean default false,
    createddate timestamp default now(),
    createdby bigint default 0,
    hasidvalue boolean default false,
    apitypeid integer default 0,
    enablelog boolean default false,
    lastupdateddate timestamp default now(),
    lastupdatedby bigint default 0,
    statusid integer default 0
);

create table if not exists ellanodatasources_datalistcolumns (
    datalistcolumnid bigserial primary key,
    datalistid bigint default 0,
    columnname text,
    aliasname text,
    datatypeid bigint default 0,
    isprimarykey boolean default false,
    versionguid text,
    installedappid bigint default 0,
    staticfiltercontroltypeid integer default 0
);

create table if not exists ellanodatasources_datalistconditiongroups (
    datalistconditiongroupid bigserial primary key,
    groupid bigint default 0,
    logicaloperatortypeid integer default 0,
    logicaloperatortype text,
    datalistid bigint default 0,
    conditions text
);

create table if not exists ellanodatasources_datalistconditions (
    datalistconditionid bigserial primary key,
    conditiontypeid integer default 0,
    relationaloperatortypeid integer default 0,
    conditionvalue text,
    datalistconditiongroupid bigint default 0,
    docpropertyid bigint default 0
);

create table if not exists ellanodatasources_datalistjoins (
    datalistjoinid bigserial primary key,
    leftdocpropertyid bigint default 0,
    rightdocpropertyid bigint default 0,
    jointype text,
    datalistid bigint default 0
);

create table if not exists ellanodatasources_datalists (
    datalistid bigserial primary key,
    datalistname text,
    datalisttypeid integer default 0,
    databasetypeid integer default 0,
    datalistmodeid integer default 0,
    uniqueid text,
    datasourceid bigint default 0,
    isstoredprocedure boolean default false,
    dataproviderid bigint default 0,
    querystring text,
    jsfilepath text,
    js text,
    searchcolumns text,
    contactcolumns text,
    sortby text,
    parameters text,
    latid numeric default 0,
    lngid numeric default 0,
    sourceid integer default 0,
    ownerid integer default 0,
    stageupdatetable text,
    providerclass text,
    objectname text,
    startingdate timestamp default now(),
    tenuretype text,
    tenuretypeid integer default 0,
    tenurevalue integer default 0,
    nextrundate timestamp default now(),
    storedprocedurename text,
    flattablename text,
    isflattable boolean default false,
    scheduler boolean default false,
    onevent boolean default false,
    querytypeid bigint default 0,
    groupby text,
    orderby text,
    columnstring text,
    replacequerystring text,
    defaultcolumns text,
    datalistcolumns text,
    iswhere boolean default false,
    isinternaldatalist boolean default false,
    hasidentityfilter boolean default false,
    tabletypeid integer default 0,
    iscommon boolean default false,
    dynamicquery text,
    customfilters text,
    isautodata boolean default false,
    installedappid bigint default 0,
    isgroupby boolean default false,
    enableinsidewhere boolean default false
);

create table if not exists ellanodatasources_datalisttables (
    datalisttableid bigserial primary key,
    doctypeid bigint default 0,
    datalistid bigint default 0,
    aliasname text
);

create table if not exists ellanodatasources_datasourceproviders (
    datasourceproviderid bigserial primary key,
    datasourceprovidername text,
    providertypeid text,
    uniqueid text,
    pluginsourceproviderid bigint default 0
);

create table if not exists ellanodatasources_datasources (
    datasourceid bigserial primary key,
    datasourcename text,
    uniqueid text,
    datasourceproviderid bigint default 0,
    userid text,
    password text,
    userdeviceid text
);

create table if not exists ellanodatasources_methodproviders (
    methodproviderid bigserial primary key,
    requestjson text,
    systemname text,
    uniqueid text,
    methodname text,
    paramtypes text,
    isasync boolean default false,
    requesttype integer default 0,
    requesttypeid integer default 0
);

create table if not exists ellanodatasources_settings (
    settingid bigserial primary key,
    settingname text,
    settingvalue bigint default 0,
    datasourceproviderid bigint default 0
);

create table if not exists ellanoforms_documenttypes (
    documenttypeid serial primary key,
    documenttypename text,
    documentgroup text
);

create table if not exists ellanointegrations_builder_formelements (
    elementid bigserial primary key,
    formid bigint default 0
);

create table if not exists ellanointegrations_builder_forms (
    formid bigserial primary key,
    whereclause text
);

create table if not exists ellanointegrations_builder_reports (
    reportid bigserial primary key,
    reportname text,
    builderreportid bigint default 0
);

create table if not exists ellanointegrations_dataapi (
    dataapiid bigserial primary key,
    tablename text,
    uniqueid bigint default 0,
    dataapiname text
);

create table if not exists ellanointegrations_responsestatuses (
    responsestatusid serial primary key,
    responsestatusname text
);

create table if not exists ellanointegrations_serviceintegratorsettings (
    serviceintegratorsettingid bigserial primary key,
    settingvalue text,
    serviceintegratorid bigint default 0,
    settingid bigint default 0,
    settingsubtypeid integer default 0
);

create table if not exists ellanointegrations_servicetypes (
    servicetypeid serial primary key,
    servicetypename text
);

create table if not exists ellanointegrations_settingsubtypes (
    settingsubtypeid serial primary key,
    settingsubtypename text
);

create table if not exists ellanointegrations_settingtypes (
    settingtypeid bigserial primary key,
    settingtypename text,
    encryptdecrypttypeid integer default 0
);

create table if not exists ellanonavigation_kpiprovider (
    kpiproviderid bigserial primary key,
    kpiprovidername text,
    label text,
    query text,
    queryparameters text,
    class text
);

create table if not exists ellanoqa_definition (
    definitionid bigserial primary key,
    questionname text,
    reportid bigint default 0,
    widgetid bigint default 0,
    portletid bigint default 0,
    visualization bigint default 0,
    property text
);

create table if not exists ellanosync_appsyncsettings (
    syncsettingid bigserial primary key,
    appid bigint default 0,
    syncquery text,
    applyfor integer default 0,
    applyfordoctypeid bigint default 0,
    applyforpropertyid bigint default 0,
    fromdoctypeid bigint default 0
);

create table if not exists ellanosync_joinsettings (
    joinsettingid bigserial primary key,
    syncsettingid bigint default 0,
    jointypeid integer default 0,
    joindoctypeid bigint default 0,
    joindocpropertyid bigint default 0,
    syncdoctypeid bigint default 0,
    syncdocpropertyid bigint default 0,
    fromdoctypeid bigint default 0
);

create table if not exists ellanosync_manipulationsettings (
    manipulationsettingid bigserial primary key,
    appid bigint default 0,
    doctypeid bigint default 0,
    srcidproperty bigint default 0,
    srctextproperty bigint default 0,
    dstidproperty bigint default 0,
    joindoctypeid bigint default 0,
    joinpropertyid bigint default 0
);

create table if not exists ellanothemes_detailsviews (
    detailsviewid bigserial primary key,
    detailsviewhtml text,
    detailsviewname text,
    detailsviewindex integer default 0
);

create table if not exists ellanothemes_layouts (
    layoutid bigserial primary key,
    layoutname text,
    layoutindex integer default 0,
    isstructenable boolean default false
);

create table if not exists galmeliocmn_lobs (
    lobid bigserial primary key,
    lobname text,
    taggroupid bigint default 0
);

create table if not exists galmeliocommunications_mailservers (
    mailserverid bigserial primary key,
    servername text,
    outservername text,
    inservername text,
    outauthtypeid integer default 0,
    inauthtypeid integer default 0,
    inportno integer default 0,
    outportno integer default 0,
    insslportno integer default 0,
    outsslportno integer default 0,
    requiresssl boolean default false,
    servertypeid integer default 0,
    isdefaultcredentials boolean default false
);

create table if not exists galmeliocommunications_smsproviders (
    smsproviderid bigserial primary key,
    smsprovidername text,
    incomingurl text,
    outgoingurl text,
    seriesid bigint default 0,
    code text
);

create table if not exists galmeliocommunications_smssenders (
    smssenderid bigserial primary key,
    smssendername text,
    username text,
    password text,
    apikey text,
    isdefault boolean default false,
    smsproviderid bigint default 0,
    tenantid bigint default 0,
    versionguid text,
    statusid integer default 0
);

create table if not exists galmeliocrm_contactaddress (
    contactaddressid bigserial primary key,
    aliasname text
);

create table if not exists galmeliocrm_contacts (
    contactid bigserial primary key,
    contactname text
);

create table if not exists galmeliocrm_designations (
    designationid bigserial primary key,
    designationname text
);

create table if not exists galmeliocrm_employees (
    employeeid bigserial primary key,
    designationid bigint default 0,
    firstname text,
    lastname text
);

create table if not exists galmeliocrm_leads (
    leadid bigserial primary key,
    contactpersonname text,
    organizationname text
);

create table if not exists galmeliocrm_taskpriorities (
    priorityname text,
    taskpriorityid bigint default 0
);

create table if not exists galmeliocrm_visitors (
    visitorid bigserial primary key,
    mobilenumber text,
    employeeid bigint default 0,
    photourl text,
    installedappid bigint default 0,
    organizationname text,
    comingfrom text,
    accesscode text,
    code text,
    emailid text,
    fullname text,
    title integer default 0,
    futureinvitation boolean default false,
    timeofvisit timestamp default now(),
    dateofvisit timestamp default now(),
    createddate timestamp default now(),
    purposeofvisit integer default 0,
    stageid bigint default 0
);

create table if not exists galmeliodms_digitalcertificates (
    certificateid bigserial primary key,
    certificatename text,
    path text,
    imgurl text,
    reason text,
    location text,
    password text,
    hashalgorithm bigint default 0,
    signaturefield text,
    pathid bigint default 0,
    imageurlid bigint default 0,
    tenantid bigint default 0,
    signatureheight numeric default 0,
    signaturewidth numeric default 0
);

create table if not exists galmeliotransact_templaterules (
    templateruleid bigserial primary key,
    statusid integer default 0
);

create table if not exists galmeliotransact_templatesettings (
    templateid bigserial primary key,
    lobid bigint default 0,
    branchid bigint default 0,
    appinstalledappid bigint default 0,
    templateruleid bigint default 0,
    templatesettingid bigint default 0,
    companyid bigint default 0,
    statusid integer default 0,
    versionguid text,
    createddate timestamp default now(),
    lastupdateddate timestamp default now(),
    tenantid bigint default 0
);

-- Tables whose key takes its values from a sequence, as last seeded by proc_seedidentity;
-- DocTypeManager deletes a table's row when it turns its identity off.
create table if not exists _tableidentity (
    tablename text primary key,
    columnname text,
    sequencename text
);

-- Sets every sequence behind a column default (serial keys and the sequences DocTypeManager adds)
-- to the largest key in its table, so the next insert follows rows written with explicit keys;
-- never back, as keys of rows moved out (archived event logs) stay taken.
create or replace procedure proc_seedidentity()
language plpgsql
as $$
declare
    r record;
    maxid bigint;
    lastid bigint;
begin
    for r in
        select c.table_name, c.column_name, pg_get_serial_sequence(quote_ident(c.table_name), c.column_name) as seq
        from information_schema.columns c
        join information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name and t.table_type = 'BASE TABLE'
        where c.table_schema = 'public' and c.column_default like 'nextval(%'
    loop
        continue when r.seq is null;
        insert into _tableidentity (tablename, columnname, sequencename) values (r.table_name, r.column_name, r.seq)
            on conflict (tablename) do update set columnname = excluded.columnname, sequencename = excluded.sequencename;
        execute format('select max(%I) from %I', r.column_name, r.table_name) into maxid;
        execute format('select case when is_called then last_value end from %s', r.seq) into lastid;
        maxid := greatest(maxid, lastid);
        perform setval(r.seq, coalesce(maxid, 1), maxid is not null);
    end loop;
end
$$;

-- The same for identity columns (GENERATED ... AS IDENTITY, as the PgSql dialect's Create makes).
create or replace procedure proc_seedidentity_new()
language plpgsql
as $$
declare
    r record;
    maxid bigint;
begin
    for r in
        select c.table_name, c.column_name, pg_get_serial_sequence(quote_ident(c.table_name), c.column_name) as seq
        from information_schema.columns c
        where c.table_schema = 'public' and c.is_identity = 'YES'
    loop
        continue when r.seq is null;
        execute format('select max(%I) from %I', r.column_name, r.table_name) into maxid;
        perform setval(r.seq, coalesce(maxid, 1), maxid is not null);
    end loop;
end
$$;

-- Proc_TemplateDbInsertsAsync: the tenant's own row, its admin user with the admin role, and the
-- anonymous user, as IdentityManager.GetIdentityAsync and TenancyManager read them at login.
create or replace procedure proc_templatedbinserts(p_tenantid bigint, p_tenantname text, p_shortcode integer,
    p_ellanoid text, p_phone text, p_email text, p_contactname text, p_anonymoususerid text)
language plpgsql
as $$
declare
    v_userid bigint;
    v_roleid bigint;
begin
    insert into ellano_tenants (tenantid, tenantname, shortcode, statusid, versionguid)
        values (p_tenantid, p_tenantname, p_shortcode::text, 1, gen_random_uuid()::text)
        on conflict (tenantid) do nothing;

    insert into ellanocmn_users (username, phonenumber, emailaddress, ellanoid, defaulttenantid, loginenabled, statusid, tenantid, versionguid)
        values (p_contactname, p_phone, p_email, p_ellanoid, p_tenantid, true, 1, p_tenantid, gen_random_uuid()::text)
        returning userid into v_userid;

    insert into ellanopermissions_roles (rolename, description, isadminrole, internalroleid, statusid, tenantid, versionguid)
        values ('Admin', 'Admin', true, 16, 1, p_tenantid, gen_random_uuid()::text)
        returning roleid into v_roleid;

    insert into ellanopermissions_userroles (userid, roleid, issysgenerated, statusid, tenantid, versionguid)
        values (v_userid, v_roleid, true, 1, p_tenantid, gen_random_uuid()::text);

    if coalesce(p_anonymoususerid, '') <> '' then
        insert into ellanocmn_users (username, ellanoid, defaulttenantid, loginenabled, statusid, tenantid, versionguid)
            values ('Anonymous User', p_anonymoususerid, p_tenantid, false, 1, p_tenantid, gen_random_uuid()::text);
    end if;
end
$$;

-- Proc_TemplateDbInsertsAsync, second step: the internal roles (Membership.Enums.InternalRole) that
-- roles point at by InternalRoleId.
create or replace procedure proc_defaultdata(p_tenantid bigint)
language plpgsql
as $$
begin
    insert into ellanopermissions_internalroles (internalroleid, internalrolename, isadminrole, description, statusid, tenantid, versionguid)
    select r.id, r.name, r.id in (15, 16, 29), replace(r.name, '_', ' '), 1, p_tenantid, gen_random_uuid()::text
    from (values (1, 'CEO'), (2, 'Accounts_Manager'), (3, 'Accounts_Executive'), (4, 'Customer_Service_Manager'),
                 (5, 'Customer_Service_Executive'), (6, 'Sales_Executive'), (7, 'Sales_Manager'), (8, 'Procurement_Manager'),
                 (9, 'Warehouse_Manager'), (10, 'Warehouse_Executive'), (11, 'Operations_Manager'), (12, 'Bussiness_Head'),
                 (13, 'HR_Executive'), (14, 'HR_Manager'), (15, 'Super_Administrators'), (16, 'Tenant_Admin'),
                 (17, 'Operations_Executive'), (18, 'Marketing_Manager'), (19, 'Marketing_Executive'), (20, 'General_Manager'),
                 (21, 'Customer_Admin'), (22, 'Promoter'), (23, 'Procurement_Executive'), (24, 'Vendor_Admin'),
                 (25, 'Support_Executive_OnSite'), (26, 'Support_Executive_OffSite'), (27, 'Support_Manager'), (28, 'No_Match'),
                 (29, 'Admin')) as r(id, name)
    on conflict (internalroleid) do nothing;
end
$$;

-- TelroNex chats: chat groups and their members (ChatGroupEntity, ChatRecipientEntity; the raw
-- queries of ChatManager read them as Ellanonotify_ChatGroups/_ChatRecipients). The messages
-- themselves (ChatEntity) live in the tenant's document store, collection Ellanonotify_Chats.
create table if not exists ellanonotify_chatgroups (
    chatgroupid bigserial primary key,
    groupname text,
    isprivate boolean default false,
    recipient1 bigint default 0,
    recipient2 bigint default 0,
    photourl text,
    lastmessage text,
    messagelastupdateddate text,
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

create table if not exists ellanonotify_chatrecipients (
    chatrecipientid bigserial primary key,
    chatgroupid bigint default 0,
    recipientid bigint default 0,
    lastseen text,
    isadmin boolean default false,
    lastmessage text,
    ismute boolean default false,
    draftmessage text,
    isblock boolean default false,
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

-- Galmelio CRM visitors: the visitor agreement and contact link, the contact a checked-in
-- visitor becomes, and the check-out record FeedBackPostActionProvider writes.
alter table galmeliocrm_visitors add column if not exists agreement boolean default false;
alter table galmeliocrm_visitors add column if not exists contactid bigint default 0;
-- The visitor type the visitor form saves (1 walk-in, 2 pre-invite), read by the stage change,
-- and the base columns a form save writes (BaseRepository.SetDefaultValues).
alter table galmeliocrm_visitors add column if not exists visitortype integer default 0;
alter table galmeliocrm_visitors add column if not exists versionguid text, add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(), add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0, add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0, add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text, add column if not exists ownerid bigint default 0, add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0, add column if not exists tenantid bigint default 0;
alter table galmeliocrm_contacts add column if not exists photourl text;
alter table galmeliocrm_contacts add column if not exists installedappid bigint default 0;
alter table galmeliocrm_contacts add column if not exists createdby bigint default 0;
alter table galmeliocrm_contacts add column if not exists createddate timestamp default now();
alter table galmeliocrm_contacts add column if not exists versionguid text;
alter table galmeliocrm_contacts add column if not exists statusid integer default 0;
alter table galmeliocrm_contacts add column if not exists lastupdateddate timestamp default now(), add column if not exists lastupdatedby bigint default 0,
    add column if not exists latid numeric default 0, add column if not exists lngid numeric default 0, add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text, add column if not exists ownerid bigint default 0, add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0, add column if not exists tenantid bigint default 0;
-- A contact registered for login: IdentityManager.SetDefaultLoginNumberAsync copies its default
-- number and e-mail to its default login ones.
alter table galmeliocrm_contacts add column if not exists defaultnumberid bigint default 0;
alter table galmeliocrm_contacts add column if not exists defaultemailid bigint default 0;
alter table galmeliocrm_contacts add column if not exists defaultloginphonenumber bigint default 0;
alter table galmeliocrm_contacts add column if not exists defaultloginemail bigint default 0;
create table if not exists galmeliocrm_visitorcheckout (
    visitorcheckoutid bigserial primary key,
    visitorid bigint default 0,
    uniqueid text,
    checkoutdate timestamp default now(),
    comments text,
    rating integer default 0,
    installedappid bigint default 0,
    createdby bigint default 0,
    createddate timestamp default now(),
    versionguid text,
    statusid integer default 0,
    lastupdatedby bigint default 0,
    lastupdateddate timestamp default now()
);

-- AutomationUtilities: the workflow columns AutomationWorkFlow reads and the to-do flags
-- the overall percentage filters on.
alter table ellanoautomationutilities_workflows add column if not exists name text;
alter table ellanoautomationutilities_workflows add column if not exists description text;
alter table ellanoautomationutilities_workflows add column if not exists appgroup text;
alter table ellanoautomationutilities_workflows add column if not exists dashboardgroup text;
alter table ellanoautomationutilities_workflows add column if not exists reportgroup text;
alter table ellanoautomationutilities_workflows add column if not exists preactive boolean default false;
alter table ellanoautomationutilities_workflows add column if not exists installedappid bigint default 0;
alter table ellanoautomationutilities_workflows add column if not exists stageid bigint default 0;
alter table ellanoautomationutilities_workflows add column if not exists statusid integer default 0;
alter table ellanoautomationutilities_workflows add column if not exists createddate timestamp default now();
alter table ellanoautomationutilities_workflows add column if not exists versionguid text;
alter table ellanoautomationutilities_progesstodos add column if not exists ispretask integer default 0;
alter table ellanoautomationutilities_progesstodos add column if not exists iscompleted boolean default false;

-- Tasks: TaskEntity writes points, a numeric duration, and (a BaseEntity) ipaddress and deviceid.
alter table ellanocommunications_tasks add column if not exists points numeric default 0;
alter table ellanocommunications_tasks alter column duration type numeric using nullif(duration, '')::numeric;
alter table ellanocommunications_tasks add column if not exists ipaddress text;
alter table ellanocommunications_tasks add column if not exists deviceid bigint default 0;

-- Conflicts: the columns the Conflict/ConflictLog infos read that ellanoutilities_conflicts lacks.
alter table ellanoutilities_conflicts add column if not exists isexecuteinalldistributors boolean default false;
alter table ellanoutilities_conflicts add column if not exists countreportid bigint default 0;
alter table ellanoutilities_conflicts add column if not exists datareportid bigint default 0;
alter table ellanoutilities_conflicts add column if not exists iscomparison boolean default false;
alter table ellanoutilities_conflicts add column if not exists iscomparisonconflict boolean default false;
alter table ellanoutilities_conflicts add column if not exists query text;
alter table ellanoutilities_conflicts add column if not exists stageid bigint default 0;

-- Accounts and tenants (CommonManager.EmployeeChildTenantMapping): the child tenants mapped to an employee.
create table if not exists ellano_childtenantmapping (
    childtenantmappingid bigserial primary key,
    mappedemployeeid bigint default 0,
    childtenantid bigint default 0,
    isdefault boolean default false
);

-- Data sources: the columns the data-source entities write (their own and BaseEntity's) that the
-- tables above lack; unique ids hold the endpoint's unique name (text); the source-setting-options table.
alter table ellanodatasources_dataapis
    alter column uniqueid type text,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datalistcolumns
    add column if not exists docpropertyid bigint default 0,
    add column if not exists doctypeid bigint default 0,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datalistconditiongroups
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datalistconditions
    add column if not exists conditiontype integer default 0,
    add column if not exists datalistid bigint default 0,
    add column if not exists relationaloperatortype integer default 0,
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datalists
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists remoteid text,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datalistjoins
    add column if not exists jointypeid bigint default 0,
    add column if not exists leftdoctablealiasname text,
    add column if not exists rightdoctablealiasname text,
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datalisttables
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datasources
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_datasourceproviders
    add column if not exists providerclass text,
    add column if not exists providertype text,
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_settings
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
alter table ellanodatasources_methodproviders
    alter column uniqueid type text,
    add column if not exists versionguid text,
    add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0,
    add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0,
    add column if not exists statusid integer default 0,
    add column if not exists latid numeric default 0,
    add column if not exists lngid numeric default 0,
    add column if not exists sourceid bigint default 0,
    add column if not exists remoteid text,
    add column if not exists ownerid bigint default 0,
    add column if not exists ipaddress text,
    add column if not exists deviceid bigint default 0,
    add column if not exists tenantid bigint default 0;
create table if not exists ellanodatasources_sourcesettingoption (
    sourcesettingoptionid bigserial primary key,
    datasourceproviderid bigint default 0,
    settingname text,
    uniqueid text,
    value text,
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

-- Forms: the columns the doc-type and form managers filter on that the tables above lack
-- (DocProperty ShowOnForm/IsMetaInfo, FormProperty ControlTypeId); the doc-type relations info reads
-- the unique ids of its doc properties from ellanoforms_docproperties.uniqueid.
alter table ellanoforms_docproperties
    add column if not exists showonform boolean default false,
    add column if not exists ismetainfo boolean default false;
alter table ellanoforms_formproperties
    add column if not exists controltypeid integer default 0;

-- Apps: the columns the app import/export reads that the tables above lack
alter table ellanoanalytics_filters
    add column if not exists basefilter boolean default false,
    add column if not exists defaultfilteronuser text;

-- Themes: columns the layout managers read that no table had.
alter table ellano_widgets add column if not exists ispublic integer default 0;
alter table ellanoapps_versions
    add column if not exists forceupdate boolean default false,
    add column if not exists portletname text;
-- Portlet/Report.VersionNo are text, as the versions' versionno ("0.1") AppManager writes to them.
alter table ellano_portlets alter column versionno type text;
alter table ellanoanalytics_reports alter column versionno type text;
alter table ellano_widgets alter column versionno type text;
-- KPI/LinkDetails.DateFilterApplied is a flag.
alter table ellanoanalytics_reports alter column datefilterapplied type boolean using datefilterapplied::boolean,
    alter column datefilterapplied set default false;
-- ThemeManager reads the current theme and display mode of a user: his own, else one of his
-- roles', else the default theme with the first display mode.
create or replace function fn_getcurrenttheme(_userid bigint)
returns table (_themeid bigint, _displaymodeid bigint) language sql as $$
    select themeid, displaymodeid from (
        select u.themeid, u.displaymodeid, 1 as rank from ellanocmn_users u where u.userid = _userid and u.themeid <> 0
        union all
        select r.themeid, r.displaymodeid, 2 from ellanopermissions_roles r
            inner join ellanopermissions_userroles ur on ur.roleid = r.roleid where ur.userid = _userid and r.themeid <> 0
        union all
        select t.themeid, (select min(displaymodeid) from ellanothemes_displaymodes), 3 from ellanothemes_themes t where t.isdefault
    ) s order by rank limit 1
$$;
-- MyFavorite reads the user's favorites through vw_myfavorites, each with its item's title, icons
-- and group by FavoriteType (1 app, 2 report, 3 dashboard).
create or replace view vw_myfavorites as
select f.favoriteid, f.typeid, f.refid, f.displayindex, f.createdby, f.tenantid,
    case f.typeid when 1 then a.apptitle when 2 then r.reportname when 3 then p.portletname end as reftitle,
    case f.typeid when 1 then a.imageurl end as imageurl,
    case f.typeid when 1 then a.svgiconurl end as svgiconurl,
    coalesce(case f.typeid when 1 then a.appgroupid when 2 then r.reportgroupid when 3 then p.portletgroupid end, 0) as groupid
from ellano_favorites f
left join ellano_installedapps a on f.typeid = 1 and a.installedappid = f.refid
left join ellanoanalytics_reports r on f.typeid = 2 and r.reportid = f.refid
left join ellano_portlets p on f.typeid = 3 and p.portletid = f.refid;

-- Files: the document types (Files.Enums.DocumentType) the document-file info joins on.
insert into ellanoforms_documenttypes (documenttypeid, documenttypename, documentgroup) values
    (1, 'unknown', 'other'), (2, 'gif', 'image'), (3, 'jpg', 'image'), (4, 'jpeg', 'image'), (5, 'ai', 'image'),
    (6, 'tiff', 'image'), (7, 'bmp', 'image'), (8, 'png', 'image'), (9, 'psd', 'image'), (10, 'ps', 'image'),
    (11, 'svg', 'image'), (12, 'ods', 'sheet'), (13, 'xlr', 'sheet'), (14, 'xls', 'sheet'), (15, 'xlsx', 'sheet'),
    (16, 'pdf', 'document'), (17, 'docx', 'document'), (18, 'doc', 'document'), (19, 'odt', 'document'),
    (20, 'rtf', 'document'), (21, 'tex', 'document'), (22, 'txt', 'document'), (23, 'wks', 'document'),
    (24, 'wps', 'document'), (25, 'wpd', 'document'), (26, 'avi', 'video'), (27, 'flv', 'video'), (28, 'h264', 'video'),
    (29, 'm4v', 'video'), (30, 'mkv', 'video'), (31, 'mov', 'video'), (32, 'mp4', 'video'), (33, 'mpg', 'video'),
    (34, 'mpeg', 'video'), (35, 'rm', 'video'), (36, 'swf', 'video'), (37, 'vob', 'video'), (38, 'wmv', 'video'),
    (39, 'mp3', 'audio'), (40, 'mav', 'audio'), (41, 'aac', 'audio'), (42, 'ogg', 'audio'), (43, 'wma', 'audio'),
    (44, 'aiff', 'audio'), (45, 'flac', 'audio'), (46, 'alac', 'audio'), (47, 'csv', 'sheet'), (48, 'xml', 'document')
on conflict (documenttypeid) do nothing;
select setval(pg_get_serial_sequence('ellanoforms_documenttypes', 'documenttypeid'), 48);
-- Tags: the tag category's parent and the tag group's short code (the Tag infos select them).
alter table ellanocmn_tagcategories add column if not exists parenttagcategoryid bigint default 0;
alter table ellanocmn_taggroups add column if not exists shortcode text;
-- Q&A: the question definitions (QandA.Infos.QandA reads them; its form's save writes the base columns).
alter table ellanoqa_definition add column if not exists versionguid text, add column if not exists createddate timestamp default now(),
    add column if not exists createdby bigint default 0, add column if not exists lastupdateddate timestamp default now(),
    add column if not exists lastupdatedby bigint default 0, add column if not exists statusid integer default 0,
    add column if not exists ownerid bigint default 0, add column if not exists remoteid text, add column if not exists tenantid bigint default 0,
    add column if not exists latid numeric default 0, add column if not exists lngid numeric default 0, add column if not exists sourceid bigint default 0,
    add column if not exists ipaddress text, add column if not exists deviceid bigint default 0;
-- The system apps every tenant holds, in their plainest working form: the rows their managers
-- find by fixed unique ids. Tags (TagManager stamps each tag with its app; tag items join a tag
-- group), Tasks (TaskManager: its doc type, first stage, OnHold stage and series), Q & A
-- (QandAManager saves through its form) and Visitors (its doc type, CheckIn/CheckOut/Pre-Invite
-- stages, and its forms linked to the visitors' action providers). The data types (which doc properties,
-- and their export, name by the providers' ids), the control and the action providers are the rows
-- their refreshes keep up to date (by the providers' ids and unique ids).
insert into ellano_installedapps (apptitle, uniqueid, statusid) values ('Tags', 'Ellano_Platform_Apps_Tags_App_Tags', 1),
    ('Tasks', 'Galmelio_Extension_Communication_Tasks_App_Tasks', 1), ('Q & A', 'QAndA_App_6863b317-e531-440b-95ec-2fbaca83b59b', 1),
    ('Visitors', 'Galmelio_Extension_CRM_CRM_App_Visitors', 1);
insert into ellanocmn_taggroups (groupname, statusid) values ('General', 1);
insert into ellano_stagestatus (stagestatusname, refstatusid, statusid) values ('Open', 1, 1), ('OnHold', 2, 1), ('CheckIn', 1, 1), ('CheckOut', 2, 1), ('Pre-Invite', 1, 1);
insert into ellano_stages (stagename, stagestatusid, installedappid, stageindex, isdefault, statusid)
select s.stagename, ss.stagestatusid, a.installedappid, s.stageindex, s.stageindex = 1, 1
from (values ('Tasks', 'Open', 'Open', 1), ('Tasks', 'On Hold', 'OnHold', 1), ('Visitors', 'CheckIn', 'CheckIn', 1),
    ('Visitors', 'CheckOut', 'CheckOut', 2), ('Visitors', 'Pre-Invite', 'Pre-Invite', 3)) s(app, stagename, status, stageindex)
join ellano_installedapps a on a.apptitle = s.app join ellano_stagestatus ss on ss.stagestatusname = s.status;
insert into ellano_series (seriesname, installedappid, statusid) select apptitle, installedappid, 1 from ellano_installedapps where apptitle = 'Tasks';
insert into ellano_seriesformats (seriesid, seriesformat, startingnumber, numbersize, numberprefix, fromdate, istodateundefined, statusid)
select seriesid, 'TSK/{{YYYY}}/{{SN}}', 1, 4, '0', '2000-01-01', true, 1 from ellano_series where seriesname = 'Tasks';
insert into ellanoforms_doctypes (doctypename, doctypetablename, uniqueid, primarykeycolumn, identitycolumn, isidentity, statusid)
select t, t, t, k, k, true, 1 from (values ('ellanocommunications_tasks', 'taskid'), ('ellanoqa_definition', 'definitionid'), ('galmeliocrm_visitors', 'visitorid')) d(t, k);
insert into ellano_appdoctypes (installedappid, doctypeid, "index", isdefault, statusid)
select a.installedappid, d.doctypeid, 1, true, 1 from (values ('Tasks', 'ellanocommunications_tasks'), ('Q & A', 'ellanoqa_definition'), ('Visitors', 'galmeliocrm_visitors')) x(app, t)
join ellano_installedapps a on a.apptitle = x.app join ellanoforms_doctypes d on d.doctypetablename = x.t;
insert into ellanoforms_datatypes (datatypeid, datatypename, datatypeuniqueid, dbdatatype, statusid) values
    (1, 'String', 'System.String', 'varchar(500)', 1), (2, 'Text', 'System.String', 'nvarchar(max)', 1), (3, 'Integer', 'System.Int32', 'int', 1),
    (4, 'Long', 'System.Int64', 'bigint', 1), (5, 'Decimal', 'System.Decimal', 'decimal', 1), (7, 'DateTime', 'System.DateTime', 'datetime', 1),
    (8, 'Byte', 'System.Byte', 'Byte', 1), (9, 'Boolean', 'System.Boolean', 'bit', 1), (10, 'Object', 'Object', 'varchar(1500)', 1),
    (30, 'JsonArray', 'System.String', 'text', 1), (31, 'KeyValue', 'System.String', 'text', 1), (32, 'Files', 'System.String', 'text', 1);
select setval(pg_get_serial_sequence('ellanoforms_datatypes', 'datatypeid'), 32);
insert into ellanoforms_docproperties (doctypeid, docpropertyname, uniqueid, proptablename, propcolumnname, datatypeid, statusid)
select d.doctypeid, p.c, p.c, d.doctypetablename, p.c, p.datatypeid, 1
from (values ('galmeliocrm_visitors', 'visitorid', 4), ('galmeliocrm_visitors', 'fullname', 1), ('galmeliocrm_visitors', 'mobilenumber', 1),
    ('galmeliocrm_visitors', 'visitortype', 3), ('galmeliocrm_visitors', 'installedappid', 4), ('galmeliocrm_visitors', 'employeeid', 4),
    ('galmeliocrm_visitors', 'code', 1), ('galmeliocrm_visitors', 'purposeofvisit', 3),
    ('ellanoqa_definition', 'definitionid', 4), ('ellanoqa_definition', 'questionname', 1), ('ellanoqa_definition', 'reportid', 4),
    ('ellanoqa_definition', 'widgetid', 4), ('ellanoqa_definition', 'portletid', 4), ('ellanoqa_definition', 'visualization', 4)) p(t, c, datatypeid)
join ellanoforms_doctypes d on d.doctypetablename = p.t;
insert into ellanoforms_controls (controlname, controluniqueid, statusid) values ('TextBox', 'Ellano_Company_Forms_Forms_Control_TextBox', 1);
insert into ellano_actionproviders (actionname, description, uniqueid, controllerclass, actiontype, actionprovidertype, statusid) select n, d, 'Galmelio_Extension_CRM_CRM_Action_' || n, 'Galmelio.CRM.Visitors.ActionProviders.' || c, t, 1, 1
from (values ('VisitorPhonenumberVerify', 'Visitor Phonenumber Verify', 'Visitorphoneverifypreaction', 1),
    ('VisitorStageChangeAndUpDateContacts', 'Visitor Stage Change And UpDate Contacts', 'VisitorStageChangeAndUpDateContacts', 2),
    ('UpdateVisitorBeenHere', 'Update Visitor Been Here PreAction', 'UpdateVisitorBeenHerePreAction', 1), ('FeedBack', 'Feed Back Pos tAction Provider', 'FeedBackPostActionProvider', 2)) p(n, d, c, t);
insert into ellanoforms_forms (formname, formuniqueid, doctypeid, forminstalledappid, formtypeid, statusid)
select f.n, f.u, d.doctypeid, a.installedappid, 3, 1
from (values ('Visitor', 'Galmelio_Extension_CRM_CRM_Form_Visitor', 'Visitors', 'galmeliocrm_visitors'),
    ('Visitor Feedback', 'Galmelio_Extension_CRM_CRM_Form_VisitorFeedback', 'Visitors', 'galmeliocrm_visitors'),
    ('Visitor Been Here', 'Galmelio_Extension_CRM_CRM_Form_VisitorBeenHere', 'Visitors', 'galmeliocrm_visitors'),
    ('Q & A', 'QAndA_App_6863b317-e531-440b-95ec-2fbaca83b59b_BothForm', 'Q & A', 'ellanoqa_definition')) f(n, u, app, t)
join ellano_installedapps a on a.apptitle = f.app join ellanoforms_doctypes d on d.doctypetablename = f.t;
insert into ellanoforms_sections (formid, sectionname, rowindex, statusid) select formid, formname, 1, 1 from ellanoforms_forms;
-- A form property without a doc property (null) is a form-only field the action providers read.
insert into ellanoforms_formproperties (docpropertyid, formid, controlid, sectionid, doctypeid, formpropertyname, labelname, rowindex, statusid)
select coalesce(p.docpropertyid, 0), f.formid, c.controlid, s.sectionid, coalesce(p.doctypeid, 0), x.n, x.n, x.i, 1
from (values ('Visitor', 'visitorid', 'visitorid', 1), ('Visitor', 'fullname', 'fullname', 2), ('Visitor', 'mobilenumber', 'mobilenumber', 3),
    ('Visitor', 'visitortypeid', 'visitortype', 4), ('Visitor', 'installedappid', 'installedappid', 5), ('Visitor', 'employeeid', 'employeeid', 6),
    ('Visitor', 'isverified', null, 7), ('Visitor', 'code', 'code', 8), ('Visitor', 'purposeofvisit', 'purposeofvisit', 9),
    ('Visitor Feedback', 'uniqueid', null, 1), ('Visitor Feedback', 'feedbackrating', null, 2),
    ('Visitor Been Here', 'mobilenumber', null, 1), ('Q & A', 'definitionid', 'definitionid', 1), ('Q & A', 'questionname', 'questionname', 2),
    ('Q & A', 'reportid', 'reportid', 3), ('Q & A', 'widgetid', 'widgetid', 4), ('Q & A', 'portletid', 'portletid', 5), ('Q & A', 'visualization', 'visualization', 6)) x(form, n, prop, i)
join ellanoforms_forms f on f.formname = x.form join ellanoforms_sections s on s.formid = f.formid
join ellanoforms_controls c on c.controlname = 'TextBox' left join ellanoforms_docproperties p on p.doctypeid = f.doctypeid and p.docpropertyname = x.prop;
insert into ellanoforms_formactionproviders (formid, actionproviderid, isactive, statusid)
select f.formid, p.actionproviderid, true, 1
from (values ('Visitor', 'VisitorPhonenumberVerify'), ('Visitor', 'VisitorStageChangeAndUpDateContacts'), ('Visitor Feedback', 'FeedBack'),
    ('Visitor Been Here', 'UpdateVisitorBeenHere')) x(form, action)
join ellanoforms_forms f on f.formname = x.form join ellano_actionproviders p on p.actionname = x.action;
-- Theme inner-joins a theme's layout and details view; no route writes them, so every tenant holds one of each.
insert into ellanothemes_layouts (layoutname, layoutindex) values ('Default', 1);
insert into ellanothemes_detailsviews (detailsviewname, detailsviewindex) values ('Default', 1);
-- Accounts and tenants: Account/RegisterTenant copies the template tenant's database, then
-- CommonManager.SaveTemplateDBAsync and UpdateTenantDataAsync turn the copy into the new tenant's.
create table if not exists _fkconstraints (tablename text, constraintname text, definition text);

-- Drop_FkConstraints / Add_FkConstraints: foreign keys are set aside (and kept) while keys are rewritten.
create or replace procedure drop_fkconstraints(defaultparam text)
language plpgsql
as $$
declare
    r record;
begin
    for r in select conrelid::regclass::text as t, conname, pg_get_constraintdef(oid) as def
             from pg_constraint where contype = 'f' and connamespace = 'public'::regnamespace
    loop
        insert into _fkconstraints values (r.t, r.conname, r.def);
        execute format('alter table %s drop constraint %I', r.t, r.conname);
    end loop;
end
$$;

create or replace procedure add_fkconstraints(defaultparam text)
language plpgsql
as $$
declare
    r record;
begin
    for r in select * from _fkconstraints
    loop
        execute format('alter table %s add constraint %I %s', r.tablename, r.constraintname, r.definition);
    end loop;
    delete from _fkconstraints;
end
$$;

-- proc_update_DefaultColumns: every row belongs to the new tenant; the database's code is its ShortCode.
create or replace procedure proc_update_defaultcolumns(p_tenantid bigint, p_shortcode bigint)
language plpgsql
as $$
declare
    r record;
begin
    for r in select c.table_name, c.column_name from information_schema.columns c
             join information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name and t.table_type = 'BASE TABLE'
             where c.table_schema = 'public' and c.column_name in ('tenantid', 'defaulttenantid')
    loop
        execute format('update %I set %I = $1', r.table_name, r.column_name) using p_tenantid;
    end loop;
    update _db set dbcode = p_shortcode;
end
$$;

-- proc_changedbcode_bigintColumns: the old database code stored in bigint columns becomes the new one.
create or replace procedure proc_changedbcode_bigintcolumns(p_olddbcode text, p_newdbcode text)
language plpgsql
as $$
declare
    r record;
begin
    if coalesce(p_olddbcode, '') = '' or p_olddbcode = p_newdbcode then return; end if;
    for r in select c.table_name, c.column_name from information_schema.columns c
             join information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name and t.table_type = 'BASE TABLE'
             where c.table_schema = 'public' and c.data_type = 'bigint' and c.is_identity = 'NO' and c.is_generated = 'NEVER'
    loop
        execute format('update %I set %I = $2::bigint where %I = $1::bigint', r.table_name, r.column_name, r.column_name)
            using p_olddbcode, p_newdbcode;
    end loop;
end
$$;

-- proc_updateuserdata: the tenant's own row gets its name and code, the template's admin becomes
-- the new tenant's owner and its anonymous user the one made for the new tenant.
create or replace procedure proc_updateuserdata(p_tenantid bigint, p_tenantname text, p_ellanoid text, p_phone text,
    p_email text, p_contactname text, p_shortcode text, p_anonymoususerid text)
language plpgsql
as $$
begin
    update ellano_tenants set tenantname = p_tenantname, shortcode = coalesce(nullif(p_shortcode, ''), shortcode) where tenantid = p_tenantid;
    update ellanocmn_users set username = p_contactname, phonenumber = p_phone, emailaddress = p_email, ellanoid = coalesce(nullif(p_ellanoid, ''), ellanoid)
    where userid = (select ur.userid from ellanopermissions_userroles ur join ellanopermissions_roles r on r.roleid = ur.roleid
                    where r.isadminrole order by ur.userid limit 1);
    if coalesce(p_anonymoususerid, '') <> '' then
        update ellanocmn_users set ellanoid = p_anonymoususerid where username = 'Anonymous User' and not coalesce(loginenabled, false);
    end if;
end
$$;

-- proc_updateuserdata (21 values: CommonManager.AllocateEmptyTenantForTryNowAsync): an allocated empty
-- tenant is handed to the one trying it: its name, its admin's contact; the code, EllanoId and anonymous
-- user stay where none is given. The password, address and place have no column in a tenant database.
create or replace procedure proc_updateuserdata(p_tenantid bigint, p_tenantname text, p_ellanoid text, p_phone text,
    p_email text, p_contactname text, p_shortcode text, p_anonymoususerid text, p_superadm_ellanoid text,
    p_isallocatedtenant boolean, p_userpassword text, p_address text, p_gstno text, p_countryname text,
    p_countrycode text, p_statename text, p_statecode text, p_districtname text, p_districtcode text,
    p_cityname text, p_citycode text)
language plpgsql
as $$
begin
    call proc_updateuserdata(p_tenantid, p_tenantname, p_ellanoid, p_phone, p_email, p_contactname, p_shortcode, p_anonymoususerid);
end
$$;

-- Account/getlobs, getchildlobs (Forms.Infos.TagGroup): the tag groups' app (their code and the
-- categories' parent are in the Tags block above).
alter table ellanocmn_taggroups add column if not exists installedappid bigint default 0;
-- account/contactregister (IdentityManager.ChangeDefaultLoginEmailAndPhoneAsync): a CRM contact's
-- e-mails and numbers, whose ids become its default login ones.
create table if not exists galmeliocrm_contactemails (contactemailid bigserial primary key, contactid bigint default 0, emailaddress text);
create table if not exists galmeliocrm_contactnumbers (contactnumberid bigserial primary key, contactid bigint default 0, phonenumber text);

-- Activity log (RuleManager.DownloadActivityLogAsync / DownloadActivityLogAsyncInJson): a user's
-- event logs between two dates (yyyy-mm-dd, as the timeline compares them), newest first; the first
-- column names the user (the PDF's file name), five columns a row.
create or replace function fn_getuseractivity(p_userid bigint, p_fromdate text, p_todate text)
returns table (username text, eventname text, oldvalue text, newvalue text, createddate timestamp)
language sql stable as $$
    select u.username, e.eventname, ev.oldvalue, ev.newvalue, ev.createddate
    from ellanoautomation_eventlogs ev
    inner join ellanoautomation_events e on e.eventid = ev.eventid
    inner join ellanocmn_users u on u.userid = ev.userid
    where ev.userid = p_userid and to_char(ev.createddate, 'yyyy-mm-dd') between p_fromdate and p_todate
    order by ev.createddate desc;
$$;

-- Apps: the app import writes defaultpermissionid; the export reads only active stage roles (StageRole.Property.IsActive = 1).
alter table ellano_installedapps add column if not exists defaultpermissionid bigint default 0;
alter table ellano_stageroles add column if not exists isactive integer default 1;
-- the export of all/user/system apps takes an app's latest version (InstalledApp.Property.IsLatestVersion).
alter table ellano_installedapps add column if not exists islatestversion boolean default true;
-- sp_deleteviewers (ViewerManager.DeleteViewers): a report's viewers go before its import adds them anew.
create or replace procedure sp_deleteviewers(reportid bigint)
language sql
as $$
    delete from ellanoanalytics_templateview where ellanoanalytics_templateview.reportid = $1;
    delete from ellanoanalytics_cardview where ellanoanalytics_cardview.reportid = $1;
    delete from ellanoanalytics_calendarview where ellanoanalytics_calendarview.reportid = $1;
    delete from ellanoanalytics_mapview where ellanoanalytics_mapview.reportid = $1;
$$;

-- Conflicts: columns the conflict info (Conflict.GetQuery) reads that the table lacked.
alter table ellanoutilities_conflicts add column if not exists isexecuteinalldistributors boolean default false,
    add column if not exists countreportid bigint default 0, add column if not exists datareportid bigint default 0,
    add column if not exists iscomparison boolean default false, add column if not exists iscomparisonconflict boolean default false,
    add column if not exists query text, add column if not exists stageid bigint default 0;
