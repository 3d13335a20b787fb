/*
 * Lists the numbered ways a notification can present its content; the first nine members attach
 * both a display name and an action constant through one attribute, and the rest carry no
 * attribute.
 */
using System.Collections.Generic;
using Ellano.Data.Attributes;
using Ellano.Data.Interfaces.Providers;

namespace Ellano.Platform.Automation.Enums
{
    /// <summary>
    /// Each member pairs display text with an action constant; file and folder previews share the
    /// same preview action.
    /// </summary>
    public enum NotificationType
    {
        [FriendlyName("List", Constants.Actions.List)]
        List = 1,
        [FriendlyName("Details", Constants.Actions.Details)]
        Details = 2,
        [FriendlyName("File Download", Constants.Actions.Download)]
        FileDownload = 3,
        [FriendlyName("File Preview", Constants.Actions.Preview)]
        FilePreview = 4,
        [FriendlyName("Folder Preview", Constants.Actions.Preview)]
        FolderPreview = 5,
        [FriendlyName("Form", Constants.Actions.Form)]
        Form = 6,
        [FriendlyName("Link", Constants.Actions.Link)]
        Link = 7,
        [FriendlyName("DashBoard", Constants.Actions.Dashboard)]
        DashBoard = 8,
        [FriendlyName("Report", Constants.Actions.Report)]
        Report = 9,
        /// <summary>
        /// From 10 onward no attribute is attached, so code reading the display name or action
        /// constant from the attribute finds none for these members.
        /// </summary>
        WebView = 10,
        SubscribedView = 11,
        Template = 12,

        PdfView = 13,
        Workflow = 14,
    }
}
