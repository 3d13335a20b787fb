using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace TelroNex.Chats.Infos
{
    /// <summary>
    /// Short read model of a chat message (who wrote to whom in which group), over the same
    /// document store collection as Chat.
    /// </summary>
    public class Conversation : NBaseInfo, IInfo
    {
        #region Declarations

        public enum Property
        {
            ChatId,
            ToUserId
        }

        public string ChatId { get; set; }
        public long ChatGroupId { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
        public string Message { get; set; }

        #endregion
        #region IInfo Implementation

        public override string __TableName { get { return "Ellanonotify_Chats"; } }
        public override string __PkColumn { get { return "ChatId"; } }

        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort("MessageSentDate", SortOrder.Descending));
            return list;
        }

        #endregion
    }
}
