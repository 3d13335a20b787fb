/*
 * Static classes hold localization key strings, grouped by area; each field gives a key to look up
 * in the resource store, not the message text. The fields are public static but neither readonly
 * nor const, so any code may reassign one at runtime, and every later reader then gets the new
 * key. Several groups repeat the same key value, so those fields resolve to one shared message,
 * and changing that store entry changes every place that uses it.
 */
using System;

namespace Ellano.Platform.Tenants.Localization
{
  /// <summary>
  /// Localization message keys. Every value starts with the prefix "EllanoCrm_" and must match a
  /// key in the resource store exactly.
  /// </summary>
  public static class Resources
  {
    /// <summary>
    /// Keys naming the main entity kinds; each is the entity name with the shared prefix, so
    /// Employee maps to "EllanoCrm_Employee".
    /// </summary>
    public static String Employee = "EllanoCrm_Employee";
    public static String Spoc = "EllanoCrm_Spoc";
    public static String Organization = "EllanoCrm_Organization";
    public static String Contact = "EllanoCrm_Contact";
    public static String Tenancy = "EllanoCrm_Tenancy";
  }

  /// <summary>
  /// Designation messages for creation, field changes, assignment and manager changes, plus a save
  /// result. DescriptionChange has the same value as Departments.DescriptionChange.
  /// </summary>
  public static class Designations
  {
    public static String DesignationCreated = "EllanoCrm_DesignationCreated";
    public static String DesignationNameChange = "EllanoCrm_DesignationNameChange";
    public static String DesignationcodeChange = "EllanoCrm_DesignationcodeChange";
    public static String DescriptionChange = "EllanoCrm_DescriptionChange";
    /// <summary>
    /// The Change and Assigning keys come in employee and Spoc pairs, and the ChangeManager keys
    /// add an organization variant.
    /// </summary>
    public static String ChangeDesigantionForEmployee = "EllanoCrm_ChangeDesigantionForEmployee";
    public static String ChangeDesigantionForSpoc = "EllanoCrm_ChangeDesigantionForSpoc";
    public static String AssigningDesignationForEmployee = "EllanoCrm_AssigningDesignationForEmployee";
    public static String AssigningDesignationForSpoc = "EllanoCrm_AssigningDesignationForSpoc";
    public static String ChangeManagerForEmployee = "EllanoCrm_ChangeManagerForEmployee";
    public static String ChangeManagerForSpoc = "EllanoCrm_ChangeManagerForSpoc";
    public static String ChangeManagerForOrganization = "EllanoCrm_ChangeManagerForOrganization";
    public static String SaveSuccessful = "EllanoCrm_SaveSuccessful";
  }

  /// <summary>
  /// Validation and result keys for organizations. LobNameIsNullOrEmptyError, LobExistError,
  /// ShortcodeExistError and ColorCodeExistError repeat the values in Lob, and
  /// ShortCodeIsNullOrEmptyError repeats the one in Portal.
  /// </summary>
  public static class Organization
  {
    public static String LobNameIsNullOrEmptyError = "EllanoCrm_LobNameIsNullOrEmptyError";
    public static String ShortCodeIsNullOrEmptyError = "EllanoCrm_ShortCodeIsNullOrEmptyError";
    public static String ColorCodeIsNullOrEmptyError = "EllanoCrm_ColorCodeIsNullOrEmptyError";
    public static String LobExistError = "EllanoCrm_LobExistError";
    public static String ShortcodeExistError = "EllanoCrm_ShortcodeExistError";
    public static String ColorCodeExistError = "EllanoCrm_ColorCodeExistError";
    /// <summary>
    /// Organization name checks: one key for an empty name, one for a name that already exists.
    /// </summary>
    public static String OrganizationNameEmptyError = "EllanoCrm_OrganizationNameEmptyError";
    public static String OrganizationNameExistError = "EllanoCrm_OrganizationNameExistError";
    public static String OrganizationCreated = "EllanoCrm_OrganizationCreated";
  }

