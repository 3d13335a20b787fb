/*
 * Serializable bag of seven long identifiers with the same names as the properties of
 * RedirectOptions in Infos; nothing here maps between the two or names a table.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json;
using Ellano.Data.Properties;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    [Serializable]
    public class RedirectOptionsEntity
    {
        public long CreateFormId { get; set; }
        public long InstalledAppId { get; set; }
        public long RefId { get; set; }
        public long FormPkId { get; set; }
        public long ReportId { get; set; }
        public long DashBoardId { get; set; }
        public long DashBoardGrpId { get; set; }
    }
}
