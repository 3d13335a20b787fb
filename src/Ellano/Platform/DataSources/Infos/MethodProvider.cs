/*
 * Maps a method provider: the method's name, parameter types, request type, system name, request
 * JSON and async flag. DataApi's query left-joins this table on methodproviderid to copy these
 * fields into each API row. GetQuery here reads the whole ellanodatasources_methodproviders table,
 * sorted by method name.
 */
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using System;
using Ellano.Platform.Data.Enums;
using Ellano.Data.Enums;

namespace Ellano.Platform.DataSources.Infos
{
    [Serializable]
    public class MethodProvider : BaseInfo, IInfo
    {
        public long MethodProviderId { get; set; }
        public string UniqueId { get; set; }
        public string MethodName { get; set; }
        public string ParamTypes { get; set; }
        /// <summary>
        /// The request type is held both as the RequestType enum and as the int RequestTypeId.
        /// These are separate properties, so setting one does not change the other.
        /// </summary>
        public Ellano.Platform.Data.Enums.RequestType RequestType { get; set; }
        public string SystemName { get; set; }
        public string RequestJson { get; set; }

        public int RequestTypeId { get; set; }
        public bool IsAsync { get; set; }
        public enum Property
        {
            MethodProviderId
            , MethodName
            , UniqueId
            , SystemName
            ,RequestTypeId
        }

        public string __TableName
        {
            get
            {
                return "ellanodatasources_methodproviders";
            }
        }
        public override Select GetQuery()
        {
            return new Select("ellanodatasources_methodproviders");
        }


        public SortList GetDefaultSort()
        {
            SortList sortList = new SortList();
            sortList.Add(new Sort("methodname", SortOrder.Ascending));
            return sortList;
        }
    }
}
