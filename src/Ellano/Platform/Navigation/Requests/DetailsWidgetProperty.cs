using System;
using Ellano.Platform.Data;
using Ellano.Platform.Navigation.Enums;
using static Ellano.Core.A;

namespace Ellano.Platform.Navigation.Requests
{
    /// <summary>
    /// Request for one label and value row of a details widget.
    /// </summary>
    public class DetailsWidgetProperty : BaseRequest, IRequest
    {
        /// <summary>
        ///     This property is used to populate the Id property of the Comunication DetailsWidgetPropertyEntity
        /// </summary>
        public long DetailsWidgetPropertyId { get; set; }

        /// <summary>
        ///     This property is used to identity the DetailsWidgetEntity object
        /// </summary>
        public long DetailWidgetId { get; set; }

        /// <summary>
        ///     This property is used to get the property Label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        ///     This property is used to get the Value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        ///     This property is used to get the HyperLInk.
        ///     This will be enabled when the design is set to Link
        /// </summary>
        public string HyperLink { get; set; }

        /// <summary>
        ///     This property is used to get the Property Indext.
        /// </summary>
        public long PropertyIndex { get; set; }

        /// <summary>
        ///     This property is used to get the converter type.
        /// </summary>
        public ConverterType ConverterType { get; set; }

        /// <summary>
        ///     This property is used to get the converter value.
        /// </summary>
        public string ConverterValue { get; set; }

        public ActionResponse Validate(ActionRequest request)
        {
            throw new NotImplementedException();
        }
    }
}
