/*
 * Per-request sync options, which SelectRequest.FromRequest copies along with the rest of the
 * caller's context.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Data
{
    public class SyncSettings
    {
        public List<string> AppDocTypeNames { get; set; }

        public bool IsSyncEnabled { get; set; }

        public long DefaultDocTypeId { get; set; }

        public long FormId { get; set; }

        public long InstalledAppId { get; set; }
    }
}
