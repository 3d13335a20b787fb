/*
 * Describes a numbering series with a name, a description, a type number, and flags for random and
 * manual numbering. Its SeriesFormats list holds SeriesFormat entries, and App.Series holds a list
 * of series.
 */
using System.Collections.Generic;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class Series : BaseProvider
    {
        #region #1 Constructors 'Public'
        public Series()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string SeriesName { get; set; }
        public string Description { get; set; }
        public bool IsRandom { get; set; }
        public int SeriesType { get; set; }
        public List<SeriesFormat> SeriesFormats { get; set; }
        public bool IsManualNumbering { get; set; }
        #endregion
    }
}
