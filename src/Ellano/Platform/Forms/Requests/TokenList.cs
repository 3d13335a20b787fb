/*
 * Serializable request with sixteen independent string slots, Token0 through Token15, and no
 * members of its own besides them. Nothing here ties the slots together or checks them.
 */
using Ellano.Core;
using Ellano.Platform.Data;

namespace Ellano.Platform.Forms.Requests
{
    [Serializable]
    public class TokenList : BaseRequest
    {
        /// <summary>
        /// Slots are numbered from zero, so Token15 is the sixteenth.
        /// </summary>
        public string Token0 { get; set; }

        public string Token1 { get; set; }

        public string Token2 { get; set; }

        public string Token3 { get; set; }

        public string Token4 { get; set; }

        public string Token5 { get; set; }

        public string Token6 { get; set; }

        public string Token7 { get; set; }

        public string Token8 { get; set; }

        public string Token9 { get; set; }

        public string Token10 { get; set; }

        public string Token11 { get; set; }

        public string Token12 { get; set; }

        public string Token13 { get; set; }

        public string Token14 { get; set; }

        public string Token15 { get; set; }
    }
}
