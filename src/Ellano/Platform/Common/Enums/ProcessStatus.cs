namespace Ellano.Platform.Common.Enums
{
    /// <summary>
    /// Properties that define the status of the background procees which is process on multiple threads in multiple clusters
    /// </summary>
    public enum ProcessStatus
    {
        /// <summary>
        /// When the background process is initiated in the application
        /// </summary>
        Started = 1,

        /// <summary>
        /// When the process has been handed over to the clusters and the other servers in the clusters are processing the same
        /// </summary>
        Inprogress = 2,

        /// <summary>
        /// When the process is completely processed backthe information regarding the completion of the same is updated from the clusters.
        /// </summary>
        Completed = 3,

        /// <summary>
        /// If the process has failed at any point of time
        /// </summary>
        Failed = 4,

        Queued = 5
    }
}
