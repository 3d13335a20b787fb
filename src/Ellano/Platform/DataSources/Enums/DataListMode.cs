namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the DataListMode
    /// </summary>
    public enum DataListMode
    {
        /// <summary>
        /// The List view denotes the Listview, contains search filters, list view.
        /// </summary>
        List = 1,

        /// <summary>
        /// The ListWidget view denotes the Listview without search filters, list view.
        /// </summary>
        ListWidget = 2,

        /// <summary>
        /// The Detail view denotes the detail view with key fields.
        /// </summary>
        DetailWidget = 3,

        /// <summary>
        /// The Widget view denotes the detail view in tile format.
        /// </summary>
        KPIWidget = 4,

        /// <summary>
        /// The Report view denotes the list view with out search filters, Used for Reports
        /// </summary>
        Report = 5,

        /// <summary>
        /// The Form view denotes displaying detail fields in 2 column view.
        /// </summary>
        Form = 6,

        /// <summary>
        ///  Used to store the settings defined for Default Widgets of KPILand page
        /// </summary>
        DefaultWidget = 7,

        /// <summary>
        /// Used to store the settings for Notification rule items.
        /// </summary>
        NotificationRule = 8
    }
}
