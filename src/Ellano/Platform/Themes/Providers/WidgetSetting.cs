namespace Ellano.Platform.Themes.Providers
{
    /// <summary>
    /// One named widget setting, with display text, a value and a required flag.
    /// </summary>
    public class WidgetSetting
    {
        public string SettingName { get; set; }
        public string DisplayText { get; set; }

        public string SettingValue { get; set; }

        public bool IsRequired { get; set; }

    }
}
