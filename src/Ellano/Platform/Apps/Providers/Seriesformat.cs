/*
 * One format of a numbering series, with a starting number, number size and prefix, a date range,
 * and a last number.
 */
using System;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Apps.Providers
{
    public class SeriesFormat : BaseProvider
    {
        #region #1 Constructors 'Public'
        public SeriesFormat()
        {

        }
        #endregion

        #region #2 Properties 'Public'
        public string SeriesFormatName { get; set; }
        public int StartingNumber { get; set; }
        public int NumberSize { get; set; }
        public string NumberPrefix { get; set; }
        /// <summary>
        /// Nullable, so a missing value can be told apart from 0.
        /// </summary>
        public int? LastNumber { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        /// <summary>
        /// ToDate is a non-nullable DateTime and always holds some value, so this flag is carried
        /// next to it.
        /// </summary>
        public bool IsToDateUndefined { get; set; }
        #endregion
    }
}
