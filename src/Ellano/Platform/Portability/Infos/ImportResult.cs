/*
 * Carries the outcome of an import: its ImportId and a list of ImportErrorInfo from the providers
 * namespace, with no real table or default sort behind it.
 */
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Providers;

namespace Ellano.Platform.Portability.Infos
{
    public class ImportResult : BaseInfo, IInfo
    {
         public List<ImportErrorInfo> Errors { get; set; }

        public long ImportId {get; set;}

        public string __TableName => "";

        public SortList GetDefaultSort()
        {
            return null;
        }
    }
}
