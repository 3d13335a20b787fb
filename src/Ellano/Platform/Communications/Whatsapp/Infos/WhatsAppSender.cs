/*
 * Reads WhatsApp sender accounts together with their provider. GetQuery inner-joins
 * ellanocommunications_whatsappsenders to ellanocommunications_whatsappproviders on providerid and
 * selects eleven named columns. Each row therefore carries the sender's user name, password, API
 * key, default flag and user id, along with the provider's name and its incoming and outgoing
 * URLs. Because the join is inner, a sender whose providerid has no provider row is left out.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Communications.Whatsapp.Infos
{
    public class WhatsAppSender : BaseInfo, IInfo
    {
        public enum property
        {
            SenderId, IsDefault
        }
        public long SenderId { get; set; }
        public string SenderName { get; set; }
        public string UserName { get; set; }
        public string PassWord { get; set; }
        public string ApiKey { get; set; }
        public long ProviderId { get; set; }
        public string ProviderName { get; set; }
        public string InComingUrl { get; set; }
        public string OutGoingUrl { get; set; }
        public bool IsDefault { get; set; }
        public long UserId { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanocommunications_whatsappsenders";
            }
        }
        public SortList GetDefaultSort()
        {
            SortList sortlist = new SortList();
            // Sorts descending by name; e.g. senders "Beta" and "Alpha" come back with Beta first.
            sortlist.Add(new Sort("sendername", Ellano.Data.Enums.SortOrder.Descending));
            return sortlist;
        }
        public override Select GetQuery()
        {
            var Columns = new string[]
            {
                "ellanocommunications_whatsappsenders.senderid",
                "ellanocommunications_whatsappsenders.sendername",
                "ellanocommunications_whatsappsenders.username",
                "ellanocommunications_whatsappsenders.password",
                "ellanocommunications_whatsappsenders.apikey",
                "ellanocommunications_whatsappproviders.providerid",
                "ellanocommunications_whatsappproviders.providername",
                "ellanocommunications_whatsappproviders.incomingurl",
                "ellanocommunications_whatsappproviders.outgoingurl",
                "ellanocommunications_whatsappsenders.isdefault",
                "ellanocommunications_whatsappsenders.userid"
            };
            // Every column is qualified with its table name because both tables have providerid.
            // ProviderId is read from the providers table, which the join condition makes equal to
            // the sender's own value.
            return new Select("ellanocommunications_whatsappsenders").Columns(Columns)
            .InnerJoin("ellanocommunications_whatsappproviders", Exp.EqColumns("ellanocommunications_whatsappsenders.providerid", "ellanocommunications_whatsappproviders.providerid"));
        }
    }
}
