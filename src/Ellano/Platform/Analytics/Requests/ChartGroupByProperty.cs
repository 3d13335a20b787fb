/*
 * Names one group-by field of a chart request by id, field and alias; ChartColumn keeps a list of
 * them in ChartGroupProperties.
 */
using Ellano.Dependency;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Requests;
using System;
using Ellano.Data;

namespace Ellano.Platform.Analytics.Requests
{
    [Serializable]
    public class ChartGroupByProperty : BaseRequest
    {
        public long GroupId { get; set; }

        public string Field { get; set; }

        public string AliasName { get; set; }
    }
}
