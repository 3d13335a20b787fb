/*
 * Maps one row of the app dependency table, with no mapping attributes on its members, so the
 * table and key column are named only through the two IEntity name properties.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Entities
{
    /// <summary>
    /// Row linking an installed app to a dependent item, ordered by AppIndex, stored in
    /// ellano_appdependencies with key column AppDependentId.
    /// </summary>
    [Audit(false)]
    internal class AppDependentEntity : BaseEntity, IEntity<long>
    {
        /// <summary>
        /// Holds the key value; unlike most entities here it has no Key or Column attribute, so
        /// __PkColumn is the only place that names its column.
        /// </summary>
        public long __Id { get; set; }
        public long InstalledAppId { get; set; }
        public long DependentId { get; set; }
        public int DependentType { get; set; }
        public int AppIndex { get; set; }
        #region IEntity

        public string __PkColumn
        {
            get
            {
                return "AppDependentId";
            }
        }

        public string __TableName
        {
            get
            {
                return "ellano_appdependencies";
            }
        }

        #endregion

        #region ITransient
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
