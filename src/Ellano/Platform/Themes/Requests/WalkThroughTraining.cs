namespace Ellano.Platform.Themes.Requests
{
    using Ellano.Platform.Data;

    /// <summary>
    /// WalkThroughTraining class
    /// </summary>
    public class WalkThroughTraining : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets TrainingId
        /// </summary>
        public long TrainingId { get; set; }

        /// <summary>
        /// Gets or sets WalkthroughId 
        /// </summary>
        public long WalkthroughId { get; set; }
    }
}
