/*
 * Root of all entities. It holds the tenant id, a settable new-entity flag and an identity flag,
 * and turns any subclass into a column dictionary by reflection.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Ellano.Platform.Data
{
    public abstract class Entity
    {
        private bool __isNewEntity = false;
        public virtual bool __IsNewEntity
        {
            get
            {
                return __isNewEntity;
            }
            set
            {
                this.__isNewEntity = value;
            }
        }

        public virtual bool __IsIdentity { get { return true; } }

        public long tenantid { get; set; }

        /// <summary>
        /// Each public property not marked NotMapped becomes a key with its exact name, so
        /// __IsNewEntity and __IsIdentity are included too.
        /// </summary>
        public IDictionary<string, object> ToDictionary()
        {
            var props = this.GetType().GetProperties();
            Dictionary<string, object> retval = new Dictionary<string, object>();
            foreach (var prop in props)
                if (!prop.GetCustomAttributes(typeof(NotMappedAttribute), false).Any())
                    retval.Add(prop.Name, prop.GetValue(this));
            return retval;
        }
    }
}
