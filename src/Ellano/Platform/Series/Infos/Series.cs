/*
 * Info record for a numbering series, read through a query that joins the series row with its app
 * key and installed app. It carries the numbering settings (starting number, size, prefix, last
 * number) as flat fields beside a nested SeriesFormat. GetQuery fills AppkeyUniqueId, AppTitle and
 * AppProviderUniqueId through column aliases, and GetDefaultSort orders results by SeriesName.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Providers;

namespace Ellano.Platform.Series.Infos
{
    [Serializable()]
    public class Series : BaseInfo, IInfo
    {
        public Series()
        { }

        public long SeriesId { get; set; }
        public string SeriesName { get; set; }
        public long AppKeyId { get; set; }
        public string Description { get; set; }
        public string AppkeyUniqueId { get; set; }
        public long InstalledAppId { get; set; }
        public string AppTitle { get; set; }
        public string AppProviderUniqueId { get; set; }
        public bool ManualNumbering { get; set; }
        public long AppliedOnKeyId { get; set; }
        public int StartingNumber { get; set; }
        /// <summary>
        /// The nested SeriesFormat and the flat StartingNumber, NumberSize and NumberPrefix fields
        /// are set apart; nothing here keeps them in step.
        /// </summary>
        public SeriesFormat SeriesFormat { get; set; }
        public int NumberSize { get; set; }
        public string NumberPrefix { get; set; }
        /// <summary>
        /// A non-nullable int, unlike SeriesFormat.LastNumber, so this type cannot hold a missing
        /// last number.
        /// </summary>
        public int LastNumber { get; set; }
        public bool IsRandom { get; set; }
        public int SeriesType { get; set; }
        public long SeriesFormatId { get; set; }

        public string Companies { get; set; }
        public string Branches { get; set; }

        public string SeriesCode { get; set; }

        /// <summary>
        /// Hides the base enum; it names TenantId, StatusId, CreatedDate and LastUpdatedDate, which
        /// are not declared in this class, beside its own columns.
        /// </summary>
        public new enum Property
        {
            SeriesName,
            SeriesId,
            TenantId,
            StatusId,
            AppKeyId,
            AppkeyUniqueId,
            InstalledAppId,
            AppTitle,
            AppProviderUniqueId,
            CreatedDate,
            LastUpdatedDate,

            Companies,
            Branches
        }

        public string __TableName
        {
            // Lower-case name, unlike Ellano_Series in SeriesEntity; keep both in step with how
            // the database resolves names.
            get { return "ellano_series"; }
        }

        /// <summary>
        /// The series with its app key's unique id and its app's title and unique id (the app
        /// provider a template provider names).
        /// </summary>
        public override Ellano.Data.Sql.Select GetQuery()
        {
            // Left outer joins keep a series whose app key or installed app row is missing,
            // leaving the joined columns null. The aliases appkeyuniqueid and appprovideruniqueid
            // are lower-case forms of the AppkeyUniqueId and AppProviderUniqueId properties.
            return new Ellano.Data.Sql.Select("ellano_series")
                .Columns("ellano_series.*", "ellano_appkeys.uniqueid AS appkeyuniqueid", "ellano_installedapps.apptitle", "ellano_installedapps.uniqueid AS appprovideruniqueid")
                .LeftOuterJoin("ellano_appkeys", Ellano.Data.Expressions.Exp.EqColumns("ellano_series.appkeyid", "ellano_appkeys.appkeyid"))
                .LeftOuterJoin("ellano_installedapps", Ellano.Data.Expressions.Exp.EqColumns("ellano_series.installedappid", "ellano_installedapps.installedappid"));
        }
        /// <summary>
        /// Sorts by SeriesName ascending, so "Invoices" comes before "Orders".
        /// </summary>
        public SortList GetDefaultSort()
        {
            var sortList = new SortList();
            sortList.Add(new Sort("SeriesName", SortOrder.Ascending));
            return sortList;
        }
    }
}
