/*
 * The export form of a property validation: it carries the type, regular expression and message
 * together with the doc property's unique id. DocTypeName, DocTypeUniqueId and DocTypeGroupName
 * always read null, and IsCustom always reads false.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Providers
{
    public class ValidationExport : BaseProvider
    {
        public string ValidationType { get; set; } 
        public string RegularExp { get; set; } 
        public string ErrorMessage { get; set; } 
        public string DocPropertyUniqueId { get; set; }
        /// <summary>
        /// These get-only properties have no setter, so a serializer can write them out but cannot
        /// fill them from input.
        /// </summary>
        public string DocTypeName
        {
            get
            {
                return null;
            }
        }
        public string DocTypeUniqueId
        {
            get
            {
                return null;
            }
        }
        public string DocTypeGroupName
        {
            get
            {
                return null;
            }
        }
        public bool IsCustom
        {
            get
            {
                return false;
            }
        }
    }
}
