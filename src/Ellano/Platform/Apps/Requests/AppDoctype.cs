using System;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    /// <summary>
    /// Serializable lets this type pass through serializers that require the attribute. Such
    /// serializers also need every type held in its members, including AppDocTypeRelation, to be
    /// serializable. The AppDocTypeRelation list is null until assigned.
    /// </summary>
    [Serializable]
    public class AppDoctype: BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets the Appdoctypeid of the AppDoctype
        /// </summary>
        public long Appdoctypeid { get; set; }
        /// <summary>
        /// Gets or sets the InstalledAppId of the AppDoctype
        /// </summary>
        public long InstalledAppId { get; set; }
        /// <summary>
        /// Gets or sets the Doctypeid of the AppDoctype
        /// </summary>
        public long Doctypeid { get; set; }
        /// <summary>
        /// Gets or sets the Index of the AppDoctype
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Gets or sets the IsDefault of the AppDoctype
        /// </summary>
        public bool IsDefault { get; set; }
        /// <summary>
        /// Gets or sets the ParentDocTypeId of the AppDoctype
        /// </summary>
        public long ParentDocTypeId { get; set; }
        /// <summary>
        /// Gets or sets the ViewName of the AppDoctype
        /// </summary>
        public string ViewName { get; set; }
        /// <summary>
        /// Gets or sets the RefColumn of the AppDoctype
        /// </summary>
        public string RefColumn { get; set; }
        /// <summary>
        /// Gets or sets the AppDocTypeRelation of the AppDoctype
        /// </summary>
        public List<AppDocTypeRelation> AppDocTypeRelation { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
