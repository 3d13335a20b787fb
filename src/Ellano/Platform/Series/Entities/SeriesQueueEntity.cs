/*
 * Entity for a series queue entry in ellanocommon_seriesqueue, keyed by a string, carrying
 * transaction id, identity and cluster code strings, a list of series items, and a transaction
 * date and tenant id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;
using Ellano.Platform.Series.Providers;

namespace Ellano.Platform.Series.Entities
{
    public class SeriesQueueEntity : BaseEntity, IEntity<string>
    {
        /// <summary>
        /// __Id and SeriesQueueId are separate properties; __PkColumn names SeriesQueueId as the
        /// key column.
        /// </summary>
        public string __Id { get; set; }
        public string SeriesQueueId { get; set; }
        public string TransactionId { get; set; }
        public string Identity { get; set; }
        public string ClusterCode { get; set; }
        /// <summary>
        /// A list of SeriesItem values, not a single column value.
        /// </summary>
        public List<SeriesItem> Series { get; set; }
        public DateTime TransactionDate { get; set; }
        public long TransactionTenantId { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanocommon_seriesqueue";
            }
        }

        public string __PkColumn
        {
            get
            {
                return "SeriesQueueId";
            }
        }

        public bool IsTransient()
        {
            throw new System.NotImplementedException();
        }
    }
}
