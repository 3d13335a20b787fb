/*
 * Holds a flat table of string keys, one public static field per document or form type, which
 * other code reads by field name to get the key text. Nothing here computes or checks a key: every
 * value is a string literal set when the type is first initialized, and no field reads another, so
 * the order of declaration does not affect any value. The fields are not const, so they cannot be
 * used as switch case labels or attribute arguments, and callers must compare them at run time.
 * Keys fall into two prefix families, and a few members share one value, so names and keys do not
 * map one to one.
 */
namespace Ellano.Platform.Forms.Resources
{
    /// <summary>
    /// Static catalogue of document and form type keys. Each member holds the key string that other
    /// code looks up by name. The fields are public static but neither const nor readonly, so an
    /// assignment anywhere changes the key for every reader in the process. Several members share
    /// one value, so a key cannot always be mapped back to a single member name.
    /// </summary>
    public class DocTypes_delete
    {
        /// <summary>
        /// Keys use one of two prefixes, "EllanoForms_" or "EllanoDocType_". Matching on a prefix
        /// has to allow for both.
        /// </summary>
        public static string DynamicReportFilter = "EllanoForms_DynamicReportFilter";
        /// <summary>
        /// ConfigRule starts the long run of DocType keys. In most of them the stored text is the
        /// prefix followed by the member name exactly, which is why the entries where the two
        /// differ have their own notes.
        /// </summary>
        public static string ConfigRule = "EllanoDocType_ConfigRule";
        public static string AssignDesignation = "EllanoDocType_AssignDesignation";
        public static string AssignManager = "EllanoDocType_AssignManager";
        /// <summary>
        /// Contact and Lead are separate keys. LeadNumber, LeadEmail, CreateLead and UpdateLead
        /// each hold a value distinct from their Contact counterparts; only LeadUrl collapses onto
        /// another member's value.
        /// </summary>
        public static string Contact = "EllanoDocType_Contact";
        public static string Lead = "EllanoDocType_Lead";
        public static string ContactAlias = "EllanoDocType_ContactAlias";
        public static string ContactDate = "EllanoDocType_ContactDate";
        public static string ContactEmailStatusChange = "EllanoDocType_ContactEmailStatusChange";
        public static string ContactExperience = "EllanoDocType_ContactExperience";
        public static string ContactExt = "EllanoDocType_ContactExt";
        public static string ContactImage = "EllanoDocType_ContactImage";
        /// <summary>
        /// ContactNumber, ContactPhoneNumber and LeadNumber are three different strings even though
        /// their names overlap. String equality in C# is ordinal and case-sensitive, so a near
        /// match never counts as equal, and the exact member has to be chosen.
        /// </summary>
        public static string ContactNumber = "EllanoDocType_ContactNumber";
        public static string LeadNumber = "EllanoDocType_LeadNumber";
        public static string ContactPhoneStatusChange = "EllanoDocType_ContactPhoneStatusChange";
        public static string ContactPoint = "EllanoDocType_ContactPoint";
        public static string ContactStage = "EllanoDocType_ContactStage";
        public static string ContactUrlStatusChange = "EllanoDocType_ContactUrlStatusChange";
        public static string CreateContact = "EllanoDocType_CreateContact";
        public static string CreateLead = "EllanoDocType_CreateLead";
        /// <summary>
        /// DeleteContactNumber and ContactPhoneDelete on the next line hold different values, so a
        /// comparison against one never matches a key taken from the other.
        /// </summary>
        public static string DeleteContactNumber = "EllanoDocType_DeleteContactNumber";
        public static string ContactPhoneDelete = "EllanoDocType_ContactPhoneDelete";
        public static string Email = "EllanoDocType_Email";
        public static string LeadEmail = "EllanoDocType_LeadEmail";
        public static string ContactEmailInvite = "EllanoDocType_ContactEmailInvite";
        public static string Manager = "EllanoDocType_Manager";
        public static string PersonalRegistration = "EllanoDocType_PersonalRegistration";
        public static string ContactPhoneNumber = "EllanoDocType_ContactPhoneNumber";
        public static string UpdateContact = "EllanoDocType_UpdateContact";
        public static string UpdateLead = "EllanoDocType_UpdateLead";
        /// <summary>
        /// Url is one of the shared values, because LeadUrl holds the same literal. Each field is
        /// assigned on its own, so reassigning Url at run time leaves LeadUrl unchanged, and the
        /// two members drift apart after any such write.
        /// </summary>
        public static string Url = "EllanoDocType_Url";
        /// <summary>
        /// LeadUrl shares its value with Url, so the two members resolve to one document type.
        /// </summary>
        public static string LeadUrl = "EllanoDocType_Url";
        public static string UserLogin = "EllanoDocType_UserLogin";
        /// <summary>
        /// This is the only key with no "Ellano" prefix. Code that filters or parses keys by
        /// prefix will skip or misread it.
        /// </summary>
        public static string Department = "Department";
        /// <summary>
        /// DesigApplyType and Designation on the next line share only the fragment "Desig" after
        /// the prefix. A StartsWith test on Designation's full value does not match DesigApplyType,
        /// but a test on "EllanoDocType_Desig" matches both.
        /// </summary>
        public static string DesigApplyType = "EllanoDocType_DesigApplyType";
        public static string Designation = "EllanoDocType_Designation";
        /// <summary>
        /// FiltersFilter and Filter hold the same string, so changing one without the other splits
        /// a single key into two.
        /// </summary>
        public static string FiltersFilter = "EllanoDocType_Filter";
        /// <summary>
        /// FilterOption and FilterRole extend the value that Filter and FiltersFilter share. A
        /// case-sensitive StartsWith test on "EllanoDocType_Filter" therefore matches all four
        /// members, while an exact comparison matches only the two that share the key. FilterColumn
        /// falls outside either test because of its different prefix.
        /// </summary>
        public static string FilterOption = "EllanoDocType_FilterOption";
        public static string FilterRole = "EllanoDocType_FilterRole";
        /// <summary>
        /// Lob, LobPortalSetting, LobSetting, ContactLobs, OrganizationLob and
        /// OrganizationLobPortalSetting each hold a separate value. A StartsWith test on Lob's
        /// value finds only the first three.
        /// </summary>
        public static string Lob = "EllanoDocType_Lob";
        public static string LobPortalSetting = "EllanoDocType_LobPortalSetting";
        /// <summary>
        /// The location keys from Address through ZoneCity hold one distinct value per member; none
        /// of them share a string.
        /// </summary>
        public static string Address = "EllanoDocType_Address";
        public static string AddressName = "EllanoDocType_AddressName";
        public static string City = "EllanoDocType_City";
        public static string District = "EllanoDocType_District";
        public static string Country = "EllanoDocType_Country";
        public static string Route = "EllanoDocType_Route";
        public static string RouteSchedule = "EllanoDocType_RouteSchedule";
        public static string RouteScheduleItem = "EllanoDocType_RouteScheduleItem";
        public static string State = "EllanoDocType_State";
        public static string UpdateAddressRoute = "EllanoDocType_UpdateAddressRoute";
        /// <summary>
        /// UserGPS writes "GPS" in capitals, while GpsSetting, GpsLocation, GpsTrackSetting,
        /// GpsUser and GpsUserOnline use "Gps". A case-sensitive search for either spelling misses
        /// the other group.
        /// </summary>
        public static string UserGPS = "EllanoDocType_UserGPS";
        public static string ZipCode = "EllanoDocType_ZipCode";
        public static string Zone = "EllanoDocType_Zone";
        public static string ZoneCity = "EllanoDocType_ZoneCity";
        /// <summary>
        /// "Portal" is not a prefix of "Portlet", so a StartsWith test on Portal's value matches
        /// Portal, PortalGroup, PortalSetting and PortalType but none of the Portlet members.
        /// UserPortal and ItemPortal fall outside it because their text starts with another word.
        /// </summary>
        public static string Portal = "EllanoDocType_Portal";
        public static string PortalGroup = "EllanoDocType_PortalGroup";
        public static string PortalSetting = "EllanoDocType_PortalSetting";
        public static string PortalType = "EllanoDocType_PortalType";
        public static string UserPortal = "EllanoDocType_UserPortal";
        public static string Reason = "EllanoDocType_Reason";
        /// <summary>
        /// CreateSeries, DeleteSeries, SeriesFormat and UpdateSeries are distinct, and SeriesRule,
        /// SeriesSetting, PaymentSeriesSetting and ExpenseSeriesSetting further down are separate
        /// keys again.
        /// </summary>
        public static string CreateSeries = "EllanoDocType_CreateSeries";
        public static string DeleteSeries = "EllanoDocType_DeleteSeries";
        public static string SeriesFormat = "EllanoDocType_SeriesFormat";
        public static string UpdateSeries = "EllanoDocType_UpdateSeries";
        /// <summary>
        /// AppKey's value is a prefix of AppKeyType's, so a prefix match catches both. The same
        /// holds for many base-and-suffix pairs in this table, such as Group and GroupImage or List
        /// and ListItem, and only an exact comparison tells them apart.
        /// </summary>
        public static string AppKey = "EllanoDocType_AppKey";
        public static string AppKeyType = "EllanoDocType_AppKeyType";
        public static string Group = "EllanoDocType_Group";
        public static string GroupImage = "EllanoDocType_GroupImage";
        public static string List = "EllanoDocType_List";
        public static string ListItem = "EllanoDocType_ListItem";
        /// <summary>
        /// Log's value is a prefix of none of the other log keys (ApiLog, SyncLog, SessionLog,
        /// ValidationLog, WalletLog, ImportLog, GSTRShowLog), because they put a word before "Log".
        /// Eventlog uses a lower-case "l", so a case-sensitive EndsWith test on "Log" misses it as
        /// well.
        /// </summary>
        public static string Log = "EllanoDocType_Log";
        /// <summary>
        /// SettingsSetting holds the same value as Setting.
        /// </summary>
        public static string SettingsSetting = "EllanoDocType_Setting";
        /// <summary>
        /// TemplateSetting uses the DocType prefix, while Template and TemplateProvider further
        /// down use the Forms prefix. A key built from a type name plus one fixed prefix cannot
        /// reach both groups.
        /// </summary>
        public static string TemplateSetting = "EllanoDocType_TemplateSetting";
        public static string TenureType = "EllanoDocType_TenureType";
        public static string Source = "EllanoDocType_Source";
        /// <summary>
        /// SyncSetting differs from SyncSettings, declared later, only by a final "s". Both are
        /// real keys, so picking the wrong member selects a different document type instead of
        /// failing.
        /// </summary>
        public static string SyncSetting = "EllanoDocType_SyncSetting";
        /// <summary>
        /// ChangeStage, CreateStage, Stage, StageRole and StageStatus are distinct. Stage's value
        /// is a prefix of StageRole and StageStatus but not of ChangeStage or CreateStage, and
        /// Status's value is not a prefix of StageStatus's.
        /// </summary>
        public static string ChangeStage = "EllanoDocType_ChangeStage";
        public static string CreateStage = "EllanoDocType_CreateStage";
        public static string Stage = "EllanoDocType_Stage";
        public static string StageRole = "EllanoDocType_StageRole";
        public static string StageStatus = "EllanoDocType_StageStatus";
        public static string Status = "EllanoDocType_Status";
        /// <summary>
        /// BulkQuery, DbCon and the _Db member further down are separate keys. The _Db value is a
        /// prefix of DbCon's, so a StartsWith test on _Db also matches DbCon, while an exact
        /// comparison does not.
        /// </summary>
        public static string BulkQuery = "EllanoDocType_BulkQuery";
        public static string DbCon = "EllanoDocType_DbCon";
        public static string GpsSetting = "EllanoDocType_GpsSetting";
        /// <summary>
        /// RegisterTenant, SignupTenant and the other tenant keys all hold distinct strings, except
        /// TenantsTenant and Tenant, which share one.
        /// </summary>
        public static string RegisterTenant = "EllanoDocType_RegisterTenant";
        /// <summary>
        /// TenantsTenant holds the same value as Tenant.
        /// </summary>
        public static string TenantsTenant = "EllanoDocType_Tenant";
        /// <summary>
        /// PortletGroup is declared away from the other Portlet keys, but its value still starts
        /// with Portlet's. A prefix search on Portlet's value groups it with PortletLayout,
        /// PortletRole, PortletGroupRole, PortletStage, PortletWidget, PortletWidgetSettings and
        /// PortletTrack, wherever each is declared.
        /// </summary>
        public static string PortletGroup = "EllanoDocType_PortletGroup";
        public static string UserPortlet = "EllanoDocType_UserPortlet";
        public static string Industries = "EllanoDocType_Industries";
        public static string IndustryAppProvider = "EllanoDocType_IndustryAppProvider";
        public static string SignupTenant = "EllanoDocType_SignupTenant";
        public static string ChangeContactStatus = "EllanoDocType_ChangeContactStatus";
        /// <summary>
        /// SMSRecipientStatus writes "SMS" in capitals, while Sms, SmsChat, SmsChatRequest,
        /// SmsSetting, SendSms and SmsProvider use "Sms". A case-sensitive search on one spelling
        /// misses the other.
        /// </summary>
        public static string SMSRecipientStatus = "EllanoDocType_SMSRecipientStatus";
        public static string ContactLobs = "EllanoDocType_ContactLobs";
        /// <summary>
        /// WorkFlow keeps its capital "F" in the value as well, so under ordinal equality a key
        /// written with any other casing does not match.
        /// </summary>
        public static string WorkFlow = "EllanoDocType_WorkFlow";
        /// <summary>
        /// Filter and FiltersFilter match the same incoming key only while neither field has been
        /// reassigned, because each holds its own copy of the reference.
        /// </summary>
        public static string Filter = "EllanoDocType_Filter";
        /// <summary>
        /// FilterColumn uses the "EllanoForms_" prefix, while Filter, FilterOption and FilterRole
        /// use "EllanoDocType_".
        /// </summary>
        public static string FilterColumn = "EllanoForms_FilterColumn";
        /// <summary>
        /// A StartsWith test on Report's value matches Report, ReportColumn,
        /// ReportCommonFilterColumn, ReportRole and ReportViewer, but not SubReport,
        /// DynamicReportViewer or ViewReportProvider, because in those the word comes after other
        /// text.
        /// </summary>
        public static string Report = "EllanoForms_Report";
        public static string SubReport = "EllanoForms_SubReport";
        public static string DynamicReportViewer = "EllanoForms_DynamicReportViewer";
        public static string ReportViewer = "EllanoForms_ReportViewer";
        public static string ChartViewer = "EllanoForms_ChartViewer";
        public static string ReportColumn = "EllanoForms_ReportColumn";
        public static string ReportCommonFilterColumn = "EllanoForms_ReportCommonFilterColumn";
        public static string ReportRole = "EllanoForms_ReportRole";
        public static string ViewReportProvider = "EllanoForms_ViewReportProvider";
        /// <summary>
        /// Document's value is a prefix of DocumentFile's and DocumentType's. DocumentType is a
        /// separate key from ExpenseDocumentType and EmployeeDocument further down.
        /// </summary>
        public static string Document = "EllanoDocType_Document";
        public static string DocumentFile = "EllanoDocType_DocumentFile";
        public static string DocumentType = "EllanoDocType_DocumentType";
        public static string Label = "EllanoDocType_Label";
        public static string AliasManager = "EllanoDocType_AliasManager";
        /// <summary>
        /// TagTarget and Target after the shared group keep their own values. Target's value is not
        /// a prefix of TagTarget's or AssignedTarget's, since those start with other words.
        /// </summary>
        public static string AssignedTarget = "EllanoDocType_AssignedTarget";
        /// <summary>
        /// BreakupTenuresDates, ContactTarget and PotentialDefinition all reuse AssignedTarget's
        /// value. That makes four members for one key, and a lookup by value returns a single entry
        /// for all of them.
        /// </summary>
        public static string BreakupTenuresDates = "EllanoDocType_AssignedTarget";
        public static string ContactTarget = "EllanoDocType_AssignedTarget";
        public static string PotentialDefinition = "EllanoDocType_AssignedTarget";
        /// <summary>
        /// PotentialProvider and PotentialTagParents have their own values, unlike
        /// PotentialDefinition above, which shares AssignedTarget's. A StartsWith test on
        /// "EllanoDocType_Potential" therefore finds only these two, because PotentialDefinition's
        /// stored text does not start with it.
        /// </summary>
        public static string PotentialProvider = "EllanoDocType_PotentialProvider";
        public static string PotentialTagParents = "EllanoDocType_PotentialTagParents";
        public static string TagTarget = "EllanoDocType_TagTarget";
        public static string Target = "EllanoDocType_Target";
        /// <summary>
        /// The pricing keys from CustomPrice to PriceValue are all distinct. PriceCode's value is a
        /// prefix of PriceCodeRule's, so only an exact comparison separates them.
        /// </summary>
        public static string CustomPrice = "EllanoDocType_CustomPrice";
        public static string MRP = "EllanoDocType_MRP";
        public static string PriceCode = "EllanoDocType_PriceCode";
        public static string PriceCodeRule = "EllanoDocType_PriceCodeRule";
        public static string PriceList = "EllanoDocType_PriceList";
        public static string PriceValue = "EllanoDocType_PriceValue";
        /// <summary>
        /// The Secondary keys mix singular and plural forms: SecondaryJournals and SecondaryStocks
        /// are plural, while SecondaryInvoice, SecondaryOrder and SecondarySync are singular. A
        /// member must be chosen by its exact spelling, not by analogy with its neighbours.
        /// </summary>
        public static string SecondaryInvoice = "EllanoDocType_SecondaryInvoice";
        public static string SecondaryInvoiceItem = "EllanoDocType_SecondaryInvoiceItem";
        public static string SecondaryJournalItem = "EllanoDocType_SecondaryJournalItem";
        public static string SecondaryJournals = "EllanoDocType_SecondaryJournals";
        public static string SecondaryOrder = "EllanoDocType_SecondaryOrder";
        public static string SecondaryOrderItem = "EllanoDocType_SecondaryOrderItem";
        /// <summary>
        /// ActiveRule's value is a prefix of ActiveRuleAction's. The rule keys from ActiveRule down
        /// to ItemTaxRule, together with ConfigRule, each carry their own string.
        /// </summary>
        public static string ActiveRule = "EllanoDocType_ActiveRule";
        public static string ActiveRuleAction = "EllanoDocType_ActiveRuleAction";
        public static string ValidationLog = "EllanoDocType_ValidationLog";
        public static string Scheduler = "EllanoDocType_Scheduler";
        public static string RuleProvider = "EllanoDocType_RuleProvider";
        /// <summary>
        /// RuleProviderDocType has "DocType" twice in its value, once in the prefix and once at the
        /// end. Splitting on the first underscore gives "RuleProviderDocType" as the remainder, not
        /// a bare type word.
        /// </summary>
        public static string RuleProviderDocType = "EllanoDocType_RuleProviderDocType";
        public static string RuleEvent = "EllanoDocType_RuleEvent";
        public static string RuleCondition = "EllanoDocType_RuleCondition";
        public static string RuleAction = "EllanoDocType_RuleAction";
        /// <summary>
        /// Rule is declared after the keys built on it, yet its value is a prefix of RuleProvider,
        /// RuleProviderDocType, RuleEvent, RuleCondition and RuleAction. A StartsWith test on
        /// Rule's value therefore catches six members, Rule included.
        /// </summary>
        public static string Rule = "EllanoDocType_Rule";
        public static string NotificationAction = "EllanoDocType_NotificationAction";
        public static string ExecuteAction = "EllanoDocType_ExecuteAction";
        public static string Eventlog = "EllanoDocType_Eventlog";
        public static string EventNote = "EllanoDocType_EventNote";
        public static string Audit = "EllanoDocType_Audit";
        /// <summary>
        /// Event's value is a prefix of both Eventlog's and EventNote's, so a StartsWith test on it
        /// matches all three members.
        /// </summary>
        public static string Event = "EllanoDocType_Event";
        /// <summary>
        /// The value repeats the member's spelling exactly; keep both in step, because the string
        /// is the key that gets matched.
        /// </summary>
        public static string DetaultRule = "EllanoDocType_DetaultRule";
        public static string TemplateRule = "EllanoDocType_TemplateRule";
        public static string CreditRule = "EllanoDocType_CreditRule";
        public static string SeriesRule = "EllanoDocType_SeriesRule";
        public static string LedgerPostingRule = "EllanoDocType_LedgerPostingRule";
        public static string OrderApprovalRule = "EllanoDocType_OrderApprovalRule";
        public static string PaymentTermRule = "EllanoDocType_PaymentTermRule";
        public static string ItemTaxRule = "EllanoDocType_ItemTaxRule";
        /// <summary>
        /// PaymentMethod and PaymentMode, declared later, are separate keys that differ only after
        /// "PaymentM".
        /// </summary>
        public static string PaymentMethod = "EllanoDocType_PaymentMethod";
        /// <summary>
        /// UserTenant, UserDevice, TenantSetting, Tenant, ProviderSubscription, DeviceType and
        /// ConnectedTenant each have an Identity-prefixed counterpart further down with a different
        /// value. The plain member and its Identity counterpart never match each other.
        /// </summary>
        public static string UserTenant = "EllanoDocType_UserTenant";
        public static string UserDevice = "EllanoDocType_UserDevice";
        public static string TenantSetting = "EllanoDocType_TenantSetting";
        public static string CommonSetting = "EllanoDocType_CommonSetting";
        public static string Tenant = "EllanoDocType_Tenant";
        public static string ProviderSubscription = "EllanoDocType_ProviderSubscription";
        public static string DeviceType = "EllanoDocType_DeviceType";
        public static string ConnectedTenant = "EllanoDocType_ConnectedTenant";
        /// <summary>
        /// The leading underscore is part of the member name only; the value has no underscore
        /// before "Db".
        /// </summary>
        public static string _Db = "EllanoDocType_Db";
        /// <summary>
        /// A StartsWith test on Contact's value matches ContactAddressDetail, ContactDefault,
        /// ContactDetail and the other Contact-named members, including ContactLobs and
        /// ContactLanguage. It does not match ContactTarget, whose stored text is AssignedTarget's,
        /// or HrmContactExperience, which starts with "Hrm".
        /// </summary>
        public static string ContactAddressDetail = "EllanoDocType_ContactAddressDetail";
        public static string ContactDefault = "EllanoDocType_ContactDefault";
        public static string ContactDetail = "EllanoDocType_ContactDetail";
        public static string EmployeeLeverage = "EllanoDocType_EmployeeLeverage";
        /// <summary>
        /// The "_delete" suffix is part of the stored key string itself, not only of the member
        /// name.
        /// </summary>
        public static string OrganizationDetail_delete = "EllanoDocType_OrganizationDetail_delete";
        /// <summary>
        /// Coupon's value is a prefix of CouponSettings, CouponItem, CouponGroup, CouponType and
        /// CouponsRedeemed, because "Coupons" starts with "Coupon". WalletCoupons falls outside
        /// that test.
        /// </summary>
        public static string CouponSettings = "EllanoDocType_CouponSettings";
        public static string CouponItem = "EllanoDocType_CouponItem";
        public static string CouponGroup = "EllanoDocType_CouponGroup";
        public static string Coupon = "EllanoDocType_Coupon";
        public static string CouponType = "EllanoDocType_CouponType";
        /// <summary>
        /// All seven GSTR keys start with "EllanoDocType_GSTR". The four GSTR1 members (Invoices,
        /// Edit, JsonRequest, Error) also share "EllanoDocType_GSTR1", so a prefix test can select
        /// either set.
        /// </summary>
        public static string GSTRShowLog = "EllanoDocType_GSTRShowLog";
        public static string GSTRIntegrator = "EllanoDocType_GSTRIntegrator";
        public static string GSTRFiling = "EllanoDocType_GSTRFiling";
        public static string GSTR1Invoices = "EllanoDocType_GSTR1Invoices";
        public static string GSTR1Edit = "EllanoDocType_GSTR1Edit";
        public static string GSTR1JsonRequest = "EllanoDocType_GSTR1JsonRequest";
        public static string GSTR1Error = "EllanoDocType_GSTR1Error";
        /// <summary>
        /// Call's value is a prefix of CallConversation's but not of ServiceCall's. Conversation on
        /// the next line is its own key, which CallConversation does not share.
        /// </summary>
        public static string Call = "EllanoDocType_Call";
        public static string CallConversation = "EllanoDocType_CallConversation";
        public static string Conversation = "EllanoDocType_Conversation";
        /// <summary>
        /// Comment's value is a prefix of CommentsRecipient's but not of DeleteComment's.
        /// CommentsRecipient, MailsRecipient and TasksRecipient put a plural word before
        /// "Recipient", while CoreRecipient does not.
        /// </summary>
        public static string Comment = "EllanoDocType_Comment";
        public static string DeleteComment = "EllanoDocType_DeleteComment";
        public static string CommentsRecipient = "EllanoDocType_CommentsRecipient";
        public static string MailsAttachment = "EllanoDocType_MailsAttachment";
        /// <summary>
        /// Mail's value is a prefix of MailsAttachment, MailProvider, MailSetting, MailsRecipient
        /// and MailFilter, since "Mails" also starts with "Mail". SendMail and InboxMails fall
        /// outside it.
        /// </summary>
        public static string Mail = "EllanoDocType_Mail";
        public static string MailProvider = "EllanoDocType_MailProvider";
        public static string MailSetting = "EllanoDocType_MailSetting";
        public static string MailsRecipient = "EllanoDocType_MailsRecipient";
        public static string SendMail = "EllanoDocType_SendMail";
        /// <summary>
        /// Meeting's value is a prefix of MeetingCreate's. Because MeetingExt holds that same
        /// value, a prefix test on Meeting also reaches MeetingExt.
        /// </summary>
        public static string Meeting = "EllanoDocType_Meeting";
        public static string MeetingCreate = "EllanoDocType_MeetingCreate";
        /// <summary>
        /// MeetingExt reuses MeetingCreate's value rather than having an "Ext" key of its own.
        /// </summary>
        public static string MeetingExt = "EllanoDocType_MeetingCreate";
        public static string AndroidNotification = "EllanoDocType_AndroidNotification";
        public static string Reminder = "EllanoDocType_Reminder";
        public static string SendOtp = "EllanoDocType_SendOtp";
        public static string Sms = "EllanoDocType_Sms";
        public static string SmsChatRequest = "EllanoDocType_SmsChatRequest";
        public static string SmsChat = "EllanoDocType_SmsChat";
        public static string SmsSetting = "EllanoDocType_SmsSetting";
        public static string TasksAttachment = "EllanoDocType_TasksAttachment";
        public static string CheckList = "EllanoDocType_CheckList";
        public static string TaskIssue = "EllanoDocType_TaskIssue";
        public static string CreateTask = "EllanoDocType_CreateTask";
        public static string TasksRecipient = "EllanoDocType_TasksRecipient";
        /// <summary>
        /// Task is declared after the keys built on it. Its value is a prefix of TasksAttachment,
        /// TaskIssue, TasksRecipient and TaskGroup, but not of CreateTask or CheckList.
        /// </summary>
        public static string Task = "EllanoDocType_Task";
        public static string WalletPoint = "EllanoDocType_WalletPoint";
        public static string WalletPointRequest = "EllanoDocType_WalletPointRequest";
        public static string Chat = "EllanoDocType_Chat";
        public static string CoreRecipient = "EllanoDocType_CoreRecipient";
        public static string MailFilter = "EllanoDocType_MailFilter";
        public static string InboxMails = "EllanoDocType_InboxMails";
        public static string AdvancePayment = "EllanoDocType_AdvancePayment";
        public static string Batch = "EllanoDocType_Batch";
        public static string DSODSI = "EllanoDocType_DSODSI";
        /// <summary>
        /// ExciseInvoiceItems and ExciseInvoices are plural, while Invoice and InvoiceItem below
        /// are singular. Invoice's value is not a prefix of either excise key.
        /// </summary>
        public static string ExciseInvoiceItems = "EllanoDocType_ExciseInvoiceItems";
        public static string ExciseInvoices = "EllanoDocType_ExciseInvoices";
        /// <summary>
        /// Invoice's value is a prefix of the ten keys from InvoiceBatchAllocation to InvoiceType,
        /// so a StartsWith test returns those ten plus Invoice itself. SecondaryInvoice and the
        /// excise keys stay outside it.
        /// </summary>
        public static string Invoice = "EllanoDocType_Invoice";
        public static string InvoiceBatchAllocation = "EllanoDocType_InvoiceBatchAllocation";
        public static string InvoiceCharge = "EllanoDocType_InvoiceCharge";
        public static string InvoiceItem = "EllanoDocType_InvoiceItem";
        public static string InvoiceItemDelete = "EllanoDocType_InvoiceItemDelete";
        public static string InvoiceItemStatus = "EllanoDocType_InvoiceItemStatus";
        public static string InvoiceStatus = "EllanoDocType_InvoiceStatus";
        /// <summary>
        /// InvoiceTaxAlloc's value is a prefix of InvoiceTaxAllocation's on the next line. An exact
        /// comparison separates them; a StartsWith test on the shorter one does not.
        /// </summary>
        public static string InvoiceTaxAlloc = "EllanoDocType_InvoiceTaxAlloc";
        public static string InvoiceTaxAllocation = "EllanoDocType_InvoiceTaxAllocation";
        public static string InvoiceTerm = "EllanoDocType_InvoiceTerm";
        public static string InvoiceType = "EllanoDocType_InvoiceType";
        public static string ItemAllocation = "EllanoDocType_ItemAllocation";
        public static string PrItemAllocation = "EllanoDocType_PrItemAllocation";
        public static string ItemReconcilation = "EllanoDocType_ItemReconcilation";
        public static string ItemReconcilationDetails = "EllanoDocType_ItemReconcilationDetails";
        public static string CustomUoM = "EllanoDocType_CustomUoM";
        public static string InventorySetting = "EllanoDocType_InventorySetting";
        /// <summary>
        /// Item's value is a prefix of ItemAllocation, ItemReconcilation, ItemReconcilationDetails
        /// and every Item-named member down to ItemWarranty, and also of ItemTaxRule. It is not a
        /// prefix of PrItemAllocation, Product, WarehouseItem or the Forms-prefixed
        /// ItemVolumePayout.
        /// </summary>
        public static string Item = "EllanoDocType_Item";
        public static string ItemAlias = "EllanoDocType_ItemAlias";
        public static string ItemBoM = "EllanoDocType_ItemBoM";
        public static string ItemDescription = "EllanoDocType_ItemDescription";
        public static string Product = "EllanoDocType_Product";
        public static string ItemExt = "EllanoDocType_ItemExt";
        public static string ItemGroup = "EllanoDocType_ItemGroup";
        public static string ItemOption = "EllanoDocType_ItemOption";
        public static string ItemOptionDetail = "EllanoDocType_ItemOptionDetail";
        public static string ItemPortal = "EllanoDocType_ItemPortal";
        public static string ItemSetting = "EllanoDocType_ItemSetting";
        public static string ItemTax = "EllanoDocType_ItemTax";
        /// <summary>
        /// ItemVolume uses the DocType prefix and ItemVolumePayout the Forms prefix, so a
        /// StartsWith test on ItemVolume's value does not match the payout key.
        /// </summary>
        public static string ItemVariant = "EllanoDocType_ItemVariant";
        public static string ItemVolume = "EllanoDocType_ItemVolume";
        public static string ItemWarranty = "EllanoDocType_ItemWarranty";
        public static string Mileage = "EllanoDocType_Mileage";
        public static string Stock = "EllanoDocType_Stock";
        /// <summary>
        /// UnitofMeasurement keeps the lower-case "of" in its value, so matching has to use that
        /// casing. CustomUoM is a separate key.
        /// </summary>
        public static string UnitofMeasurement = "EllanoDocType_UnitofMeasurement";
        public static string HSN = "EllanoDocType_HSN";
        public static string ApiLog = "EllanoDocType_ApiLog";
        /// <summary>
        /// A StartsWith test on "EllanoDocType_App" matches AppProvider, AppRole, AppRoleSetting,
        /// AppSetting, AppWidgetKey, AppKey and AppKeyType, and also the four AppraisalReview keys,
        /// because "Appraisal" starts with "App" as well.
        /// </summary>
        public static string AppProvider = "EllanoDocType_AppProvider";
        public static string AppRole = "EllanoDocType_AppRole";
        public static string AppRoleSetting = "EllanoDocType_AppRoleSetting";
        public static string AppSetting = "EllanoDocType_AppSetting";
        public static string AppWidgetKey = "EllanoDocType_AppWidgetKey";
        public static string DefaultFilter = "EllanoDocType_DefaultFilter";
        public static string LinkedApp = "EllanoDocType_LinkedApp";
        public static string UserApp = "EllanoDocType_UserApp";
        public static string Favorite = "EllanoDocType_Favorite";
        public static string FavoriteGroup = "EllanoDocType_FavoriteGroup";
        /// <summary>
        /// DetailsWidgetProperties uses "Details" and DetailWidget uses "Detail", so neither value
        /// is a prefix of the other. Widget's value starts neither of them.
        /// </summary>
        public static string DetailsWidgetProperties = "EllanoDocType_DetailsWidgetProperties";
        public static string DetailWidget = "EllanoDocType_DetailWidget";
        public static string Layout = "EllanoDocType_Layout";
        public static string Portlet = "EllanoDocType_Portlet";
        public static string PortletLayout = "EllanoDocType_PortletLayout";
        public static string PortletRole = "EllanoDocType_PortletRole";
        public static string PortletGroupRole = "EllanoDocType_PortletGroupRole";
        public static string PortletStage = "EllanoDocType_PortletStage";
        public static string PortletWidget = "EllanoDocType_PortletWidget";
        public static string PortletWidgetSettings = "EllanoDocType_PortletWidgetSettings";
        public static string SearchTemplate = "EllanoDocType_SearchTemplate";
        /// <summary>
        /// Widget's value is a prefix of WidgetDesign, WidgetLayout, WidgetRole, WidgetSetting and
        /// WidgetStage, but not of PortletWidget, DetailWidget or the App and Page widget-key
        /// members.
        /// </summary>
        public static string Widget = "EllanoDocType_Widget";
        public static string WidgetDesign = "EllanoDocType_WidgetDesign";
        public static string WidgetLayout = "EllanoDocType_WidgetLayout";
        public static string WidgetRole = "EllanoDocType_WidgetRole";
        public static string WidgetSetting = "EllanoDocType_WidgetSetting";
        public static string WidgetStage = "EllanoDocType_WidgetStage";
        /// <summary>
        /// A StartsWith test on "EllanoDocType_Installed" matches InstalledApp, InstalledPlugin,
        /// InstalledService and InstalledProvider, which are declared in two separate places.
        /// </summary>
        public static string InstalledApp = "EllanoDocType_InstalledApp";
        public static string LinkedPage = "EllanoDocType_LinkedPage";
        public static string PackageSetting = "EllanoDocType_PackageSetting";
        /// <summary>
        /// PageProvider, PageRole, PageSetting and PageWidgetKey share a Page start. LinkedPage and
        /// UserPage do not, and the table has no member whose value is the prefix plus "Page"
        /// alone.
        /// </summary>
        public static string PageProvider = "EllanoDocType_PageProvider";
        public static string PageRole = "EllanoDocType_PageRole";
        public static string PageSetting = "EllanoDocType_PageSetting";
        public static string PageWidgetKey = "EllanoDocType_PageWidgetKey";
        public static string UserPage = "EllanoDocType_UserPage";
        /// <summary>
        /// OrderSettings and BranchSettings end in a plural "Settings", while LobSetting and
        /// SeriesSetting are singular. OrderSettings uses the DocType prefix, so a test on
        /// "EllanoForms_Order" does not find it.
        /// </summary>
        public static string LobSetting = "EllanoDocType_LobSetting";
        public static string OrderSettings = "EllanoDocType_OrderSettings";
        public static string BranchSettings = "EllanoDocType_BranchSettings";
        public static string SeriesSetting = "EllanoDocType_SeriesSetting";
        public static string TaxAccountSetting = "EllanoDocType_TaxAccountSetting";
        public static string AmountTax = "EllanoDocType_AmountTax";
        /// <summary>
        /// Tax's value is a prefix of TaxAgency, TaxClass, TaxCode, TaxGroup, TaxGroupItem and
        /// TaxAccountSetting. AmountTax, ItemTax and ItemTaxRule fall outside it.
        /// </summary>
        public static string Tax = "EllanoDocType_Tax";
        public static string TaxAgency = "EllanoDocType_TaxAgency";
        public static string TaxClass = "EllanoDocType_TaxClass";
        public static string TaxCode = "EllanoDocType_TaxCode";
        public static string TaxGroup = "EllanoDocType_TaxGroup";
        public static string TaxGroupItem = "EllanoDocType_TaxGroupItem";
        public static string Color = "EllanoDocType_Color";
        /// <summary>
        /// ChangeStatus, ChangeContactStatus, ChangeOrganizationStatus and ChangeSpocStatus are
        /// four separate keys. ChangeStatus's value is not a prefix of the other three, because a
        /// word comes between "Change" and "Status".
        /// </summary>
        public static string ChangeStatus = "EllanoDocType_ChangeStatus";
        public static string CreateEmployee = "EllanoDocType_CreateEmployee";
        public static string UpdateEmployee = "EllanoDocType_UpdateEmployee";
        public static string IdentityConnectedTenant = "EllanoDocType_IdentityConnectedTenant";
        public static string IdentityDeviceType = "EllanoDocType_IdentityDeviceType";
        public static string IdentityProviderSubscription = "EllanoDocType_IdentityProviderSubscription";
        /// <summary>
        /// Role's value is a prefix of RoleSetting and RoleListTemplate, but not of AppRole,
        /// UserRole, PageRole, ReportRole or the other keys that end in "Role".
        /// </summary>
        public static string Role = "EllanoDocType_Role";
        public static string RoleSetting = "EllanoDocType_RoleSetting";
        public static string IdentityTenant = "EllanoDocType_IdentityTenant";
        public static string IdentityTenantSetting = "EllanoDocType_IdentityTenantSetting";
        public static string IdentityUserDevice = "EllanoDocType_IdentityUserDevice";
        public static string UserRole = "EllanoDocType_UserRole";
        public static string UserSetting = "EllanoDocType_UserSetting";
        public static string IdentityUserTenant = "EllanoDocType_IdentityUserTenant";
        /// <summary>
        /// AppraisalReview's value is a prefix of AppraisalReviewFactor, AppraisalReviewGroup and
        /// AppraisalReviewGroupFactor. EmployeeAppraisalReview is a separate key.
        /// </summary>
        public static string AppraisalReview = "EllanoDocType_AppraisalReview";
        public static string AppraisalReviewFactor = "EllanoDocType_AppraisalReviewFactor";
        public static string AppraisalReviewGroup = "EllanoDocType_AppraisalReviewGroup";
        public static string AppraisalReviewGroupFactor = "EllanoDocType_AppraisalReviewGroupFactor";
        /// <summary>
        /// Calender's value keeps that spelling and is a prefix of CalenderSchedule's, so both have
        /// to be matched exactly as stored.
        /// </summary>
        public static string Calender = "EllanoDocType_Calender";
        /// <summary>
        /// The value is "CreateSalaryFormula", not "SalaryFormula". Look this type up by the value,
        /// not by the member name.
        /// </summary>
        public static string SalaryFormula = "EllanoDocType_CreateSalaryFormula";
        public static string CalenderSchedule = "EllanoDocType_CalenderSchedule";
        /// <summary>
        /// HrmContactExperience and ContactExperience near the top hold different values, so
        /// neither matches a key taken from the other.
        /// </summary>
        public static string HrmContactExperience = "EllanoDocType_HrmContactExperience";
        public static string ContactLanguage = "EllanoDocType_ContactLanguage";
        public static string EmployeeAppraisalReview = "EllanoDocType_EmployeeAppraisalReview";
        public static string EmployeeAsset = "EllanoDocType_EmployeeAsset";
        /// <summary>
        /// Attendance maps to a value spelled "Atendence", and EmployeeAtendence below uses the
        /// same spelling. A lookup must use the stored spelling exactly.
        /// </summary>
        public static string Attendance = "EllanoDocType_Atendence";
        public static string EmployeeAtendence = "EllanoDocType_EmployeeAtendence";
        /// <summary>
        /// A StartsWith test on "EllanoDocType_Employee" matches EmployeeShift, EmployeeAsset,
        /// EmployeeAtendence and the other capitalised Employee keys, including EmployeeLeverage
        /// far above. It misses Employment, EmpQualification and the lower-case employeePassport
        /// and employeeVisa.
        /// </summary>
        public static string EmployeeShift = "EllanoDocType_EmployeeShift";
        public static string EmployeeDocument = "EllanoDocType_EmployeeDocument";
        public static string EmployeeLeaves = "EllanoDocType_EmployeeLeaves";
        /// <summary>
        /// These two member names start with a lower-case letter, and their values keep that lower
        /// case. Lookups that compare case-sensitively must match it.
        /// </summary>
        public static string employeePassport = "EllanoDocType_employeePassport";
        public static string employeeVisa = "EllanoDocType_employeeVisa";
        public static string Employment = "EllanoDocType_Employment";
        public static string EmpQualification = "EllanoDocType_EmpQualification";
        public static string FamilyMember = "EllanoDocType_FamilyMember";
        public static string FamilyRelationType = "EllanoDocType_FamilyRelationType";
        public static string Holidays = "EllanoDocType_Holidays";
        public static string LeaveCode = "EllanoDocType_LeaveCode";
        public static string LeavePolicy = "EllanoDocType_LeavePolicy";
        public static string LeavePolicyItem = "EllanoDocType_LeavePolicyItem";
        public static string LeaveType = "EllanoDocType_LeaveType";
        /// <summary>
        /// Leave's value is a prefix of LeaveCode, LeavePolicy, LeavePolicyItem, LeaveType,
        /// LeaveApplyType and LeaveApplyFor, but not of EmployeeLeaves or EmployeeLeaveSchedules.
        /// </summary>
        public static string Leave = "EllanoDocType_Leave";
        public static string EmployeeLeaveSchedules = "EllanoDocType_EmployeeLeaveSchedules";
        public static string LeaveApplyType = "EllanoDocType_LeaveApplyType";
        public static string LeaveApplyFor = "EllanoDocType_LeaveApplyFor";
        /// <summary>
        /// PayrollItem uses a lower-case "r", while the three PayRollPolicy members use "PayRoll".
        /// A case-sensitive prefix test on "EllanoDocType_PayRoll" finds the policy keys but not
        /// PayrollItem.
        /// </summary>
        public static string PayrollItem = "EllanoDocType_PayrollItem";
        public static string PayRollPolicy = "EllanoDocType_PayRollPolicy";
        public static string PayRollPolicyDesign = "EllanoDocType_PayRollPolicyDesign";
        public static string PayRollPolicyState = "EllanoDocType_PayRollPolicyState";
        /// <summary>
        /// A StartsWith test on "EllanoDocType_Salary" matches SalaryCode but not SalaryFormula,
        /// whose stored value starts with "CreateSalary".
        /// </summary>
        public static string SalaryCode = "EllanoDocType_SalaryCode";
        /// <summary>
        /// A prefix test on "EllanoDocType_Shift" matches ShiftGroup, Shifts and ShiftSchedules but
        /// not EmployeeShift.
        /// </summary>
        public static string ShiftGroup = "EllanoDocType_ShiftGroup";
        public static string Shifts = "EllanoDocType_Shifts";
        public static string ShiftSchedules = "EllanoDocType_ShiftSchedules";
        public static string TeamMemberRequest = "EllanoDocType_TeamMemberRequest";
        public static string InitiateType = "EllanoDocType_InitiateType";
        public static string InstalledPlugin = "EllanoDocType_InstalledPlugin";
        public static string InstalledService = "EllanoDocType_InstalledService";
        public static string Integrator = "EllanoDocType_Integrator";
        public static string PluginProvider = "EllanoDocType_PluginProvider";
        public static string ServiceIntegrator = "EllanoDocType_ServiceIntegrator";
        public static string ServiceProvider = "EllanoDocType_ServiceProvider";
        public static string ServiceSetting = "EllanoDocType_ServiceSetting";
        public static string Setting = "EllanoDocType_Setting";
        public static string SettingProvider = "EllanoDocType_SettingProvider";
        public static string Provider = "EllanoDocType_Provider";
        public static string InstalledProvider = "EllanoDocType_InstalledProvider";
        /// <summary>
        /// Service's value is a prefix of ServiceIntegrator, ServiceProvider, ServiceSetting,
        /// ServiceCall and ServiceItem, but not of InstalledService.
        /// </summary>
        public static string Service = "EllanoDocType_Service";
        /// <summary>
        /// Sync's value is a prefix of SyncIntegration, SyncLog, SyncLogStatus, SyncMember,
        /// SyncSettings, SyncStatus and SyncSetting near the top, but not of SecondarySync.
        /// </summary>
        public static string Sync = "EllanoDocType_Sync";
        public static string SyncIntegration = "EllanoDocType_SyncIntegration";
        public static string SyncLog = "EllanoDocType_SyncLog";
        public static string SyncLogStatus = "EllanoDocType_SyncLogStatus";
        public static string SyncMember = "EllanoDocType_SyncMember";
        public static string SyncSettings = "EllanoDocType_SyncSettings";
        public static string SyncStatus = "EllanoDocType_SyncStatus";
        public static string Project = "EllanoDocType_Project";
        public static string ProjectGroup = "EllanoDocType_ProjectGroup";
        public static string MileStone = "EllanoDocType_MileStone";
        public static string TaskGroup = "EllanoDocType_TaskGroup";
        public static string ProjectTeam = "EllanoDocType_ProjectTeam";
        /// <summary>
        /// TeamMember's value is a prefix of TeamMemberRequest's, so only an exact comparison
        /// separates the two.
        /// </summary>
        public static string TeamMember = "EllanoDocType_TeamMember";
        public static string DependencyType = "EllanoDocType_DependencyType";
        public static string SessionLog = "EllanoDocType_SessionLog";
        public static string SecondaryStocks = "EllanoDocType_SecondaryStocks";
        public static string SecondarySync = "EllanoDocType_SecondarySync";
        public static string ChangeIssue = "EllanoDocType_ChangeIssue";
        public static string ChangeSupportGroup = "EllanoDocType_ChangeSupportGroup";
        public static string ChangeSupportLevel = "EllanoDocType_ChangeSupportLevel";
        public static string LevelMember = "EllanoDocType_LevelMember";
        public static string Priority = "EllanoDocType_Priority";
        public static string ServiceCall = "EllanoDocType_ServiceCall";
        public static string ServiceItem = "EllanoDocType_ServiceItem";
        /// <summary>
        /// SupportIssue's value is a prefix of SupportIssueGroup's, and SupportTicket's is a prefix
        /// of SupportTicketIssue's. A test on "EllanoDocType_Support" misses ChangeSupportGroup and
        /// ChangeSupportLevel.
        /// </summary>
        public static string SupportIssue = "EllanoDocType_SupportIssue";
        public static string SupportIssueGroup = "EllanoDocType_SupportIssueGroup";
        public static string SupportLevel = "EllanoDocType_SupportLevel";
        public static string SupportTicket = "EllanoDocType_SupportTicket";
        public static string SupportTicketIssue = "EllanoDocType_SupportTicketIssue";
        public static string TicketGroup = "EllanoDocType_TicketGroup";
        public static string TicketItem = "EllanoDocType_TicketItem";
        public static string TicketMember = "EllanoDocType_TicketMember";
        public static string Cases = "EllanoDocType_Cases";
        public static string LrDc = "EllanoDocType_LrDc";
        public static string LrDetail = "EllanoDocType_LrDetail";
        public static string LrStatus = "EllanoDocType_LrStatus";
        public static string LrType = "EllanoDocType_LrType";
        /// <summary>
        /// Meter's value is a prefix of MeterGroup, MetersMeterReading and MeterReading further
        /// down. It is not a prefix of TripMeterReading or Reading.
        /// </summary>
        public static string Meter = "EllanoDocType_Meter";
        public static string MeterGroup = "EllanoDocType_MeterGroup";
        public static string MetersMeterReading = "EllanoDocType_MetersMeterReading";
        public static string Reading = "EllanoDocType_Reading";
        public static string Bank = "EllanoDocType_Bank";
        public static string BankAccount = "EllanoDocType_BankAccount";
        public static string DecidePayment = "EllanoDocType_DecidePayment";
        /// <summary>
        /// Payment's value is a prefix of every Payment-named key, including PaymentMethod and
        /// PaymentTermRule declared earlier, but not of AdvancePayment or DecidePayment.
        /// </summary>
        public static string Payment = "EllanoDocType_Payment";
        public static string PaymentDiscountSetting = "EllanoDocType_PaymentDiscountSetting";
        public static string PaymentItem = "EllanoDocType_PaymentItem";
        public static string PaymentSeriesSetting = "EllanoDocType_PaymentSeriesSetting";
        public static string PaymentTerm = "EllanoDocType_PaymentTerm";
        public static string PaymentTermItem = "EllanoDocType_PaymentTermItem";
        public static string SavedCard = "EllanoDocType_SavedCard";
        public static string PaymentMode = "EllanoDocType_PaymentMode";
        public static string CouponsRedeemed = "EllanoDocType_CouponsRedeemed";
        /// <summary>
        /// Wallet's value is a prefix of each Wallet-named member, including WalletPoint and
        /// WalletPointRequest declared much earlier. WarehouseItem, placed among them, starts with
        /// different letters and falls outside it.
        /// </summary>
        public static string Wallet = "EllanoDocType_Wallet";
        public static string WalletAppliedType = "EllanoDocType_WalletAppliedType";
        public static string WalletConsumed = "EllanoDocType_WalletConsumed";
        public static string WalletCoupons = "EllanoDocType_WalletCoupons";
        public static string WalletPayout = "EllanoDocType_WalletPayout";
        public static string WalletType = "EllanoDocType_WalletType";
        public static string WarehouseItem = "EllanoDocType_WarehouseItem";
        public static string WalletLog = "EllanoDocType_WalletLog";
        public static string WalletItem = "EllanoDocType_WalletItem";
        public static string UtilityView = "EllanoForms_UtilityView";
        public static string CopyItem = "EllanoForms_CopyItem";
        public static string AdditionalToken = "EllanoForms_AdditionalToken";
        public static string Template = "EllanoForms_Template";
        public static string TemplateProvider = "EllanoForms_TemplateProvider";
        public static string ExportWorker = "EllanoForms_ExportWorker";
        /// <summary>
        /// Import's value is a prefix of ImportColumn, ImportDefinition, ImportFormat and
        /// ImportLog, but not of ImporRow or ImporWorker, because "Impor" is followed by "R" or "W"
        /// instead of "t".
        /// </summary>
        public static string Import = "EllanoForms_Import";
        public static string ImportColumn = "EllanoForms_ImportColumn";
        public static string ImportDefinition = "EllanoForms_ImportDefinition";
        public static string ImportFormat = "EllanoForms_ImportFormat";
        public static string ImportLog = "EllanoForms_ImportLog";
        /// <summary>
        /// The member names and values both read "Impor" rather than "Import". The string has to be
        /// matched as written.
        /// </summary>
        public static string ImporRow = "EllanoForms_ImporRow";
        public static string ImporWorker = "EllanoForms_ImporWorker";
        /// <summary>
        /// BankReconcile and BankTransaction use the Forms prefix, so a StartsWith test on the
        /// DocType Bank value finds BankAccount but not these two.
        /// </summary>
        public static string BankReconcile = "EllanoForms_BankReconcile";
        public static string BankTransaction = "EllanoForms_BankTransaction";
        /// <summary>
        /// The Plan and Offer members map to "Campaign" keys; for example, Plan is
        /// "EllanoForms_Campaign" and Offers is "EllanoForms_CampaignGroup". The member name does
        /// not predict the stored key.
        /// </summary>
        public static string Plan = "EllanoForms_Campaign";
        /// <summary>
        /// Every Plan and Offer member in this block has a value that starts with Plan's value, so
        /// a StartsWith test on Plan's key returns all eleven.
        /// </summary>
        public static string OfferGroup = "EllanoForms_CampaignDefinition";
        public static string PlanEditStatus = "EllanoForms_CampaignEditStatus";
        public static string Offers = "EllanoForms_CampaignGroup";
        public static string OfferContact = "EllanoForms_CampaignGroupContact";
        public static string OfferTagsEdit = "EllanoForms_CampaignGroupTagsEdit";
        /// <summary>
        /// The value of OfferItems is not a prefix of OfferItemDelete's, because "CampaignItems"
        /// and "CampaignItemDelete" differ at the letter after "Item".
        /// </summary>
        public static string OfferItems = "EllanoForms_CampaignItems";
        public static string OfferItemDelete = "EllanoForms_CampaignItemDelete";
        public static string PlanOtpOut = "EllanoForms_CampaignOtpOut";
        public static string PlanTagsEdit = "EllanoForms_CampaignTagsEdit";
        public static string PlanVolume = "EllanoForms_CampaignVolume";
        public static string IncentiveType = "EllanoForms_IncentiveType";
        public static string ItemVolumePayout = "EllanoForms_ItemVolumePayout";
        /// <summary>
        /// From here through OrderItems, most values end with a trailing space, for example
        /// "EllanoForms_Order ". An exact string comparison must include that space. Trimming
        /// either side changes which entries match.
        /// </summary>
        public static string SchemeType = "EllanoForms_SchemeType ";
        public static string AdjustOrderItemQty = "EllanoForms_AdjustOrderItemQty ";
        /// <summary>
        /// Because of the trailing space, BOM's value is not a prefix of BOMItem's: after "BOM" one
        /// has a space and the other an "I". A StartsWith test on BOM therefore matches only BOM.
        /// </summary>
        public static string BOM = "EllanoForms_BOM ";
        public static string BOMItem = "EllanoForms_BOMItem ";
        /// <summary>
        /// DC has no trailing space, unlike the Dc keys around it.
        /// </summary>
        public static string DC = "EllanoForms_DC";
        /// <summary>
        /// DC's value is a prefix of DCStatus's, but not of DcDelete's or the other Dc keys,
        /// because the "C" and "c" differ under a case-sensitive test.
        /// </summary>
        public static string DcDelete = "EllanoForms_DcDelete ";
        public static string DcEwaybill = "EllanoForms_DcEwaybill ";
        public static string DcItem = "EllanoForms_DcItem ";
        public static string DcItemDelete = "EllanoForms_DcItemDelete ";
        public static string DcItemStatus = "EllanoForms_DcItemStatus ";
        public static string DCStatus = "EllanoForms_DCStatus ";
        public static string DcStock = "EllanoForms_DcStock ";
        public static string DcType = "EllanoForms_DcType ";
        public static string DeliveryMethod = "EllanoForms_DeliveryMethod ";
        /// <summary>
        /// Discount's value ends with a space, so it is not a prefix of DiscountGroup's,
        /// DiscountGroupStatus's or DiscountStatus's.
        /// </summary>
        public static string Discount = "EllanoForms_Discount ";
        public static string DiscountGroup = "EllanoForms_DiscountGroup ";
        public static string DiscountGroupStatus = "EllanoForms_DiscountGroupStatus ";
        public static string DiscountStatus = "EllanoForms_DiscountStatus ";
        public static string Ewaybill = "EllanoForms_Ewaybill ";
        public static string ManualROQ = "EllanoForms_ManualROQ ";
        public static string OpportunityItem = "EllanoForms_OpportunityItem ";
        public static string Opportunity = "EllanoForms_Opportunity ";
        /// <summary>
        /// A StartsWith test on Order's value, trailing space included, matches Order alone, since
        /// the other Order keys have a letter at that position. A test on the text without the
        /// space matches every Forms Order key in both styles.
        /// </summary>
        public static string Order = "EllanoForms_Order ";
        public static string Claims = "EllanoForms_Claims ";
        public static string OrderCompetitor = "EllanoForms_OrderCompetitor ";
        /// <summary>
        /// OrderDelete ends with a trailing space, while OrderItemDelete further down does not, so
        /// the two delete keys differ in form as well as in text.
        /// </summary>
        public static string OrderDelete = "EllanoForms_OrderDelete ";
        public static string OrderItems = "EllanoForms_OrderItems ";
        /// <summary>
        /// From OrderItemDelete on, the Order keys have no trailing space, unlike Order and
        /// OrderItems just above.
        /// </summary>
        public static string OrderItemDelete = "EllanoForms_OrderItemDelete";
        public static string OrderItemStatus = "EllanoForms_OrderItemStatus";
        public static string OrderSeries = "EllanoForms_OrderSeries";
        public static string OrderStage = "EllanoForms_OrderStage";
        public static string OrderStatus = "EllanoForms_OrderStatus";
        public static string OrderType = "EllanoForms_OrderType";
        /// <summary>
        /// These organization and lead keys switch back to the "EllanoDocType_" prefix, while the
        /// order keys just above use "EllanoForms_".
        /// </summary>
        public static string ChangeOrganizationStatus = "EllanoDocType_ChangeOrganizationStatus";
        public static string CreateOrganization = "EllanoDocType_CreateOrganization";
        public static string LeadStatus = "EllanoDocType_LeadStatus";
        public static string OrganizationLob = "EllanoDocType_OrganizationLob";
        public static string OrganizationLobPortalSetting = "EllanoDocType_OrganizationLobPortalSetting";
        /// <summary>
        /// A StartsWith test on "EllanoDocType_Organization" matches OrganizationLob,
        /// OrganizationLobPortalSetting, OrganizationGroup and OrganizationDetail_delete, but not
        /// the Create, Register, Update or ChangeStatus organization keys.
        /// </summary>
        public static string OrganizationGroup = "EllanoDocType_OrganizationGroup";
        public static string RegisterOrganization = "EllanoDocType_RegisterOrganization";
        public static string UpdateOrganization = "EllanoDocType_UpdateOrganization";
        public static string LeadUpdateOrganization = "EllanoDocType_LeadUpdateOrganization";
        /// <summary>
        /// ChangeSpocStatus and SpocChangeStatus differ only in word order and are two separate
        /// keys.
        /// </summary>
        public static string ChangeSpocStatus = "EllanoDocType_ChangeSpocStatus";
        public static string CreateSpoc = "EllanoDocType_CreateSpoc";
        public static string DeleteSpoc = "EllanoDocType_DeleteSpoc";
        /// <summary>
        /// Spoc reuses CreateSpoc's value, so a key of "EllanoDocType_CreateSpoc" stands for both
        /// members.
        /// </summary>
        public static string Spoc = "EllanoDocType_CreateSpoc";
        /// <summary>
        /// A StartsWith test on "EllanoDocType_Spoc" matches SpocChangeStatus, SpocRemoveRequest
        /// and SpocRequest, but not Spoc itself, whose stored value is CreateSpoc's.
        /// </summary>
        public static string SpocChangeStatus = "EllanoDocType_SpocChangeStatus";
        public static string SpocRemoveRequest = "EllanoDocType_SpocRemoveRequest";
        public static string SpocRequest = "EllanoDocType_SpocRequest";
        public static string Column = "EllanoDocType_Column";
        public static string DataList = "EllanoDocType_DataList";
        public static string DeleteTagItem = "EllanoDocType_DeleteTagItem";
        public static string Follower = "EllanoDocType_Follower";
        public static string RoleListTemplate = "EllanoDocType_RoleListTemplate";
        /// <summary>
        /// Tag's value is a prefix of TagCategory, TagItem, TagParent and TagTarget, but not of
        /// DeleteTagItem or PotentialTagParents.
        /// </summary>
        public static string Tag = "EllanoDocType_Tag";
        public static string TagCategory = "EllanoDocType_TagCategory";
        public static string TagItem = "EllanoDocType_TagItem";
        public static string TagParent = "EllanoDocType_TagParent";
        public static string TokenList = "EllanoDocType_TokenList";
        /// <summary>
        /// Expense's value is a prefix of each Expense-named key through ExpenseSeriesSetting.
        /// ExpLedgerSetting uses the shorter "Exp" and falls outside that test.
        /// </summary>
        public static string Expense = "EllanoDocType_Expense";
        public static string ExpenseCategory = "EllanoDocType_ExpenseCategory";
        public static string ExpenseDesignationLimit = "EllanoDocType_ExpenseDesignationLimit";
        public static string ExpenseDocumentType = "EllanoDocType_ExpenseDocumentType";
        public static string ExpenseFileDetails = "EllanoDocType_ExpenseFileDetails";
        public static string ExpenseFiles = "EllanoDocType_ExpenseFiles";
        public static string ExpenseItem = "EllanoDocType_ExpenseItem";
        public static string ExpenseSeriesSetting = "EllanoDocType_ExpenseSeriesSetting";
        public static string ExpLedgerSetting = "EllanoDocType_ExpLedgerSetting";
        /// <summary>
        /// Mileage's value, declared far above, is a prefix of MileageRates' and MileageSetting's.
        /// </summary>
        public static string MileageRates = "EllanoDocType_MileageRates";
        public static string MileageSetting = "EllanoDocType_MileageSetting";
        public static string Vehicle = "EllanoDocType_Vehicle";
        /// <summary>
        /// The stored value ends in "GpsLocatione", which differs from the member name. It must be
        /// matched exactly as stored.
        /// </summary>
        public static string GpsLocation = "EllanoDocType_GpsLocatione";
        /// <summary>
        /// The name spelling "EllanoDocType_GpsLocation" is a prefix of GpsLocation's stored value.
        /// A StartsWith test written with the name therefore matches it, while an equality test
        /// does not.
        /// </summary>
        public static string GpsTrackSetting = "EllanoDocType_GpsTrackSetting";
        public static string GpsUser = "EllanoDocType_GpsUser";
        public static string GpsUserOnline = "EllanoDocType_GpsUserOnline";
        public static string MeterReading = "EllanoDocType_MeterReading";
        /// <summary>
        /// Trip's value is a prefix of TripGroup, TripMeterReading and TripTrack. PortletTrack does
        /// not start with it.
        /// </summary>
        public static string Trip = "EllanoDocType_Trip";
        public static string TripGroup = "EllanoDocType_TripGroup";
        public static string TripMeterReading = "EllanoDocType_TripMeterReading";
        public static string TripTrack = "EllanoDocType_TripTrack";
        /// <summary>
        /// PortletTrack sits among the trip keys but carries its own separate value.
        /// </summary>
        public static string PortletTrack = "EllanoDocType_PortletTrack";
        /// <summary>
        /// Journal's value is a prefix of JournalAlloc, JournalAllocType, JournalEntry and
        /// JournalType, and JournalAlloc's is in turn a prefix of JournalAllocType's.
        /// SecondaryJournals and SecondaryJournalItem fall outside both.
        /// </summary>
        public static string Journal = "EllanoDocType_Journal";
        public static string JournalAlloc = "EllanoDocType_JournalAlloc";
        public static string JournalAllocType = "EllanoDocType_JournalAllocType";
        public static string JournalEntry = "EllanoDocType_JournalEntry";
        public static string JournalType = "EllanoDocType_JournalType";
        public static string Charge = "EllanoDocType_Charge";
        public static string FiscalYear = "EllanoDocType_FiscalYear";
        /// <summary>
        /// Ledger's value is a prefix of LedgerGroup, LedgerStatus, LedgerType and
        /// LedgerPostingRule, but not of ExpLedgerSetting.
        /// </summary>
        public static string Ledger = "EllanoDocType_Ledger";
        public static string LedgerGroup = "EllanoDocType_LedgerGroup";
        public static string LedgerStatus = "EllanoDocType_LedgerStatus";
        public static string LedgerType = "EllanoDocType_LedgerType";
        /// <summary>
        /// SendSms is separate from Sms. Sms's value is a prefix of SmsChat, SmsChatRequest,
        /// SmsSetting and SmsProvider, but not of SendSms or the capitalised SMSRecipientStatus.
        /// </summary>
        public static string SendSms = "EllanoDocType_SendSms";
        /// <summary>
        /// SmsProvider is the last field. The type declares no constructor, methods or lookup, so
        /// any mapping from a key back to a member name has to be built outside this type.
        /// </summary>
        public static string SmsProvider = "EllanoDocType_SmsProvider";
    }
}
