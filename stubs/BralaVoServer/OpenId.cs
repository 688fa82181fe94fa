// Part of the stand-in for the BralaVo back end: a plain stand-in for the Google and Microsoft
// OpenID Connect providers that DorvoRix's LoginService signs in with (authorization code with
// PKCE). /oidc/{provider}/authorize signs in the seed user named by login_hint (without one it
// lists the users to pick) and redirects with a code; /oidc/{provider}/token trades the code for an
// id token signed by this server. The openid grant of oauth/token and login-options accept only
// id tokens this server signed, and take the user from their email claim.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BralaVoServer
{
    public static class OpenId
    {
        private class PendingCode
        {
            public SeedUser User { get; set; }
            public string ClientId { get; set; }
            public string RedirectUri { get; set; }
            public string CodeChallenge { get; set; }
            public string Nonce { get; set; }
            public string Issuer { get; set; }
            public DateTime Expires { get; set; }
        }

        private static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
        private static readonly Dictionary<string, PendingCode> Codes = new Dictionary<string, PendingCode>();

        private static string Base64Url(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private static byte[] FromBase64Url(string text)
        {
            var padded = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(padded.PadRight(padded.Length + (4 - padded.Length % 4) % 4, '='));
        }

        private static string Sign(JObject claims)
        {
            var header = Base64Url(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            var payload = Base64Url(Encoding.UTF8.GetBytes(claims.ToString(Formatting.None)));
            var signature = Base64Url(HMACSHA256.HashData(Key, Encoding.ASCII.GetBytes(header + "." + payload)));
            return header + "." + payload + "." + signature;
        }

        /// <summary>
        /// The claims of an id token this server signed and that hasn't expired; null otherwise.
        /// </summary>
        public static JObject Verify(string idToken)
        {
            var parts = (idToken ?? "").Split('.');
            if (parts.Length != 3)
            {
                return null;
            }

            try
            {
                var expected = HMACSHA256.HashData(Key, Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]));
                if (!CryptographicOperations.FixedTimeEquals(expected, FromBase64Url(parts[2])))
                {
                    return null;
                }

                var claims = JObject.Parse(Encoding.UTF8.GetString(FromBase64Url(parts[1])));
                return DateTimeOffset.FromUnixTimeSeconds((long)claims["exp"]) > DateTimeOffset.UtcNow ? claims : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/oidc/{provider}/authorize", (HttpContext context, string provider) =>
            {
                var query = context.Request.Query;
                var redirectUri = query["redirect_uri"].ToString();
                if (query["response_type"] != "code" || string.IsNullOrEmpty(redirectUri) || string.IsNullOrEmpty(query["code_challenge"]))
                {
                    return Wire.BadRequest("invalid_request");
                }

                lock (store)
                {
                    var hint = query["login_hint"].ToString();
                    var user = store.Data.Users.FirstOrDefault(u => u.Active && !string.IsNullOrEmpty(hint) &&
                        (string.Equals(u.Email, hint, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Username, hint, StringComparison.OrdinalIgnoreCase)));
                    if (user == null)
                    {
                        // The sign-in page: one link per account, each naming it as login_hint.
                        var self = context.Request.Path + context.Request.QueryString.Value;
                        var links = store.Data.Users.Where(u => u.Active && !string.IsNullOrEmpty(u.Email))
                            .Select(u => $"<li><a href=\"{WebUtility.HtmlEncode(self + "&login_hint=" + Uri.EscapeDataString(u.Email))}\">{WebUtility.HtmlEncode(u.Email)}</a></li>");
                        return Results.Content($"<html><body><h1>Sign in ({WebUtility.HtmlEncode(provider)})</h1><ul>{string.Join("", links)}</ul></body></html>", "text/html");
                    }

                    var code = Base64Url(RandomNumberGenerator.GetBytes(24));
                    Codes[code] = new PendingCode
                    {
                        User = user,
                        ClientId = query["client_id"],
                        RedirectUri = redirectUri,
                        CodeChallenge = query["code_challenge"],
                        Nonce = query["nonce"],
                        Issuer = $"{context.Request.Scheme}://{context.Request.Host}/oidc/{provider}",
                        Expires = DateTime.UtcNow.AddMinutes(5)
                    };
                    var separator = redirectUri.Contains('?') ? "&" : "?";
                    return Results.Redirect(redirectUri + separator + "code=" + Uri.EscapeDataString(code) + "&state=" + Uri.EscapeDataString(query["state"].ToString()));
                }
            });

            app.MapPost("/oidc/{provider}/token", async (HttpContext context, string provider) =>
            {
                var form = await context.Request.ReadFormAsync();
                if (form["grant_type"] != "authorization_code")
                {
                    return Wire.BadRequest("unsupported_grant_type");
                }

                lock (store)
                {
                    var code = form["code"].ToString();
                    if (!Codes.TryGetValue(code, out var pending))
                    {
                        return Wire.BadRequest("invalid_grant");
                    }

                    Codes.Remove(code);
                    var challenge = Base64Url(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString())));
                    if (pending.Expires < DateTime.UtcNow || pending.RedirectUri != form["redirect_uri"] || pending.CodeChallenge != challenge ||
                        (!string.IsNullOrEmpty(form["client_id"]) && pending.ClientId != form["client_id"]))
                    {
                        return Wire.BadRequest("invalid_grant");
                    }

                    var now = DateTimeOffset.UtcNow;
                    var person = store.Person(pending.User.Person);
                    var claims = new JObject
                    {
                        ["iss"] = pending.Issuer,
                        ["sub"] = pending.User.Id.ToString(),
                        ["aud"] = pending.ClientId,
                        ["iat"] = now.ToUnixTimeSeconds(),
                        ["exp"] = now.AddMinutes(10).ToUnixTimeSeconds(),
                        ["email"] = pending.User.Email,
                        ["preferred_username"] = pending.User.Username,
                        ["name"] = person?.Description ?? pending.User.Username
                    };
                    if (!string.IsNullOrEmpty(pending.Nonce))
                    {
                        claims["nonce"] = pending.Nonce;
                    }

                    return Results.Content(JsonConvert.SerializeObject(new
                    {
                        id_token = Sign(claims),
                        access_token = Base64Url(RandomNumberGenerator.GetBytes(24)),
                        token_type = "Bearer",
                        expires_in = 600
                    }), "application/json");
                }
            });
        }
    }
}
