/*
 * Tests the BralaVo login and service clients as AddBralaVo registers them. Every HttpClient the
 * factory builds sends to RecordingHandler, while the login's token requests reach TokenEndpoint
 * over loopback. Each test sets the two Reply functions, resolves the services and checks what was
 * sent: the token form and Basic header, and the bearer and language headers. It also checks how
 * 401, 500 and unreachable-server replies become an unsuccessful response with a null result.
 * xUnit builds a new instance for each test, so each test has its own recorders and listener.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Extensions;
using Xunit;

namespace DorvoRix.Tests.BralaVo
{
    /// <summary>
    /// The BralaVo client as the apps register it (AddBralaVo), with the Refit calls answered by the
    /// test's own handler and the token endpoint by a small loopback listener (AuthenticationService
    /// keeps its own HttpClient).
    /// </summary>
    public class BralaVoClientTests : IDisposable
    {
        /// <summary>
        /// This is started in the field initializer so that its BaseUrl, with the port the system
        /// picked, exists before the constructor passes it to AddBralaVo.
        /// </summary>
        private readonly TokenEndpoint _tokenEndpoint = new TokenEndpoint();
        private readonly RecordingHandler _handler = new RecordingHandler();
        private readonly ServiceProvider _provider;

        public BralaVoClientTests()
        {
            var services = new ServiceCollection();
            services.AddBralaVo(options =>
            {
                // The Refit calls get this base address too, but the primary handler set below
                // answers them without opening a socket, so only the token client reaches the
                // listener.
                options.BaseUrl = _tokenEndpoint.BaseUrl;
                options.ClientId = "client";
                options.ClientSecret = "secret";
            }, false);
            // AddBralaVo keeps its HttpClient builder to itself, so the handler goes in through the factory's options.
            services.ConfigureAll<HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.PrimaryHandler = _handler));
            _provider = services.BuildServiceProvider();
        }

        public void Dispose()
        {
            _provider.Dispose();
            _tokenEndpoint.Dispose();
        }

        [Fact]
        public async Task CallsAfterLoginSendBearerAndLanguageButNotStatusAndResetPassword()
        {
            // Set inside the async test, so the culture flows to the calls and not back out of the test.
            CultureInfo.CurrentCulture = new CultureInfo("nl-BE");
            // The form is ignored: every oauth/token request gets this token, and user_id 7 is
            // what the UserId check expects.
            _tokenEndpoint.Reply = form => (HttpStatusCode.OK, "{\"access_token\":\"AT1\",\"refresh_token\":\"RT1\",\"user_id\":7}");
            // Any path other than the two named ones, such as /reset-password/time/..., falls to
            // the last arm.
            _handler.Reply = request => request.RequestUri.AbsolutePath switch
            {
                "/app/time/config" => Json("{\"has_checkin\":true,\"allow_create_person\":true}"),
                "/status" => Json("{\"sessions\":3}"),
                _ => Json("{\"uri\":\"http://reset/\"}")
            };
            var login = _provider.GetRequiredService<IBralaVoLogin>();
            var service = _provider.GetRequiredService<IBralaVoService>();

            // Login returns its bool synchronously, so the token form is already recorded when the
            // next lines check it, and Single requires that exactly one was sent.
            Assert.True(login.Login("anna", "pw"));
            Assert.Equal(7, login.UserId);
            // The password goes out as the uppercase hex MD5 of its ASCII bytes, 32 characters for
            // the 16-byte hash.
            Assert.Equal("grant_type=login&username=anna&password=" + Md5("pw"), _tokenEndpoint.Forms.Single());
            Assert.Equal("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("client:secret")), _tokenEndpoint.Authorizations.Single());

            var (configResponse, config) = await service.GetTimeConfig();
            var (statusResponse, status) = await service.GetStatus();
            var (resetResponse, resetUrl) = await service.GetResetPasswordUrl("time");

            Assert.True(configResponse.Success && statusResponse.Success && resetResponse.Success);
            // The config JSON has no easy_id, so EasyId must come back false.
            Assert.True(config.HasCheckin && config.AllowCreatePerson && !config.EasyId);
            Assert.Equal(3, status.Sessions);
            Assert.Equal(new Uri("http://reset/"), resetUrl);
            var sent = _handler.Sent;
            Assert.Equal(3, sent.Count);
            // Only the call made with the login's bearer carries the language header, and its
            // value "nl" is the two-letter language of the nl-BE culture set above.
            Assert.Equal(("/app/time/config", "Bearer AT1", "nl"), (sent[0].Path, sent[0].Authorization, sent[0].Language));
            // GetStatus and GetResetPasswordUrl go out with neither header, even though a token is
            // held.
            Assert.Equal(("/status", null, null), (sent[1].Path, sent[1].Authorization, sent[1].Language));
            // StartsWith is used because the path goes on after "time/" with a part this test does
            // not fix.
            Assert.StartsWith("/reset-password/time/", sent[2].Path);
            Assert.Equal((null, null), (sent[2].Authorization, sent[2].Language));
        }

        [Fact]
        public async Task UnauthorizedRefreshesTheTokenOnceAndRepeatsTheCall()
        {
            _tokenEndpoint.Reply = form => (HttpStatusCode.OK, "{\"access_token\":\"AT2\",\"refresh_token\":\"RT2\"}");
            // Only a call carrying AT2 succeeds, so the first call with AT1 gets a 401 and starts
            // the refresh.
            _handler.Reply = request => request.Headers.Authorization.Parameter == "AT2"
                                            ? Json("{\"easy_id\":true}")
                                            : new HttpResponseMessage(HttpStatusCode.Unauthorized);
            var login = _provider.GetRequiredService<IBralaVoLogin>();
            var service = _provider.GetRequiredService<IBralaVoService>();
            // CurrentToken holds the token reply's JSON text, and the refresh form below shows
            // that RT1 is taken from it.
            login.CurrentToken = "{\"access_token\":\"AT1\",\"refresh_token\":\"RT1\"}";

            var (response, config) = await service.GetTimeConfig();

            Assert.True(response.Success);
            Assert.True(config.EasyId);
            // There are exactly two calls: the refused one with AT1 and a single repeat with AT2.
            Assert.Equal(new[] { "Bearer AT1", "Bearer AT2" }, _handler.Sent.Select(s => s.Authorization));
            Assert.Equal("grant_type=refresh_token&refresh_token=RT1", _tokenEndpoint.Forms.Single());
            // The refresh reply replaces the stored token JSON.
            Assert.Contains("\"AT2\"", login.CurrentToken);
        }

        [Fact]
        public async Task UnauthorizedAfterRefreshClearsTheTokenAndFails()
        {
            _tokenEndpoint.Reply = form => (HttpStatusCode.OK, "{\"access_token\":\"AT2\",\"refresh_token\":\"RT2\"}");
            _handler.Reply = request => new HttpResponseMessage(HttpStatusCode.Unauthorized);
            var login = _provider.GetRequiredService<IBralaVoLogin>();
            var service = _provider.GetRequiredService<IBralaVoService>();
            login.CurrentToken = "{\"access_token\":\"AT1\",\"refresh_token\":\"RT1\"}";

            var (response, config) = await service.GetTimeConfig();

            Assert.False(response.Success);
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Null(config);
            // After two sends and one refresh form the client gives up and does not refresh a
            // second time.
            Assert.Equal(2, _handler.Sent.Count);
            Assert.Single(_tokenEndpoint.Forms);
            Assert.Null(login.CurrentToken);
        }

        [Fact]
        public async Task ServerErrorGivesAnUnsuccessfulResponseAndNoResult()
        {
            _handler.Reply = request => new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent("boom") };
            var service = _provider.GetRequiredService<IBralaVoService>();

            var (response, config) = await service.GetTimeConfig();

            Assert.False(response.Success);
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Equal("boom", response.Content);
            Assert.Null(config);
            // A 500 starts no refresh; in these tests only a 401 does.
            Assert.Empty(_tokenEndpoint.Forms);
        }

        [Fact]
        public async Task UnreachableServerGivesAnUnsuccessfulResponseAndNoResult()
        {
            // The throw takes the place of a network failure, and RecordingHandler has already
            // recorded the request when it happens.
            _handler.Reply = request => throw new HttpRequestException("no route to host");
            var service = _provider.GetRequiredService<IBralaVoService>();

            var (response, config) = await service.GetTimeConfig();

            Assert.False(response.Success);
            // With no reply there is no status code, and the exception's message becomes the
            // ReasonPhrase.
            Assert.Null(response.StatusCode);
            Assert.Equal("no route to host", response.ReasonPhrase);
            Assert.Null(config);
        }

        private static HttpResponseMessage Json(string body)
        {
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
        }

        private static string Md5(string text)
        {
            using var md5 = System.Security.Cryptography.MD5.Create();
            // X2 gives two uppercase hex digits per byte, the form the login sends.
            return string.Concat(md5.ComputeHash(Encoding.ASCII.GetBytes(text)).Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Stands where the network would be for the Refit client: answers each request and keeps the
        /// path and headers it was sent with.
        /// </summary>
        private class RecordingHandler : HttpMessageHandler
        {
            /// <summary>
            /// Each test sets this before its first call, because SendAsync invokes it for every
            /// request.
            /// </summary>
            public Func<HttpRequestMessage, HttpResponseMessage> Reply { get; set; }
            /// <summary>
            /// Authorization holds the whole header text, such as "Bearer AT1", or null when
            /// absent, and Language holds the single language value or null.
            /// </summary>
            public List<(string Path, string Authorization, string Language)> Sent { get; } = new List<(string, string, string)>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // The lock keeps concurrent requests from corrupting the list.
                lock (Sent)
                {
                    Sent.Add((request.RequestUri.AbsolutePath,
                              request.Headers.Authorization?.ToString(),
                              request.Headers.TryGetValues("language", out var language) ? language.Single() : null));
                }
                // Reply runs after the request is recorded, so a request whose Reply throws still
                // appears in Sent.
                var response = Reply(request);
                response.RequestMessage = request;
                return Task.FromResult(response);
            }
        }

        /// <summary>
        /// The oauth/token endpoint on a loopback port the system gives: records each form body and
        /// Authorization header and answers with Reply.
        /// </summary>
        private class TokenEndpoint : IDisposable
        {
            private readonly WebApplication _app = WebApplication.Create();

            public string BaseUrl { get; }
            /// <summary>
            /// Until a test sets Reply, every token request gets 400 with an empty body.
            /// </summary>
            public Func<string, (HttpStatusCode, string)> Reply { get; set; } = form => (HttpStatusCode.BadRequest, "");
            /// <summary>
            /// Forms and Authorizations grow together, one entry for each request on any path.
            /// </summary>
            public List<string> Forms { get; } = new List<string>();
            public List<string> Authorizations { get; } = new List<string>();

            public TokenEndpoint()
            {
                // Port 0 lets the system choose a free port. After StartAsync, Urls holds the
                // bound address with that port, which BaseUrl takes with exactly one trailing
                // slash.
                _app.Urls.Add("http://127.0.0.1:0");
                _app.Run(Serve);
                // Waiting here keeps the constructor synchronous, so BaseUrl is set when the test
                // class reads it.
                _app.StartAsync().Wait();
                BaseUrl = _app.Urls.First().TrimEnd('/') + "/";
            }

            private async Task Serve(HttpContext context)
            {
                // The body is read before the path is checked, so requests to other paths are
                // recorded as well and answered with 404.
                var form = await new StreamReader(context.Request.Body).ReadToEndAsync();
                var (status, body) = context.Request.Path == "/oauth/token"
                                         ? Reply(form)
                                         : (HttpStatusCode.NotFound, "");
                lock (Forms)
                {
                    Forms.Add(form);
                    // The header is recorded as its text, or as null when the request has none.
                    Authorizations.Add(context.Request.Headers["Authorization"]);
                }
                context.Response.StatusCode = (int)status;
                await context.Response.WriteAsync(body);
            }

            public void Dispose()
            {
                _app.DisposeAsync().AsTask().Wait();
            }
        }
    }
}
