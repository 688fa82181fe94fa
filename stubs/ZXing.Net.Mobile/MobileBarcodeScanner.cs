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

        public string BottomText { get; set; }

        public string TopText { get; set; }

        public bool UseCustomOverlay { get; set; }

        /// <summary>
        /// Host hook: the camera reads this code. It goes to the scan that is waiting, or to the
        /// next one. A null text is the user closing the scanner: the scan gives null.
        /// </summary>
        public static void GiveCode(string text, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            var result = text == null ? null : new Result(text, null, null, format);
            TaskCompletionSource<Result> scan;
            lock (gate)
            {
                scan = waiting;
                waiting = null;
                if (scan == null)
                {
                    given.Enqueue(result);
                    return;
                }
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
    }
}