  /// <summary>
  /// Keys for URL create and change messages, one pair for each owner kind (employee, Spoc,
  /// organization and tenant), plus a contact success key.
  /// </summary>
  public static class Url
  {
    public static String EmployeeUrlCreate = "EllanoCrm_EmployeeUrlCreate";
    public static String EmployeeUrlChange = "EllanoCrm_EmployeeUrlChange";
    public static String SpocUrlCreate = "EllanoCrm_SpocUrlCreate";
    public static String SpocUrlChange = "EllanoCrm_SpocUrlChange";
    public static String OrgUrlCreate = "EllanoCrm_OrgUrlCreate";
    public static String OrgUrlChange = "EllanoCrm_OrgUrlChange";
    public static String TenantUrlCreate = "EllanoCrm_TenantUrlCreate";
    public static String TenantUrlChange = "EllanoCrm_TenantUrlChange";
    public static String ContactUrlUpdatedSuccess = "EllanoCrm_ContactUrlUpdatedSuccess";
  }

  /// <summary>
  /// Phone number message keys. The contact set has created, changed, name-changed, verified and
  /// success keys, while the Spoc, organization and tenant sets have only created, name-changed and
  /// verified.
  /// </summary>
  public static class ContactNumbers
  {
    public static String ContactNumberCreated = "EllanoCrm_ContactNumberCreated";
    public static String ContactNumberChanged = "EllanoCrm_ContactNumberChanged";
    public static String ContactNumberNameChanged = "EllanoCrm_ContactNumberNameChanged";
    public static String ContactNumberVerified = "EllanoCrm_ContactNumberVerified";
    public static String ContactNumberUpdatedSuccess = "EllanoCrm_ContactNumberUpdatedSuccess";
    public static String SpocPhoneCreated = "EllanoCrm_SpocPhoneCreated";
    public static String SpocPhoneNameChanged = "EllanoCrm_SpocPhoneNameChanged";
    public static String SpocPhoneVerified = "EllanoCrm_SpocPhoneVerified";
    public static String OrgPhoneCreated = "EllanoCrm_OrgPhoneCreated";
    public static String OrgPhoneNameChanged = "EllanoCrm_OrgPhoneNameChanged";
    public static String OrgPhoneVerified = "EllanoCrm_OrgPhoneVerified";
    public static String TenantPhoneCreated = "EllanoCrm_TenantPhoneCreated";
    public static String TenantPhoneNameChanged = "EllanoCrm_TenantPhoneNameChanged";
    public static String TenantPhoneVerified = "EllanoCrm_TenantPhoneVerified";
  }

  /// <summary>
  /// Employee creation and validation keys; the exist errors cover an existing employee, email and
  /// phone.
  /// </summary>
  public static class Employee
  {
    public static String CreateEmployee = "EllanoCrm_CreateEmployee";
    public static String EmployeeNameIsNullOrEmptyError = "EllanoCrm_EmployeeNameIsNullOrEmptyError";
    public static String EmployeeExistError = "EllanoCrm_EmployeeExistError";
    public static String EmailExistError = "EllanoCrm_EmailExistError";
    public static String PhoneExistError = "EllanoCrm_PhoneExistError";
  }

  /// <summary>
  /// Spoc keys for creation, validation and save results; the save keys come as a success and error
  /// pair.
  /// </summary>
  public static class Spoc
  {
    public static String SpocCreated = "EllanoCrm_SpocCreated";
    public static String SpocAlreadyExistError = "EllanoCrm_SpocAlreadyExistError";
    public static String SpocNameEmptyError = "EllanoCrm_SpocNameEmptyError";
    public static String SpocEmailAddressExistError = "EllanoCrm_SpocEmailAddressExistError";
    public static String SpocContactNumberEmptyError = "EllanoCrm_SpocContactNumberEmptyError";
    public static String SpocContactNumberExistError = "EllanoCrm_SpocContactNumberExistError";
    public static String SpocSavedSuccess = "EllanoCrm_SpocSavedSuccess";
    public static String SpocSavedError = "EllanoCrm_SpocSavedError";
  }

  /// <summary>
  /// Address validation keys. AddressNameError's value ends in "Msg" though the field name does
  /// not, so a search of the store by field name alone misses it.
  /// </summary>
  public static class Location
  {
    public static String AddressNameError = "EllanoCrm_AddressNameErrorMsg";
    public static String AddressLine1Error = "EllanoCrm_AddressLine1Error";
    public static String ZipCodeError = "EllanoCrm_ZipCodeError";
  }

  /// <summary>
  /// Date-of-birth change keys for employees and contacts.
  /// </summary>
  public static class Dates
  {
    public static String EmployeeDateOfBirthChanged = "EllanoCrm_EmployeeDateOfBirthChanged";
    public static String ContactDateOfBirthChanged = "EllanoCrm_ContactDateOfBirthChanged";
  }

