// Part of the stand-in for the BralaVo back end: a plain stand-in for the Google and Microsoft
// OpenID Connect providers that DorvoRix's LoginService signs in with (authorization code).
// /oidc/{provider}/authorize signs in the seed user whose e-mail is login_hint and redirects with a
// code; /oidc/{provider}/token trades the code for an id token. The id token is an unsigned JWT
// that the store remembers: the openid grant of oauth/token and login-options take its user from
// there, so they accept only id tokens this server gave out.
using System;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Newtonsoft.Json;

namespace BralaVoServer
{
    public static class OpenId
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/oidc/{provider}/authorize", (HttpContext context) =>
            {
                var query = context.Request.Query;
                lock (store)
                {
                    var user = store.Data.Users.FirstOrDefault(u => u.Active && string.Equals(u.Email, query["login_hint"], StringComparison.OrdinalIgnoreCase));
                    if (user == null)
                    {
                        return Wire.BadRequest("unknown_user");
                    }

                    // OidcClient checks no signature; it reads the claims. The code as jti makes each id token new.
                    var code = Guid.NewGuid().ToString("N");
                    var claims = JsonConvert.SerializeObject(new { sub = user.Id.ToString(), jti = code });
                    var idToken = WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes("{\"alg\":\"none\"}")) + "." + WebEncoders.Base64UrlEncode(Encoding.UTF8.GetBytes(claims)) + ".";
                    store.IdTokens[idToken] = user;
                    store.OpenIdCodes[code] = idToken;
                    return Results.Redirect($"{query["redirect_uri"]}?code={code}&state={Uri.EscapeDataString(query["state"].ToString())}");
                }
            });

            app.MapPost("/oidc/{provider}/token", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                lock (store)
                {
                    // OidcClient wants an access token too, which nothing here takes.
                    return store.OpenIdCodes.Remove(form["code"].ToString(), out var idToken)
                        ? Wire.Json(new { id_token = idToken, access_token = Guid.NewGuid().ToString("N"), token_type = "Bearer" })
                        : Wire.BadRequest("invalid_grant");
                }
            });
        }
    }
}
