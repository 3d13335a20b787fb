/*
 * Names the kinds of key the platform distinguishes as a plain integer enum numbered 1 to 76, with
 * no gaps and no aliases, so every value in that range maps to exactly one member.
 */
using Newtonsoft.Json;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Providers;
using System;

namespace Ellano.Platform.Keys
{
    /// <summary>
    /// Kinds of key. The values start at 1 and may be stored, so append new ones at the end.
    /// </summary>
    public enum UniqueType
    {
        /// <summary>
        /// None is 1, so a default 0 is not a member.
        /// </summary>
        None = 1,

        AppKey = 2,

        App = 3,

        RoleSetting = 4,

        Widget = 5,

        DataList = 6,

        AppConfiguration = 7,

        Form=8,

        ActionProvider = 9,

        EmailProvider = 10,

        MailTemplate = 11,

        Service = 12,

        Control = 13,

        SmsTemplate = 14,

        Setting = 15,

        RuleProvider = 16,

        ProviderSetting = 17,

        ServiceSetting = 18,

        TemplateProvider = 19,

        Provider = 20,

        DataSourceProvider = 21,

        PluginProvider = 22,


        Report = 23,

        RecipientProvider = 24,


        ResultAction = 25,


        Version = 26,

        AutomationProvider = 27,

        PrintProvider = 28,

        /// <summary>
        /// From Action to Widgets the members follow alphabetical order; Xtantial and Galmelio are
        /// appended after Widgets.
        /// </summary>
        Action = 29,

        ActionType = 30,

        Api = 31,

        AppReport = 32,

        AppUser = 33,

        Application = 34,

        ApplicationType = 35,

        /// <summary>
        /// Singular and plural names are separate members with separate values; e.g. App is 3 but
        /// Apps is 36, and Form is 8 but Forms is 47.
        /// </summary>
        Apps = 36,

        AutomationProviders = 37,

        Class = 38,

        Classes = 39,

        Configuration = 40,

        Configurations = 41,

        DataIndicator = 42,

        DataSource = 43,

        Databases = 44,

        EndPoint = 45,

        Entity = 46,

        Forms = 47,

        Layout = 48,

        Logic = 49,

        Menu = 50,

        MenuItemCommand = 51,

        ModalForm = 52,

        Module = 53,

        ObjectType = 54,

        Other = 55,

        Permissions = 56,

        Plugin = 57,

        Portal = 58,

        Post = 59,

        Preferences = 60,

        ProviderType = 61,

        Rep = 62,

        Resource = 63,

        Right = 64,

        Role = 65,

        RolePrivilege = 66,

        RoleSettings = 67,

        ScreenKey = 68,

        Services = 69,

        Settings = 70,

        UIElements = 71,

        UserControl = 72,

        WebForm = 73,

        Widgets = 74,

        Xtantial = 75,

        /// <summary>
        /// Galmelio holds the highest value, 76, so the next appended kind takes 77.
        /// </summary>
        Galmelio = 76
    }
}
