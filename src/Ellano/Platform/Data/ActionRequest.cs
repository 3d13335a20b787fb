/*
 * Builds ActionRequest objects, a Request with two flags that turn off event logging and follower
 * alerts. They are built either by copying context from an existing request, with or without its
 * transaction, or from an identity alone.
 */
using System;
using Ellano.Dependency;
using Ellano.Security.Principal;
using Ellano.Data;
using System.Linq.Expressions;
using Ellano.Data.Expressions;

namespace Ellano.Platform.Data
{
    public class ActionRequest : Request
    {
        public bool DisableEventLog { get; set; }
        public bool DisableFollowerAlerts { get; set; }

        public static ActionRequest FromRequest(Request request)
        {
            // Copies the identity, transaction, comment, common-request and automation settings,
            // but not the two flags, which stay false. The security-data flag is on when either
            // the identity or the source request enables it, so request.Identity must not be null.
            var actionRequest = new ActionRequest()
            {
                Identity = request.Identity,
                Transaction = request.Transaction,
                TransactionId = request.TransactionId,
                CommentId=request.CommentId,
                IsSecDataEnabled = request.Identity.SecDataEnabled || request.IsSecDataEnabled,
                IsCommonRequest=request.IsCommonRequest,
                AutomationSettings=request.AutomationSettings
            };
            return actionRequest;
        }


        public static ActionRequest FromRequest(Request request,bool excludeTransaction)
        {
            var actionRequest = FromRequest(request);            
            if(excludeTransaction)
            {
                // Clearing both the transaction object and its id means the new request carries
                // nothing of the caller's transaction.
                actionRequest.Transaction = null;
                actionRequest.TransactionId =Guid.Empty;
            }
            return actionRequest;
        }
        
        /// <summary>
        /// Only the identity is set; every other property keeps its default value.
        /// </summary>
        public static ActionRequest NewRequest(AppIdentity Identity)
        {
            var actionRequest = new ActionRequest()
            {
                Identity = Identity
            };
            return actionRequest;           
        }      
    }
}
