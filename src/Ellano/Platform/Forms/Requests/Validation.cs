/*
 * Serializable request for one validation rule on a form property, with a type, a regular
 * expression and an error message.
 */
using System;
using Ellano.Core;
using Ellano.Data.Sql;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    [Serializable]
    public class Validation : BaseRequest
    {
        public long ValidationId { get; set; }

        public string ValidationType { get; set; }

        public string RegularExp { get; set; }

        public string ErrorMessage { get; set; }

        public long FormPropertyId { get; set; }

        /// <summary>
        /// These four read-only members are fixed. The three doc-type strings always return null,
        /// IsCustom always returns false, and none of them can be set.
        /// </summary>
        public string DocTypeName
        {
            get { return null; }
        }

        public string DocTypeUniqueId
        {
            get { return null; }
        }
        public string DocTypeGroupName
        {
            get { return null; }
        }
        public bool IsCustom
        {
            get { return false; }
        }
    }
}
