/*
 * Request model for one color entry: an id, a display name, a color code and a background value.
 * ColorCode and Background are plain strings, and nothing here checks their format.
 */
using System;
using Ellano.Platform.Data;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    public class Color : BaseRequest, IRequest
    {
        public long ColorId { get; set; }
        public string ColorName { get; set; }
        public string ColorCode { get; set; }
        public string Background { get; set; }
        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
