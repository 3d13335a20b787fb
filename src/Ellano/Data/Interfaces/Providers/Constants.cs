namespace Ellano.Data.Interfaces.Providers
{
    /// <summary>
    /// Names shared by attributes, such as the action a FriendlyName leads to.
    /// </summary>
    public static class Constants
    {
        public static class Actions
        {
            public const string List = "List";
            public const string Details = "Details";
            public const string Download = "Download";
            public const string Preview = "Preview";
            public const string Form = "Form";
            public const string Link = "Link";
            public const string Dashboard = "Dashboard";
            public const string Report = "Report";
        }
    }
}
