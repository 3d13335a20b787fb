/*
 * A plain data holder that GetThreads fills with thread-pool figures; CompletedThreads and
 * PendingThreads carry work-item counts and are long to match their sources.
 */
namespace Galmelio.Server.Web.Models
{
    public class ThreadCount
    {
        public int CurrentThreads { get; set; }
        public long CompletedThreads { get; set; }
        public long PendingThreads { get; set; }
        public int MinWorkerThreads { get; set; }
        public int MinCompletionPortThreads { get; set; }
        public int MaxWorkerThreads { get; set; }
        public int MaxCompletionPortThreads { get; set; }
        public int AvailableThreads { get; set; }
        public int AvailableCompletedThreads { get; set; }
    }
}