  /// <summary>
  /// Email message keys for each owner kind. Employee has create, address change, name change and
  /// verified; Spoc, organization and tenant have create, address change and verified.
  /// OrgEmailCreate's value ends in "Msg", unlike the others.
  /// </summary>
  public static class Emails
  {
    public static String EmpEmailCreate = "EllanoCrm_EmpEmailCreate";
    public static String EmpEmailAddressChange = "EllanoCrm_EmpEmailAddressChange";
    public static String EmpEmailNameChange = "EllanoCrm_EmpEmailNameChange";
    public static String EmpEmailVerified = "EllanoCrm_EmpEmailVerified";
    public static String SpocEmailCreate = "EllanoCrm_SpocEmailCreate";
    public static String SpocEmailAddressChange = "EllanoCrm_SpocEmailAddressChange";
    public static String SpocEmailVerified = "EllanoCrm_SpocEmailVerified";
    public static String OrgEmailCreate = "EllanoCrm_OrgEmailCreateMsg";
    public static String OrgEmailAddressChange = "EllanoCrm_OrgEmailAddressChange";
    public static String OrgEmailVerified = "EllanoCrm_OrgEmailVerified";
    public static String TenantEmailCreate = "EllanoCrm_TenantEmailCreate";
    public static String TenantEmailAddressChange = "EllanoCrm_TenantEmailAddressChange";
    public static String TenantEmailVerified = "EllanoCrm_TenantEmailVerified";
    public static String ContactEmailUpdatedSuccess = "EllanoCrm_ContactEmailUpdatedSuccess";
  }

  /// <summary>
  /// Lob keys for creation, per-field changes, status change outcomes and validation.
  /// LobNameIsNullOrEmptyError, LobExistError, ShortcodeExistError and ColorCodeExistError share
  /// their values with Organization.
  /// </summary>
  public static class Lob
  {
    public static String LobNameChanged = "EllanoCrm_LobNameChanged";
    public static String LobCreated = "EllanoCrm_LobCreated";
    public static String LobShortCodeChanged = "EllanoCrm_LobShortCodeChanged";
    public static String LobColorCodeChanged = "EllanoCrm_LobColorCodeChanged";
    public static String LobDefaultMfgIdChanged = "EllanoCrm_LobDefaultMfgIdChanged";
    public static String LobIsSingleTagChanged = "EllanoCrm_LobIsSingleTagChanged";
    public static String LobNameIsNullOrEmptyError = "EllanoCrm_LobNameIsNullOrEmptyError";
    /// <summary>
    /// The generic key "EllanoCrm_Success" may be shared by other modules.
    /// </summary>
    public static String Success = "EllanoCrm_Success";
    /// <summary>
    /// Status change outcomes come as a failed and success pair, separate from the generic Success
    /// key above.
    /// </summary>
    public static String LobStatusChangedFailed = "EllanoCrm_LobStatusChangedFailed";
    public static String LobStatusChangedSuccess = "EllanoCrm_LobStatusChangedSuccess";
    public static String LobExistError = "EllanoCrm_LobExistError";
    public static String ShortcodeExistError = "EllanoCrm_ShortcodeExistError";
    public static String ColorCodeExistError = "EllanoCrm_ColorCodeExistError";
  }

  /// <summary>
  /// A single key for a portlet name required message.
  /// </summary>
  public static class Layout
  {
    public static String PortletNameRequired = "EllanoCrm_PortletNameRequired";
  }

  /// <summary>
  /// Department keys for creation, field changes and validation; the empty and already-exists
  /// errors come in name and code pairs.
  /// </summary>
  public static class Departments
  {
    public static String DepartmentCreated = "EllanoCrm_DepartmentCreated";
    public static String DepartmentNameChange = "EllanoCrm_DepartmentNameChange";
    /// <summary>
    /// The name does not say change or error; the value is "EllanoCrm_DepartmentCode".
    /// </summary>
    public static String DepartmentCode = "EllanoCrm_DepartmentCode";
    public static String DescriptionChange = "EllanoCrm_DescriptionChange";
    public static String DepartmentNameEmptyError = "EllanoCrm_DepartmentNameEmptyError";
    public static String DepartmentCodeEmptyError = "EllanoCrm_DepartmentCodeEmptyError";
    public static String DepartmentNameAlreadyExistsError = "EllanoCrm_DepartmentNameAlreadyExistsError";
    public static String DepartmentCodeAlreadyExistsError = "EllanoCrm_DepartmentCodeAlreadyExistsError";
  }

