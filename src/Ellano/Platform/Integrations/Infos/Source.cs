/*
 * Reads sources from ellano_sources under alias sou and builds an optional name search.
 * GetSearchFilter turns SearchText into a Like condition on the source name. GetQuery lists the
 * columns it reads, including audit, location and device fields.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Integrations.Infos
{
    [Serializable]
    public partial class Source : BaseInfo, IInfo
    {
        public long SourceId { get; set; }

        public string SourceName { get; set; }

        public string Description { get; set; }

        public long TenantId { get; set; }

        public long StageId { get; set; }

        public string UniqueId { get; set; }

        public string SourceUniqueId { get; set; }
        /// <summary>
        /// Not one of the query's columns; in this class only GetSearchFilter reads it.
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// Returns Exp.Empty when SearchText is null or empty, so combining it into a filter
        /// changes nothing; a SearchText of "North" gives a Like on SourceName with that text.
        /// </summary>
        public Exp GetSearchFilter()
        {
            Exp exp = Exp.Empty;
            if (!string.IsNullOrEmpty(this.SearchText)) exp &= Exp.Like(Source.Property.SourceName.ToString(), this.SearchText);
            return exp;
        }



        #region IInfo implementation

        public override Select GetQuery()
        {
            string[] columns = { "sou.sourceid", "sou.sourcename","sou.description", "sou.uniqueid", 
                                 "sou.versionguid", "sou.statusid", "sou.createddate", "sou.createdby",
                                 "sou.lastupdateddate", "sou.lastupdatedby",
                                 "sou.latid", "sou.lngid",
                                 "sou.ownerid", "sou.ipaddress", "sou.deviceid" };
            return new Select("ellano_sources sou").Columns(columns);
        }
        public string __TableName
        {
            get
            {
                return "info_ellano_sources";
            }

        }

        public SortList GetDefaultSort()
        {
            var defaultSort = new SortList();

            defaultSort.Add(new Sort("sourceid", SortOrder.Asc));

            return defaultSort;
        }

        #endregion



    }
}
