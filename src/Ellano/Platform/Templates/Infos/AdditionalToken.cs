/*
 * Models a token linked to a template by TemplateId; the nested Property enum lists its three
 * property names.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Templates.Infos
{
    public class AdditionalToken : BaseInfo
    {
        public enum Property
        {
            AdditionalTokenId,

            Token,

            TemplateId
        }

        public long AdditionalTokenId { get; set; }

        public string Token { get; set; }

        public long TemplateId { get; set; }
    }
}
