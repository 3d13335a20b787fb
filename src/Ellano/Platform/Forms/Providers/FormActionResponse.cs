/*
 * Returns a primary key value together with a dynamic result object.
 */
using System.Dynamic;


namespace Ellano.Platform.Forms.Providers
{
    public class FormActionResponse
    {
        public long PkValue { get; set; }
        public ExpandoObject Obj { get; set; }

    }
}
