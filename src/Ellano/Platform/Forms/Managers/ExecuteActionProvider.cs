/*
 * Carries an ExpandoObject and a 64-bit integer, both settable, with no behavior.
 */
using System;
using System.Dynamic;

namespace Ellano.Platform.Forms.Managers
{
    class ExecuteActionProvider
    {
        public ExpandoObject ExpandoObject { get; set; }
        public Int64 defaultPKValue { get; set; }


    }
}
