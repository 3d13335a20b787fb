/*
 * Two classification enums: ModuleType sorts modules into platform, extension and integration, and
 * UniqueType names the kinds of registered items from AppKey through ResultAction. Both start at
 * 1. UniqueType.None is 1, not 0, so default(UniqueType), which is 0, matches no named member.
 */
namespace Galmelio.Platform.AppKeys
{
    public enum ModuleType
    {
        Platform = 1,
        Extension = 2,
        Integration = 3
    }

    /// <summary>
    /// Kinds of registered items, numbered 1 to 31 without gaps; None = 1 is the lowest named
    /// value.
    /// </summary>
    public enum UniqueType
    {
        None = 1,
        AppKey = 2,
        App = 3,
        Setting = 4,
        AppConfiguration = 5,
        RoleSetting = 6,
        TemplateProvider = 7,
        SmsTemplate = 8,
        MailTemplate = 9,
        RuleProvider = 10,
        TagCategory = 11,
        TagName = 12,
        DataList = 13,
        Widget = 14,
        Report = 15,
        Provider = 16,
        Control = 17,
        Form = 18,
        ActionProvider = 19,
        JournalType = 20,
        SystemEvents = 21,
        OrderTemplate = 22,
        InvoiceTemplate = 23,
        LedgerSettingName = 24,
        PluginProviders = 25,
        DefaultRoles = 26,
        PaymentTemplates = 27,
        Services = 28,
        ServiceSetting = 29,
        ProviderSetting = 30,
        ResultAction = 31
    }
}
