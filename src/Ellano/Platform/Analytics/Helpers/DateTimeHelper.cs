/*
 * Computes date ranges for report filters from a numeric range id matching GlobalDateRangeType.
 * GetFromDateToDateByDateRangeTypeId switches on the id to a private builder that reads the local
 * clock, then moves ToDate to 23:59:59.999 of its day so whole days compare inclusively.
 * GetFromDateAndTodateByIdentity takes the id from an AppIdentity and calls the method above. For
 * id 13 it replaces that result with the identity's own dates, widened to whole days. Nothing is
 * cached, so every call reads the clock again.
 */
using System;
using Ellano.Security.Principal;

namespace Ellano.Platform.Analytics.Helpers
{
    public class DateTimeHelper
    {
        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        private static DateTime Now => DateTime.Now;

        private static DateTime Today => DateTime.Today;

        /// <summary>
        /// First day of the current month at midnight. For example, any moment in 15 May 2024 gives
        /// 1 May 2024 00:00.
        /// </summary>
        private static DateTime CurrentMonth => new DateTime(Now.Year, Now.Month, 1);

        #region "Logic Helper Methods"

        /// <summary>
        /// Seven days including today: if today is 10 March, the range is 4 March to 10 March.
        /// </summary>
        private static DateTimeHelper GetLast7Days()
        {
            return new DateTimeHelper
            {
                FromDate = Today.AddDays(-6),
                ToDate = Today
            };
        }

        private static DateTimeHelper GetToday()
        {
            return new DateTimeHelper
            {
                FromDate = Today,
                ToDate = Today
            };
        }

        private static DateTimeHelper GetYesterday()
        {
            return new DateTimeHelper
            {
                FromDate = Today.AddDays(-1),
                ToDate = Today.AddDays(-1)
            };
        }

        /// <summary>
        /// Thirty days including today: if today is 30 April, the range is 1 April to 30 April.
        /// </summary>
        private static DateTimeHelper GetLast30Days()
        {
            return new DateTimeHelper
            {
                FromDate = Today.AddDays(-29),
                ToDate = Today
            };
        }

        /// <summary>
        /// Runs from the first of this month to the day before the first of next month. In February
        /// 2024 that is 1 Feb to 29 Feb, so leap years are handled by AddMonths and AddDays.
        /// </summary>
        private static DateTimeHelper GetThisMonth()
        {
            return new DateTimeHelper
            {
                FromDate = CurrentMonth,
                ToDate = CurrentMonth.AddMonths(1).AddDays(-1)
            };
        }

        /// <summary>
        /// Runs from the first of the previous month to the day before this month began. In
        /// January, AddMonths(-1) rolls back to December of the previous year.
        /// </summary>
        private static DateTimeHelper GetLastMonth()
        {
            return new DateTimeHelper
            {
                FromDate = CurrentMonth.AddMonths(-1),
                ToDate = CurrentMonth.AddDays(-1)
            };
        }

        private static DateTimeHelper GetThisQuarter()
        {
            return _GetQuarter(false);
        }

        private static DateTimeHelper GetLastQuarter()
        {
            return _GetQuarter(true);
        }

        /// <summary>
        /// Quarter is (month - 1) / 3 + 1, so May gives 4 / 3 + 1 = 2. For the previous quarter,
        /// quarter 1 wraps to 4. The year is decremented only in that wrap, because only then is
        /// quaterOne greater than quater. The start month is 3 * quaterOne - 2, and the end is
        /// three months later minus one day. Example: in January 2024 with isPrevious true, the
        /// range is 1 Oct 2023 to 31 Dec 2023.
        /// </summary>
        private static DateTimeHelper _GetQuarter(bool isPrevious)
        {
            DateTime now = DateTime.Today;

            int quater = (now.Month - 1) / 3 + 1;
            int quaterOne = quater;
            if (isPrevious)
                quaterOne = quater == 1 ? 4 : quater - 1;
            int year = now.Year;
            if (quater < quaterOne)
                year--;

            DateTime dt1 = new DateTime(year, 3 * quaterOne - 2, 1);
            DateTime mindt1 = dt1;

            DateTime dt2 = dt1.AddMonths(3).AddDays(-1);
            return new DateTimeHelper
            {
                FromDate = mindt1,ToDate = dt2
            };
        }

