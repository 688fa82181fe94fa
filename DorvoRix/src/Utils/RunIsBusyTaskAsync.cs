/*
 * Runs an async delegate unless an earlier one is still running, tracked by a single static flag
 * that all callers share.
 */
using System;
using System.Threading.Tasks;

namespace DorvoRix.Utils
{
    public static class RunIsBusyTaskAsync
    {
        public static bool IsBusy { get; set; }

        public static async Task Execute(Func<Task> awaitableTask)
        {
            // A call made while busy returns at once, without running or queuing its delegate.
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
                await awaitableTask();
            }
            finally
            {
                // Clearing the flag in finally keeps later calls working even when the delegate
                // throws.
                IsBusy = false;
            }
        }
    }
}
