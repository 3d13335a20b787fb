/*
 * Builds the read request that repository Get and GetList calls take. It carries filter, sort,
 * paging, count and unlimited flags alongside the inherited identity and transaction. Setters
 * return the request so calls chain, as in new SelectRequest().Filter(f).SetPaging(1, 20).
 * GetSettings returns a cached snapshot that Filter, SortBy and SetPaging reset. The FromRequest
 * factories copy identity, transaction and related context so a nested read joins the caller's
 * transaction.
 */
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Security.Principal;
using System;
using System.Linq;

namespace Ellano.Platform.Data
{
    /// <summary>
    /// Snapshot of a request's read options, produced by SelectRequest.GetSettings.
    /// </summary>
    public class SelectSettings
    {
        public Exp Filter { get; set; }
        public SortList SortBy { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public string RoleSetting { get; set; }

        public bool EnableCount { get; set; }
        public bool IsUnLimited { get; set; }
    }

    public class SelectRequest : Request
    {
        private Exp _filter;
        private SortList _sortBy;
        private int _pageIndex;
        private int _pageSize;
        private long _count;
        private bool _enablecount;
        private bool _isunlimited;
        /// <summary>
        /// Built lazily by _getSetting; null means the next GetSettings call rebuilds it.
        /// </summary>
        private SelectSettings setting = null;

        /// <summary>
        /// Creates a new SELECT Request
        /// </summary>
        public SelectRequest(IDbTransaction transaction = null)
        {
            this.Transaction = transaction;
            // Starts from an empty expression rather than null, so Filter() never returns null.
            this._filter = Exp.Empty;
        }

        /// <summary>
        /// Creates a new instance of SelectRequest from an existing request
        /// </summary>
        public static SelectRequest FromRequest(Request request)
        {
            // IsSecDataEnabled is true only when the source has an identity and either that
            // identity or the source request enables it. A source with a null Identity always
            // yields false. Members not listed here, such as RoleSetting and
            // DisablePermissionCheck, start at their defaults.
            SelectRequest _request = new SelectRequest(request.Transaction)
            {
                Identity = request.Identity , TransactionId=request.TransactionId , CommentId = request.CommentId ,
                SyncSettings = request.SyncSettings, IsSecDataEnabled = request.Identity!=null && (request.Identity.SecDataEnabled || request.IsSecDataEnabled),
                IsCommonRequest=request.IsCommonRequest, AutomationSettings=request.AutomationSettings
            };
            return _request;
        }
        
         /// <summary>
         /// Starts without a transaction, so a later BeginTransaction opens one for this identity's
         /// tenant.
         /// </summary>
         public static SelectRequest NewRequest(AppIdentity Identity)
        {
            SelectRequest _request = new SelectRequest(null)
            {
                Identity = Identity
            };
            return _request;
        }

        public static SelectRequest FromRequest(Request request, bool excludeTransaction)
        {
            SelectRequest _request = FromRequest(request);
            // Clears both the transaction and its id, so the copy runs outside the source's
            // transaction and a BeginTransaction on it opens a new one.
            if (excludeTransaction) { _request.Transaction = null; _request.TransactionId = Guid.Empty; }
            return _request;
        }

        /// <summary>
        /// Returns the same cached object until a setter resets it, so changes a caller makes to
        /// that object show in later calls.
        /// </summary>
        public SelectSettings GetSettings()
        {
            return _getSetting();
        }

        /// <summary>
        /// Sets the filter
        /// </summary>
        public SelectRequest Filter(Exp filter)
        {
            // Drops the cached settings so the next GetSettings picks up the new filter.
            setting = null;
            // null clears the filter back to Exp.Empty, the value a new request starts with.
            this._filter = filter ?? Exp.Empty;
            return this;
        }

        /// <summary>
        /// Gets the Filter
        /// </summary>
        public Exp Filter()
        {
            return this._filter;
        }

        /// <summary>
        /// Sets the sort list
        /// </summary>
        public SelectRequest SortBy(SortList sortBy)
        {
            setting = null;
            this._sortBy = sortBy;
            return this;
        }

        /// <summary>
        /// Sets the paging details
        /// </summary>
        public SelectRequest SetPaging(int pageIndex, int pageSize)
        {
            setting = null;
            this._pageIndex = pageIndex;
            this._pageSize = pageSize;
            return this;
        }

        public SelectRequest SetRoleSetting(string roleSetting)
        {
            this.RoleSetting = roleSetting;
            return this;
        }

        /// <summary>
        /// Stores a number for Count() to return; it does not touch paging or the cached settings.
        /// </summary>
        public SelectRequest SetCount(long count)
        {
            this._count = count;
            return this;
        }

        public long Count()
        {
            return this._count;
        }

        public SelectRequest EnableCount(bool enablecount)
        {
            this._enablecount = enablecount;
            return this;
        }

        public bool IsEnableCount()
        {
            return this._enablecount;
        }

        public SelectRequest UnLimited(bool limit)
        {
            this._isunlimited = limit;
            return this;
        }

        public bool IsUnLimited()
        {
            return this._isunlimited;
        }

        /// <summary>
        /// Builds on the first call after a reset and returns that same instance afterwards. For
        /// example, SetPaging(2, 50) followed by GetSettings gives PageIndex 2 and PageSize 50.
        /// </summary>
        private SelectSettings _getSetting()
        {
            if(setting == null)
            {
                setting = new SelectSettings()
                {
                    Filter=this._filter,
                    PageIndex=this._pageIndex,
                    PageSize=this._pageSize,
                    RoleSetting = this.RoleSetting,
                    SortBy=this._sortBy,                    
                };
            }
            return setting;
        }

    }
}
