/*
 * Describes an action provider attached to a doc property for export: the installed app, action
 * type, name, index and controller class. It also records the unique id and name of the doc
 * property it belongs to and the table name of the doc type.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Enums;

namespace Ellano.Platform.Forms.Providers
{
  public  class DocPropertyActionProviderExport:BaseProvider
    {
        public string InstalledAppUniqueId { get; set; }
        public DocPropertyActionProvider ActionType { get; set; }     
        public string ActionName { get; set; }      
        public string ActionProviderUniqueId { get; set; }
        public int ActionIndex { get; set; }     
        public string ControllerClass { get; set; }      
        public string DocPropertyUniqueId { get; set; }
        public string DocPropertyName { get; set; }
        public string DocTypeTableName { get; set; }
    }
}