  /// <summary>
  /// Portal and portal group validation and result keys. ShortCodeExistError here is
  /// "EllanoCrm_ShortCodeExistError", which differs only in letter case from the Shortcode key in
  /// Organization and Lob, so under exact matching they are separate store entries. SeriesError is
  /// shared with OrganizationGroup.
  /// </summary>
  public static class Portal
  {
    public static String PortalTypeError = "EllanoCrm_PortalTypeError";
    public static String PortalNameIsNullOrEmptyError = "EllanoCrm_PortalNameIsNullOrEmptyError";
    public static String ShortCodeIsNullOrEmptyError = "EllanoCrm_ShortCodeIsNullOrEmptyError";
    public static String PortalGroupError = "EllanoCrm_PortalGroupError";
    public static String DefaultLanguageError = "EllanoCrm_DefaultLanguageError";
    public static String DefaultCurrencyError = "EllanoCrm_DefaultCurrencyError";
    public static String DefaultTimeZoneError = "EllanoCrm_DefaultTimeZoneError";
    public static String PortalExistError = "EllanoCrm_PortalExistError";
    public static String ShortCodeExistError = "EllanoCrm_ShortCodeExistError";
    public static String PortalAddedComment = "EllanoCrm_PortalAddedComment";
    public static String PortalRemoveComment = "EllanoCrm_PortalRemoveComment";
    public static String PortalGroupNameIsNullOrEmptyError = "EllanoCrm_PortalGroupNameIsNullOrEmptyError";
    public static String SeriesError = "EllanoCrm_SeriesError";
    public static String PortalGroupExistError = "EllanoCrm_PortalGroupExistError";
    public static String PortalSavedSuccess = "EllanoCrm_PortalSavedSuccess";
  }

  /// <summary>
  /// Stage change keys: one general message plus employee and organization variants.
  /// </summary>
  public static class Stages
  {
    public static String StageChangedMessage = "EllanoCrm_StageChangedMessage";
    public static String EmployeeStageCreate = "EllanoCrm_EmployeeStageCreate";
    public static String EmployeeStageChange = "EllanoCrm_EmployeeStageChange";
    public static String OrgStageChange = "EllanoCrm_OrgStageChange";

  }

  /// <summary>
  /// Keys for an invalid token message and an invalid permission message.
  /// </summary>
  public static class AppMessages
  {
    public static String InvalidToken = "EllanoCrm_InvalidToken";
    public static String InvalidPermission = "EllanoCrm_InvalidPermission";
  }

  /// <summary>
  /// Role keys for added and removed comments and a save message; RoleRemoveComment is shared with
  /// OrganizationGroup.
  /// </summary>
  public static class Roles
  {
    public static String RoleAddedComment = "EllanoCrm_RoleAddedComment";
    public static String RoleRemoveComment = "EllanoCrm_RoleRemoveComment";
    public static String SaveMessage = "EllanoCrm_SaveMessage";
  }

  /// <summary>
  /// Organization group keys for save results, change success and validation. RoleRemoveComment
  /// reuses the Roles value and SeriesError reuses the Portal value, so each pair resolves to one
  /// message.
  /// </summary>
  public static class OrganizationGroup
  {
    public static String GroupSavedSuccess = "EllanoCrm_GroupSavedSuccess";
    public static String GroupSavedError = "EllanoCrm_GroupSavedError";
    public static String RoleRemoveComment = "EllanoCrm_RoleRemoveComment";
    public static String OrgGroupChangedSuccess = "EllanoCrm_OrgGroupChangedSuccess";
    public static String OrganizationGroupNameIsNullOrEmptyError = "EllanoCrm_OrganizationGroupNameIsNullOrEmptyError";
    public static String SeriesError = "EllanoCrm_SeriesError";
    public static String DescriptionIsNullOrEmptyError = "EllanoCrm_DescriptionIsNullOrEmptyError";
    public static String OrganizationGroupExistError = "EllanoCrm_OrganizationGroupExistError";
  }

  /// <summary>
  /// Holds the single key for a successful tenant registration.
  /// </summary>
  public static class Tenants
  {
    public static String RegisterTenantSuccessful = "EllanoCrm_RegisterTenantSuccessful";
  }
}
