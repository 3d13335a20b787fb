namespace Ellano.Configurations
{
    /// <summary>
    /// Settings are encryption types.
    /// </summary>
    public enum SettingsEncryptionType
    {
        /// <summary>
        /// Starts at 1, so the following members are 2, 3 and 4, and 0 is not a named member.
        /// </summary>
        None = 1,
        ConnectionStringOnly,
        AppSettingsOnly,
        All
    }

}
