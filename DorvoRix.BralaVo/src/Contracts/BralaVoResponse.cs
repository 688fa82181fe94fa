/*
 * Carries a call outcome as a success flag plus optional HTTP status, reason phrase and body text,
 * built either from explicit values or from a Refit ApiException.
 */
using System.Net;
using Refit;

namespace DorvoRix.BralaVo.Contracts
{
    public class BralaVoResponse
    {
        public bool Success { get; set; }
        public HttpStatusCode? StatusCode { get; set; }
        public string ReasonPhrase { get; set; }
        public string Content { get; set; }


        /// <summary>
        /// Chains to the full constructor with a null status and an empty reason phrase; Content
        /// stays null.
        /// </summary>
        public BralaVoResponse(bool success) : this(success, null, "")
        {
        }

        public BralaVoResponse(bool success, HttpStatusCode? statusCode, string reasonPhrase)
        {
            Success = success;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
        }

        /// <summary>
        /// Always marks failure and copies status, reason phrase and raw body from the Refit
        /// exception, so callers can read the server's error content.
        /// </summary>
        public BralaVoResponse(ApiException apiEx)
        {
            Success = false;
            StatusCode = apiEx.StatusCode;
            ReasonPhrase = apiEx.ReasonPhrase;
            Content = apiEx.Content;
        }
    }
}
