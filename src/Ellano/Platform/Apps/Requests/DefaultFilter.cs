/*
 * Partial request that stores a contact's default filter for an installed app, with nine optional
 * free-form string slots. The four ids carry [Required], but as non-nullable longs they always
 * hold a value, so a 0 passes that attribute.
 */
using System.ComponentModel.DataAnnotations;
using Ellano.Platform.Data;

namespace Ellano.Platform.Apps.Requests
{
    public partial class DefaultFilter : BaseRequest, IRequest
    {
        [Required]
        public long DefaultFilterId { get; set; }
        [Required]
        public long InstalledAppId { get; set; }
        [Required]
        public long ContactId { get; set; }
        [Required]
        public long FilterId { get; set; }
        public string Opt1 { get; set; }
        public string Opt2 { get; set; }
        public string Opt3 { get; set; }
        public string Opt4 { get; set; }
        public string Opt5 { get; set; }
        public string Opt6 { get; set; }
        public string Opt7 { get; set; }
        public string Opt8 { get; set; }
        public string Opt9 { get; set; }
    }
}
