/*
 * A request that gathers the parts of a data list query: columns, document types and tables,
 * condition groups, joins, the data list id and a query string. Validate returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class Query : BaseRequest
    {

        /// <summary>
        /// Qualified with Infos because this namespace has its own DataListColumn type.
        /// </summary>
        public List<Infos.DataListColumn> DocProperties { get; set; }
        public List<long> DocTypeIds { get; set; }
        public List<Infos.DataListTable> DocTables { get; set; }
        public List<DataListConditionGroup> ConditionGroups { get; set; }
        public List<Infos.DataListJoin> DataListJoins { get; set; }
        /// <summary>
        /// This property name is all lowercase.
        /// </summary>
        public long datalistid { get; set; }
        public string QueryString { get; set; }

        #region Validate
        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ActionResponse Validate(ActionRequest request) 
        { 
            return null; 
        }
        #endregion
    }
}
