// Stand-in for the ZXing.Net.Mobile package (ZXing.Mobile.MobileBarcodeScanner): there is no
// camera here; a scan returns the next code the phone host gives.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        private static readonly object gate = new object();
        private static readonly Queue<Result> given = new Queue<Result>();
        private static TaskCompletionSource<Result> waiting;
        private static Action<Result> continuous;

        public string BottomText { get; set; }

        public string TopText { get; set; }

        public bool UseCustomOverlay { get; set; }

        /// <summary>
        /// Host hook: the camera reads this code. It goes to a continuous scan, else to the scan
        /// that is waiting, or to the next one. A null text is the user closing the scanner: the
        /// scan gives null (a continuous scan ends).
        /// </summary>
        public static void GiveCode(string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            var result = text == null ? null : new Result(text, null, null, format);
            TaskCompletionSource<Result> scan;
            Action<Result> handler;
            lock (gate)
            {
                handler = continuous;
                scan = handler == null ? waiting : null;
                if (handler == null)
                {
                    waiting = null;
                    if (scan == null)
                    {
                        given.Enqueue(result);
                        return;
                    }
                }
                else if (result == null)
                {
                    continuous = null;
                }
            }
            if (handler != null)
            {
                if (result != null)
                {
                    handler(result);
                }
                return;
            }
            scan.TrySetResult(result);
        }

        /// <summary>
        /// Opens the "camera" (prints its hint) and waits for the host's code.
        /// </summary>
        public Task<Result> Scan()
        {
            lock (gate)
            {
                if (given.Count > 0)
                {
                    return Task.FromResult(given.Dequeue());
                }
                waiting?.TrySetResult(null);
                waiting = new TaskCompletionSource<Result>(TaskCreationOptions.RunContinuationsAsynchronously);
                Console.WriteLine($"[camera] scanning: {BottomText}");
                return waiting.Task;
            }
        }

        /// <summary>
        /// Opens the "camera" until Cancel; each code the host gives goes to the handler.
        /// </summary>
        public void ScanContinuously(Action<Result> scanHandler)
        {
            lock (gate)
            {
                continuous = scanHandler;
                Console.WriteLine($"[camera] scanning continuously: {BottomText}");
            }
        }

        /// <summary>
        /// Closes the "camera": a waiting scan gives null and continuous scanning stops.
        /// </summary>
        public void Cancel()
        {
            TaskCompletionSource<Result> scan;
            lock (gate)
            {
                continuous = null;
                scan = waiting;
                waiting = null;
            }
            scan?.TrySetResult(null);
        }
    }
}
