/*
 * Maps one row of the Ellano_ActionProviders table, carrying an action's name, description, unique
 * id, applied apps, controller class and two integer type codes. __TableName and __PkColumn give
 * the table and its key column, ActionProviderId, and __Id carries that key's value for the row.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class ActionProviderEntity: BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }
        public string ActionName { get; set; }

        public string Description { get; set; }

        public string UniqueId { get; set; }

        public string AppliedApps { get; set; }

        public string ControllerClass { get; set; }

        public int ActionProviderType { get; set; }

        public int ActionType { get; set; }

        public bool isOptional { get; set; }

        public string __PkColumn
        {
            get { return "ActionProviderId"; }
        }

        public string __TableName
        {
            get
            {
                return "Ellano_ActionProviders";
            }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
