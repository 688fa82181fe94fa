// Stand-in for the Xamarin.Essentials package (WebAuthenticator): there is no browser here; the sign-in
// page's address is printed and the phone host answers with the address the provider redirected to.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            Properties = new Dictionary<string, string>(properties);
        }

        public Dictionary<string, string> Properties { get; }
    }

    public static class WebAuthenticator
    {
        private static readonly object gate = new object();
        private static TaskCompletionSource<WebAuthenticatorResult> waiting;
        private static string signInUrl;

        /// <summary>
        /// Host hook: the sign-in page shown now; null when none is.
        /// </summary>
        public static string SignInUrl
        {
            get
            {
                lock (gate)
                {
                    return signInUrl;
                }
            }
        }

        /// <summary>
        /// Shows the sign-in page and waits until the host gives the redirect (GiveCallback).
        /// </summary>
        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            lock (gate)
            {
                waiting?.TrySetCanceled();
                waiting = new TaskCompletionSource<WebAuthenticatorResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                signInUrl = url.ToString();
                Console.WriteLine($"[browser] sign in at {url} (returns to {callbackUrl})");
                return waiting.Task;
            }
        }

        /// <summary>
        /// Host hook: the browser was redirected to this address; its query and fragment
        /// parameters are the result. A null address is the user closing the browser.
        /// </summary>
        public static void GiveCallback(string redirectedTo)
        {
            TaskCompletionSource<WebAuthenticatorResult> sign;
            lock (gate)
            {
                sign = waiting;
                waiting = null;
                signInUrl = null;
            }

            if (sign == null)
            {
                return;
            }

            if (redirectedTo == null)
            {
                sign.TrySetCanceled();
                return;
            }

            var properties = new Dictionary<string, string>();
            int start = redirectedTo.IndexOfAny(new[] { '?', '#' });
            string parameters = start < 0 ? string.Empty : redirectedTo.Substring(start + 1).Replace('#', '&');
            foreach (string pair in parameters.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
                string value = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1));
                properties[key] = value;
            }

            sign.TrySetResult(new WebAuthenticatorResult(properties));
        }
    }
}
