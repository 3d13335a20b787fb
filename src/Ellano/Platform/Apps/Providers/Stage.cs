/*
 * Describes one stage of an app: its name, description, colour and short code, its position
 * StageIndex and its linked RefStatusId. It also has flags for forward, backward, default,
 * view-all and change-all behaviour. App.Stages holds a list of these.
 */
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class Stage : BaseProvider
    {
        #region #1 Constructors 'Public'
        public Stage()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string StageName { get; set; }
        public string Description { get; set; }
        public string ColorCode { get; set; }
        public string ShortCode { get; set; }
        public int StageIndex { get; set; }
        public int RefStatusId { get; set; }
        public bool IsSystemGenerated { get; set; }
        /// <summary>
        /// An int rather than a bool, so it is not limited to two values.
        /// </summary>
        public int ReasonMandatory { get; set; }
        public bool IsForward { get; set; }
        public bool IsBackward { get; set; }
        public bool IsDefault { get; set; }
        public bool ViewAll { get; set; }
        public bool ChangeAll { get; set; }
        public int SuccessPercentage { get; set; }
        /// <summary>
        /// Named StageUpdatedTable here, while BaseAppProvider exposes a virtual property named
        /// StageUpdateTable; the two are separate members.
        /// </summary>
        public string StageUpdatedTable { get; set; }
        public string StageStatusName { get; set; }
        public string FormUniqueId { get; set; }
        public bool DefaultForAll { get; set; }
        public bool IsConclusive { get; set; }
        public int OverDue { get; set; }
        #endregion
    }
}
