/*
 * Describes one app version and the named SQL queries that go with it. AppVersion carries a
 * version number, a description, an optional file and path, and a list of AppVersionQueries. Each
 * AppVersionQueries entry is a name plus query text. AppVersion also has its own QueryName and
 * QueryString fields, separate from that list.
 */
using System.Collections.Generic;
using Ellano.Data.Sql;
using File = Ellano.Core.Helpers.Files.Infos.File;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Providers
{
    public class AppVersion : BaseProvider
    {
        #region #1 Constructors 'Public'
        public AppVersion()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string VersionNo { get; set; }
        public string Description { get; set; }
        public List<AppVersionQueries> VersionQueries { get; set; }
        /// <summary>
        /// Fully qualified because the bare name File here resolves to Apps.Providers.File.
        /// </summary>
        public Ellano.Core.Helpers.Files.Infos.File FileInfo { get; set; }
        public bool IsUpgrade { get; set; }
        public string GroupName { get; set; }
        public string VersionFilePath { get; set; }
        public string AppUniqueId { get; set; }
        public string QueryName { get; set; }
        public string QueryString { get; set; }
        public string ProviderType { get; set; }
        #endregion
    }

    public class AppVersionQueries : BaseProvider
    {
        public AppVersionQueries()
        {

        }

        public string QueryName { get; set; }
        public string QueryString { get; set; }
    }
}
