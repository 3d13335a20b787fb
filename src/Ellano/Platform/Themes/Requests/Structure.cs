namespace Ellano.Platform.Themes.Requests
{
    using System;
    using Ellano.Platform.Data;

    /// <summary>
    /// Structure class
    /// </summary>
    [Serializable]
    public class Structure : BaseRequest, IRequest
    {
        /// <summary>
        /// Gets or sets StructureId
        /// </summary>
        public long StructureId { get; set; }
        
        /// <summary>
        /// Gets or sets StructureName
        /// </summary>
        public string StructureName { get; set; }

        /// <summary>
        /// Gets or sets StructureWidth
        /// </summary>
        public string StructureWidth { get; set; }
    }
}
