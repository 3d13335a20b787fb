/*
 * Wraps a string-to-string dictionary of scan parameters; the dictionary stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Providers
{
    public class ScanActionObject
    {
        public Dictionary<string, string> ParameterList { get; set; }
    }

}
