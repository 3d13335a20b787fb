/*
 * The export counterpart of PropertySetting. Alongside the control property name and value, it
 * records the control's unique id and the form property name, so the setting is tied to its
 * control and property without using numeric ids.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Dependency;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Core.Helpers;
using System.ComponentModel.Design;

namespace Ellano.Platform.Forms.Providers
{
    public class PropertySettingExport : BaseProvider
    {
        public string ControlPropertyName { get; set; }
        public string ControlUniqueId { get; set; }
        public string ControlPropertyValue { get; set; }
        public string FormPropertyName { get; set; }
    }
}
