// Stand-in for the Xamarin.Essentials package (MainThread): work goes to the UI thread through
// Xamarin.Forms' Device, whose platform services the phone host provides.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>
        /// "Main thread" here is whatever the host's Device services report through
        /// IsInvokeRequired, whereas Xamarin.Essentials checks the platform's own UI thread.
        /// </summary>
        public static bool IsMainThread => !Device.IsInvokeRequired;

        /// <summary>
        /// Runs at once when already on the main thread, else queues it there.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Device.BeginInvokeOnMainThread(action);
            }
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            return InvokeOnMainThreadAsync<object>(() =>
            {
                action();
                return (object)null;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            return InvokeOnMainThreadAsync(() => Task.FromResult(func()));
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return InvokeOnMainThreadAsync<object>(async () =>
            {
                await funcTask().ConfigureAwait(false);
                return null;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            if (IsMainThread)
            {
                return funcTask();
            }

            var completion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    completion.TrySetResult(await funcTask().ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    completion.TrySetException(e);
                }
            });
            return completion.Task;
        }
    }
}
