/*
 * Serializable named filter that holds an expression string and an IsWhere flag; its Validate does
 * no checking and returns null.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class CustomFilter : BaseRequest
    {
        public string FilterName { get; set; }
        public string Expression { get; set; }
        public bool IsWhere { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }    
}
