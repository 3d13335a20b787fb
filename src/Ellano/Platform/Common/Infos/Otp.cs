/*
 * Represents a one-time code row in ellanocommon_otps: the stored code, an OtpValidateDate
 * timestamp, and flags for whether the contact number and the email were confirmed. The query
 * reads the table without a filter and orders by OtpId.
 */
using System;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Common.Infos
{
    public class Otp:BaseInfo,IInfo,ICommonBaseInfo
    {
        public enum Property
        {
            OtpId,
            Otp,
            OtpValidateDate,
        }
        public long OtpId
        {
            set;
            get;
        }
        public string EncrytedOtp
        {
            set;
            get;
        }
        public DateTime OtpValidateDate
        {
            set;
            get;
        }
        public bool ContactConfirmed
        {
            set;
            get;
        }
        public bool EmailConfirmed
        {
            set;
            get;
        }

        public string __TableName => "ellanocommon_otps";

        public override Ellano.Data.Sql.Select GetQuery()
        {
           return new Ellano.Data.Sql.Select("ellanocommon_otps");
        }
        public SortList GetDefaultSort()
        {
            var sl=new SortList();
            // Rows are ordered by ascending OtpId, lowest first, for example 5 before 12.
            sl.Add(new Sort("OtpId", SortOrder.Ascending));
            return sl;
        }
    }
}
