// BrironexControls: a BackgroundWorker whose running job can be stopped outright (AbortWorker).
using System;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace BrironexControls
{
    /// <summary>
    /// DoWork runs on a thread of its own, watched by the worker's pool thread. AbortWorker aborts that
    /// thread (a long server query cannot watch CancellationPending) and lets the worker finish at once:
    /// RunWorkerCompleted is raised on the caller's (UI) thread with Cancelled set.
    /// </summary>
    public class BrironexBackGroundWorker : BackgroundWorker
    {
        /// <summary>One run of DoWork: its thread, whether it was aborted, and the signal that it is over.</summary>
        private sealed class Job
        {
            public Thread Thread;
            public bool Aborted;
            public Exception Error;
            public readonly ManualResetEvent Over = new ManualResetEvent(false);
        }

        private readonly object sync = new object();
        private Job current;

        /// <summary>Stops the running DoWork, if any; RunWorkerCompleted follows with Cancelled = true.</summary>
        public void AbortWorker()
        {
            lock (sync)
            {
                if (current == null || current.Aborted)
                {
                    return;
                }
                current.Aborted = true;
                try
                {
                    current.Thread.Abort();
                }
                catch (ThreadStateException)
                {
                    // The job has just ended.
                }
                current.Over.Set();
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Job lvJob = new Job();
            lvJob.Thread = new Thread(delegate ()
            {
                try
                {
                    base.OnDoWork(e);
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    lvJob.Error = ex;
                }
                finally
                {
                    lvJob.Over.Set();
                }
            });
            lvJob.Thread.IsBackground = true;
            lvJob.Thread.Name = "BrironexBackGroundWorker";
            lock (sync)
            {
                current = lvJob;
            }
            lvJob.Thread.Start();
            lvJob.Over.WaitOne();
            lock (sync)
            {
                current = null;
            }
            if (lvJob.Aborted)
            {
                e.Cancel = true;
            }
            else if (lvJob.Error != null)
            {
                ExceptionDispatchInfo.Capture(lvJob.Error).Throw();
            }
        }
    }
}
