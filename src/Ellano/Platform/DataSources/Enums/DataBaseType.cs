namespace Ellano.Platform.DataSources.Enums
{
    /// <summary>
    /// Specifies the DataBaseType
    /// </summary>
    public enum DataBaseType
    {
      
        /// <summary>
        /// Represents the Common Database type
        /// </summary>
        Common = 1,

        /// <summary>
        /// Represents the Tenant Database type
        /// </summary>
        Tenant = 2
    }
}
