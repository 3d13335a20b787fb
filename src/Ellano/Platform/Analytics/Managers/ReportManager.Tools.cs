/*
 * Pairs an SQL string with a list of Ellano.Data parameters; both properties stay null until
 * assigned.
 */
using Ellano.Data;
using Ellano.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Managers
{
    class ReplacedParameters
    {
        public string Sql { get; set; }
        public List<Ellano.Data.Parameter> OptionsParams { get; set; }
    }
}
