using System.Threading;

namespace Example
{
    /// <summary>
    /// Where the import's worker hands its events: they run at once, and Completed is set once
    /// the worker has ended, whether or not it raised OnImportFinished.
    /// </summary>
    public class ImportContext : SynchronizationContext
    {
        public readonly ManualResetEvent Completed = new ManualResetEvent(false);

        public override void Post(SendOrPostCallback d, object state)
        {
            d(state);
        }

        public override void OperationCompleted()
        {
            Completed.Set();
        }
    }
}
