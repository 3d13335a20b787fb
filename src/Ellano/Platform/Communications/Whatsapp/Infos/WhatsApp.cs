/*
 * Describes a WhatsApp message row from ellanocommunications_WhatsAppReminders. Each row holds the
 * recipient number split into country code and phone number, a message template with its fill-in
 * values, a delivery status, and the rule action, users and record it refers to. GetQuery selects
 * the whole table. GetDefaultSort orders ascending by StartDate, which this class does not
 * declare.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Enums;
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Communications.Whatsapp.Infos
{
    public class WhatsApp : NBaseInfo, IInfo
    {
        public string WhatsAppId { get; set; }    
        public string countryCode { get; set; }
        public string phoneNumber { get; set; }
        public string callbackData { get; set; }
        public string type { get; set; }
        public string DeliveryStatus { get; set; }
        public int DeliveryStatusId { get; set; }
        public Messagetemplate template { get; set; }
        public long RuleActionId { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
        public string RefGuid { get; set; }
        public long RefId { get; set; }

        public override string __TableName
        {
            get
            {
                return "ellanocommunications_WhatsAppReminders";
            }
        }
        public override Select GetQuery()
        {
            return new Select("ellanocommunications_WhatsAppReminders");
        }
        public SortList GetDefaultSort()
        {
            SortList sortlist = new SortList();
            sortlist.Add(new Sort("StartDate", SortOrder.Ascending));
            return sortlist;
        }
    }

    /// <summary>
    /// Holds a template name and language, plus values for the body, the header and named buttons,
    /// where each button key maps to its own list. A separate type with the same shape lives in the
    /// Requests namespace.
    /// </summary>
    public class Messagetemplate
    {
        public string name { get; set; }
        public string languageCode { get; set; }
        public List<string> bodyValues { get; set; }
        public List<string> headerValues { get; set; }
        public Dictionary<string, List<string>> buttonValues { get; set; }
        public string fileName { get; set; }
    }
}
