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

        PrintProvider = 28
    }
}