        /// <summary>
        /// Covers the whole calendar year, 1 January to 31 December, not 1 January up to today.
        /// </summary>
        private static DateTimeHelper GetYTD()
        {
            return new DateTimeHelper
            {
                FromDate = new DateTime(Now.Year, 1, 1),
                ToDate = new DateTime(Now.Year, 12, 31)
            };
        }

        /// <summary>
        /// Shifts both ends of GetYTD back one year, giving 1 January to 31 December of the
        /// previous year.
        /// </summary>
        private static DateTimeHelper GetLastYTD()
        {
            DateTimeHelper currentDates = GetYTD();

            return new DateTimeHelper
            {
                FromDate = currentDates.FromDate.AddYears(-1),
                ToDate = currentDates.ToDate.AddYears(-1)
            };
        }

        /// <summary>
        /// The fiscal year runs 1 April to 31 March, and a month after March means it started this
        /// calendar year. February 2024 gives 1 Apr 2023 to 31 Mar 2024; May 2024 gives 1 Apr 2024
        /// to 31 Mar 2025.
        /// </summary>
        private static DateTimeHelper GetFiscalYear()
        {
            bool isNewFinYear = (Now.Month > 3);
            return new DateTimeHelper()
            {
                FromDate = isNewFinYear ? new DateTime(Now.Year, 4, 1) : new DateTime(Now.Year - 1, 4, 1),
                ToDate = isNewFinYear ? new DateTime(Now.Year + 1, 3, 31) : new DateTime(Now.Year, 3, 31)
            };
        }

        /// <summary>
        /// Shifts both ends of the current fiscal year back one year.
        /// </summary>
        private static DateTimeHelper GetPreviousFiscalYear()
        {
            DateTimeHelper currentDates = GetFiscalYear();

            return new DateTimeHelper()
            {
                FromDate = currentDates.FromDate.AddYears(-1),
                ToDate = currentDates.ToDate.AddYears(-1)
            };
        }

        #endregion "Logic Helper Methods"

        /// <summary>
        /// Reads GlobalDateRangeTypeId from the identity and resolves it like any other id. For 13
        /// that default result is thrown away. FromDate is rebuilt from its date parts, dropping
        /// the time of day, and ToDate is set to 23:59:59.999 of its date.
        /// </summary>
        public static DateTimeHelper GetFromDateAndTodateByIdentity(AppIdentity userInfo)
        {
            int typeId = userInfo.GlobalDateRangeTypeId;

            DateTimeHelper dt = GetFromDateToDateByDateRangeTypeId(typeId);

            if (typeId == 13)
            {
                DateTime fromDate = new DateTime(userInfo.FromDate.Year, userInfo.FromDate.Month, userInfo.FromDate.Day);
                DateTime toDate = new DateTime(userInfo.ToDate.Year, userInfo.ToDate.Month, userInfo.ToDate.Day, 23, 59, 59, 999);
                dt = new DateTimeHelper() { FromDate = fromDate, ToDate = toDate };
            }

            return dt;
        }

        /// <summary>
        /// Ids 0 and 11 both give the fiscal year. An id with no case, such as 13, keeps a new
        /// DateTimeHelper whose dates are DateTime's default, 1 January 0001; its ToDate then
        /// becomes 0001-01-01 23:59:59.999.
        /// </summary>
        public static DateTimeHelper GetFromDateToDateByDateRangeTypeId(int typeId)
        {
            DateTimeHelper dt = new DateTimeHelper();

            switch (typeId)
            {
                case 0: //For Default Fiscal Year
                case 11:
                    dt = GetFiscalYear();
                    break;
                case 4:
                    dt = GetLast30Days();
                    break;
                case 3:
                    dt = GetLast7Days();
                    break;
                case 6:
                    dt = GetLastMonth();
                    break;
                case 8:
                    dt = GetLastQuarter();
                    break;
                case 10:
                    dt = GetLastYTD();
                    break;
                case 12:
                    dt = GetPreviousFiscalYear();
                    break;
                case 5:
                    dt = GetThisMonth();
                    break;
                case 7:
                    dt = GetThisQuarter();
                    break;
                case 1:
                    dt = GetToday();
                    break;
                case 2:
                    dt = GetYesterday();
                    break;
                case 9:
                    dt = GetYTD();
                    break;
            }
            // Only ToDate is widened. FromDate comes from Today or date-only constructors, so it
            // is already midnight, and the pair spans every moment of the first and last days.
            dt.ToDate = new DateTime(dt.ToDate.Year, dt.ToDate.Month, dt.ToDate.Day, 23, 59, 59, 999);
            return dt;
        }
    }
}
