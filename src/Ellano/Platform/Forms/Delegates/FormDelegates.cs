/*
 * Publishes static hook points for doc types, doc properties, form properties, sections and form
 * roles, each in -ing and -ed pairs for creating and deleting. Code elsewhere subscribes handlers
 * to the events, and the matching underscore-prefixed method raises one and hands back an
 * ActionResponse. Most raisers run every handler and discard what the handlers return. Only the
 * Deleting raisers for form properties, sections and form roles pass a handler's response back.
 * FormProperty and Section here are the Forms.Requests types, chosen by alias over the cached
 * types of the same name.
 */
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Data;
using FormProperty = Ellano.Platform.Forms.Requests.FormProperty;
using Section = Ellano.Platform.Forms.Requests.Section;

namespace Ellano.Platform.Forms.Delegates
{
    /// <summary>
    /// All members are static, so subscriptions are shared by every caller in the process. Each
    /// subscription keeps its handler's target object alive until it is removed with -=.
    /// </summary>
    public class FormDelegates
    {
        /// <summary>
        /// Handlers declare an ActionResponse return; whether the caller sees it depends on the
        /// raiser.
        /// </summary>
        public delegate ActionResponse OnDoctypeCreatingHandler(ActionRequest request, DocType reqObj);
        /// <summary>
        /// Field-like event: code outside this class can only add or remove handlers, while the
        /// raiser reads the backing delegate.
        /// </summary>
        public static event OnDoctypeCreatingHandler OnDoctypeCreatingAction;
        /// <summary>
        /// Runs every subscribed handler in subscription order and drops their responses, so unless
        /// a handler throws, the caller gets a fresh ActionResponse. Example: with handlers A and B
        /// subscribed, both run and a new ActionResponse comes back; with none subscribed, the ?.
        /// skips the call. A handler that throws stops the remaining handlers, and the exception
        /// reaches the caller.
        /// </summary>
        public static ActionResponse _OnDoctypeCreating(ActionRequest request, DocType reqObj)
        {
            OnDoctypeCreatingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDoctypeCreatedHandler(ActionRequest request, DocType reqObj);
        public static event OnDoctypeCreatedHandler OnDoctypeCreatedAction;
        /// <summary>
        /// Same raise-and-discard pattern as _OnDoctypeCreating; the raiser passes the doc type
        /// object to handlers as given.
        /// </summary>
        public static ActionResponse _OnDoctypeCreated(ActionRequest request, DocType reqObj)
        {
            OnDoctypeCreatedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDoctypeDeletingHandler(ActionRequest request, DocType reqObj);
        public static event OnDoctypeDeletingHandler OnDoctypeDeletingAction;
        /// <summary>
        /// Unlike the form property, section and form role Deleting raisers, this one ignores
        /// handler responses, so a handler's returned ActionResponse never reaches the caller.
        /// </summary>
        public static ActionResponse _OnDoctypedeleting(ActionRequest request, DocType reqObj)
        {
            OnDoctypeDeletingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDoctypeDeletedHandler(ActionRequest request, DocType reqObj);
        public static event OnDoctypeDeletedHandler OnDoctypeDeletedAction;
        public static ActionResponse _OnDoctypeDeleted(ActionRequest request, DocType reqObj)
        {
            OnDoctypeDeletedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDocPropertyCreatedHandler(ActionRequest request, DocProperty reqObj);
        public static event OnDocPropertyCreatedHandler OnDocPropertyCreatedAction;
        /// <summary>
        /// This and the other doc property raisers follow the discard pattern, so their callers
        /// never see a handler's response.
        /// </summary>
        public static ActionResponse _OnDocPropertyCreated(ActionRequest request, DocProperty reqObj)
        {
            OnDocPropertyCreatedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDocPropertyCreatingHandler(ActionRequest request, DocProperty reqObj);
        public static event OnDocPropertyCreatingHandler OnDocPropertyCreatingAction;
        public static ActionResponse _OnDocPropertyCreating(ActionRequest request, DocProperty reqObj)
        {
            OnDocPropertyCreatingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDocPropertyDeletedHandler(ActionRequest request, DocProperty reqObj);
        public static event OnDocPropertyDeletedHandler OnDocPropertyDeletedAction;
        public static ActionResponse _OnDocPropertyDeleted(ActionRequest request, DocProperty reqObj)
        {
            OnDocPropertyDeletedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnDocPropertyDeletingHandler(ActionRequest request, DocProperty reqObj);
        public static event OnDocPropertyCreatingHandler OnDocPropertyDeletingAction;
        public static ActionResponse _OnDocPropertyDeleting(ActionRequest request, DocProperty reqObj)
        {
            OnDocPropertyDeletingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        /// <summary>
        /// Form property events carry the Forms.Requests FormProperty selected by the file's alias,
        /// not the cached FormProperty.
        /// </summary>
        public delegate ActionResponse OnFormPropertyCreatedHandler(ActionRequest request, FormProperty reqObj);
        public static event OnFormPropertyCreatedHandler OnFormPropertyCreatedAction;
        public static ActionResponse _OnFormPropertyCreated(ActionRequest request, FormProperty reqObj)
        {
            OnFormPropertyCreatedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnFormPropertyCreatingHandler(ActionRequest request, FormProperty reqObj);
        public static event OnFormPropertyCreatingHandler OnFormPropertyCreatingAction;
        public static ActionResponse _OnFormPropertyCreating(ActionRequest request, FormProperty reqObj)
        {
            OnFormPropertyCreatingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnFormPropertyDeletedHandler(ActionRequest request, FormProperty reqObj);
        public static event OnFormPropertyDeletedHandler OnFormPropertyDeletedAction;
        public static ActionResponse _OnFormPropertyDeleted(ActionRequest request, FormProperty reqObj)
        {
            OnFormPropertyDeletedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnFormPropertyDeletingHandler(ActionRequest request, FormProperty reqObj);
        public static event OnFormPropertyDeletingHandler OnFormPropertyDeletingAction;
        /// <summary>
        /// Passes a handler's response back. A multicast delegate's Invoke returns only the last
        /// handler's value. With A returning a and B returning b, both handlers run, b is returned
        /// and a is lost. With no subscribers, a fresh ActionResponse is returned.
        /// </summary>
        public static ActionResponse _OnFormPropertyDeleting(ActionRequest request, FormProperty reqObj)
        {
            // The null check separates the subscribed case, whose result is returned as the
            // handler gave it, from the fallback response.
            if (OnFormPropertyDeletingAction != null)
                return OnFormPropertyDeletingAction?.Invoke(request, reqObj);

            return new ActionResponse();
        }

        public delegate ActionResponse OnSectionCreatedHandler(ActionRequest request, Section reqObj);
        public static event OnSectionCreatedHandler OnSectionCreatedAction;
        /// <summary>
        /// Section events carry the Forms.Requests Section chosen by the file's alias.
        /// </summary>
        public static ActionResponse _OnSectionCreated(ActionRequest request, Section reqObj)
        {
            OnSectionCreatedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnSectionCreatingHandler(ActionRequest request, Section reqObj);
        public static event OnSectionCreatingHandler OnSectionCreatingAction;
        public static ActionResponse _OnSectionCreating(ActionRequest request, Section reqObj)
        {
            OnSectionCreatingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnSectionDeletedHandler(ActionRequest request, Section reqObj);
        public static event OnSectionDeletedHandler OnSectionDeletedAction;
        public static ActionResponse _OnSectionDeleted(ActionRequest request, Section reqObj)
        {
            OnSectionDeletedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnSectionDeletingHandler(ActionRequest request, Section reqObj);
        public static event OnSectionDeletingHandler OnSectionDeletingAction;
        /// <summary>
        /// Works like _OnFormPropertyDeleting: it returns the last subscribed handler's response,
        /// or a fresh ActionResponse when nobody is subscribed.
        /// </summary>
        public static ActionResponse _OnSectionDeleting(ActionRequest request, Section reqObj)
        {
            if (OnSectionDeletingAction != null)
                return OnSectionDeletingAction?.Invoke(request, reqObj);

            return new ActionResponse();
        }

        public delegate ActionResponse OnFormRoleCreatedHandler(ActionRequest request, FormRole reqObj);
        public static event OnFormRoleCreatedHandler OnFormRoleCreatedAction;
        /// <summary>
        /// The form role Created, Creating and Deleted raisers discard handler responses, like the
        /// doc type raisers.
        /// </summary>
        public static ActionResponse _OnFormRoleCreated(ActionRequest request, FormRole reqObj)
        {
            OnFormRoleCreatedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnFormRoleCreatingHandler(ActionRequest request, FormRole reqObj);
        public static event OnFormRoleCreatingHandler OnFormRoleCreatingAction;
        public static ActionResponse _OnFormRoleCreating(ActionRequest request, FormRole reqObj)
        {
            OnFormRoleCreatingAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnFormRoleDeletedHandler(ActionRequest request, FormRole reqObj);
        public static event OnFormRoleDeletedHandler OnFormRoleDeletedAction;
        public static ActionResponse _OnFormRoleDeleted(ActionRequest request, FormRole reqObj)
        {
            OnFormRoleDeletedAction?.Invoke(request, reqObj);
            return new ActionResponse();
        }

        public delegate ActionResponse OnFormRoleDeletingHandler(ActionRequest request, FormRole reqObj);
        public static event OnFormRoleDeletingHandler OnFormRoleDeletingAction;
        /// <summary>
        /// Third response-returning raiser. A handler that throws here propagates to the caller,
        /// and the fallback ActionResponse is never built.
        /// </summary>
        public static ActionResponse _OnFormRoleDeleting(ActionRequest request, FormRole reqObj)
        {
            if (OnFormRoleDeletingAction != null)
                return OnFormRoleDeletingAction?.Invoke(request, reqObj);

            return new ActionResponse();
        }
    }
}
