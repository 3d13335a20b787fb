/*
 * Holds an import format's id and name; both __TableName and GetDefaultSort throw
 * NotSupportedException, so it carries values but cannot drive a table query.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Data;

namespace Ellano.Platform.Portability.Infos
{
    public class ImportFormat : BaseInfo, IInfo
    {

        public enum property
        {
            ImportFormatId,
            ImportFormatName

        }
        public int ImportFormatId { get; set; }
        public string ImportFormatName { get; set; }

        public string __TableName => throw new NotSupportedException();

        public SortList GetDefaultSort()
        {
            throw new NotSupportedException();
        }

    }
}
