/*
 * Reads integrators together with their linked users. GetQuery names each column it reads, with
 * the integrator table aliased a and users aliased b, so Email and EllanoId come from the user row
 * and every other field comes from the integrator row. GetDefaultSort orders results by
 * integratorid ascending. The Property enum lists names that can be used as filter keys.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Keys;
using Ellano.Platform.Data;

namespace Ellano.Platform.Integrations.Infos
{
    /// <summary>
    /// Read model of an integrator, with the email address and ellano id of its linked user.
    /// </summary>
    [Serializable]
    public class Integrator : BaseInfo, IInfo
    {
        public long IntegratorId { get; set; }
        public int IntegratorType { get; set; }
        public String IntegratorName { get; set; }

        /// <summary>
        /// Provider ids are held in one string, not a list; the query reads a.providerids as it is
        /// stored.
        /// </summary>
        public string ProviderIds { get; set; }

        public String UniqueId { get; set; }

        public String AuthToken { get; set; }

        public DateTime NextScheduleDate { get; set; }

        public bool IntegratorstatusId { get; set; }

        public int IntegratorReferenceId { get; set; }

        public string Description { get; set; }

        public string Code { get; set; }

        public long SeriesId { get; set; }

        public long UserId { get; set; }

        public string Email { get; set; }

        public string EllanoId { get; set; }

        public bool IsUser { get; set; }

        public enum Property
        {
            IntegratorId, IntegratorName,IntegratorTypeId,IsUser,AuthToken, UniqueId
        }

        #region IInfo implementation

        /// <summary>
        /// Users are joined with a left outer join, so an integrator with no matching user is still
        /// returned, with email and ellanoid null.
        /// </summary>
        public override Select GetQuery()
        {
            // Only emailaddress is aliased, to email, so the column carries the name of the Email
            // property; the other a. and b. columns keep their bare names, such as ellanoid and
            // uniqueid.
            string[] columns = { "a.integratorid", "a.authtoken", "a.integratorname", "a.integratortype",
                                 "a.providerids", "a.nextscheduledate", "a.integratorstatusid",
                                 "a.integratorreferenceid", "a.description", "a.code", "a.seriesid", "a.userid",
                                 "a.isuser", "b.emailaddress AS email", "b.ellanoid", "a.uniqueid"
            };
            return new Select("ellanointegrations_integrators a").Columns(columns).LeftOuterJoin("ellanocmn_users b", Exp.EqColumns("a.userid","b.userid"));
        }
        public string __TableName
        {
            get
            {
                return "info_ellanointegrations_integrators";
            }

        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            // With no other sort given, the lowest integrator id comes first.
            defaultSort.Add(new Sort("integratorid", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
