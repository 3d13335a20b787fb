/*
 * Maps one row of the ellano_actionproviders table. GetQuery builds a Select over the name
 * returned by __TableName. GetDefaultSort orders results by ActionProviderId ascending, taking the
 * column key from the Property enum's ToString value.
 */
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Forms.Infos
{
   public class ActionProvider : BaseInfo, IInfo
    {
        public long ActionProviderId { get; set; }
        public string ActionName { get; set; }
        public string Description { get; set; }
        public string UniqueId { get; set; }
        public string AppliedApps { get; set; }
        public string ControllerClass { get; set; }
        public int ActionProviderType { get; set; }
        public int ActionType { get; set; }
        public override Select GetQuery()
        {
            return new Select(__TableName);
        }

        /// <summary>
        /// Member names match the public properties exactly, because GetDefaultSort turns them into
        /// sort keys with ToString; renaming one changes that key.
        /// </summary>
        public enum Property
        {
            ActionProviderId,
            ActionName,
            Description,
            UniqueId,
            AppliedApps,
            ControllerClass,
            ActionProviderType,
            ActionType,

        }

        public string __TableName 
        {
            get
            {
                return "ellano_actionproviders";
            }
        }

        public SortList GetDefaultSort()
        {
            SortList list = new SortList();
            list.Add(new Sort( Property.ActionProviderId.ToString(), SortOrder.Ascending));
            return list;
        }
    }
}
