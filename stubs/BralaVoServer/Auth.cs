// Part of the stand-in for the BralaVo back end: sign-in as DorvoRix.BralaVo's
// AuthenticationService speaks it (POST oauth/token with the grants login, login+user_id,
// application_token, openid and refresh_token; POST login-options), the calls around it
// (user-selection, reset-password, application-token, permissions, related person) and
// the guard that answers 401 to any other call without a valid, unexpired bearer token.
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DorvoRix.BralaVo.Contracts;

namespace BralaVoServer
{
    public static class Auth
    {
        private const string SessionKey = "session";

        public static Session Current(HttpContext context)
        {
            return context.Items[SessionKey] as Session;
        }

        /// <summary>
        /// The location the client has chosen (header current-location), sent with each call.
        /// </summary>
        public static long? CurrentLocation(HttpContext context)
        {
            return long.TryParse(context.Request.Headers["current-location"].ToString(), out var location) ? location : (long?)null;
        }

        /// <summary>
        /// The client's position (headers latitude and longitude, invariant format), sent with
        /// each call when it has no chosen location.
        /// </summary>
        public static Coordinate CurrentCoordinate(HttpContext context)
        {
            var style = System.Globalization.NumberStyles.Float;
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            if (double.TryParse(context.Request.Headers["latitude"].ToString(), style, culture, out var lat) &&
                double.TryParse(context.Request.Headers["longitude"].ToString(), style, culture, out var lon))
            {
                return new Coordinate { Latitude = lat, Longitude = lon };
            }

            return null;
        }

        public static async Task Guard(Store store, HttpContext context, Func<Task> next)
        {
            var path = context.Request.Path.Value ?? "";
            if (path == "/oauth/token" || path == "/login-options" || path.StartsWith("/reset-password/") || path.StartsWith("/oidc/"))
            {
                await next();
                return;
            }

            var header = context.Request.Headers.Authorization.ToString();
            Session session = null;
            if (header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                lock (store)
                {
                    session = store.FindSession(header.Substring(7).Trim());
                }
            }

            if (session == null)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }

            context.Items[SessionKey] = session;
            await next();
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/oauth/token", async (HttpContext context) =>
            {
                if (!ClientValid(store, context.Request))
                {
                    return Wire.Error(StatusCodes.Status401Unauthorized, "invalid_client");
                }

                var form = await context.Request.ReadFormAsync();
                var grant = form["grant_type"].ToString();
                lock (store)
                {
                    Session session = null;
                    switch (grant)
                    {
                        case "login":
                            if (!string.IsNullOrEmpty(form["user_id"]))
                            {
                                session = LinkedUserLogin(store, form["user_id"], form["access_token"]);
                            }
                            else
                            {
                                var user = FindUser(store, form["username"], form["password"]);
                                if (user != null && (user.Otp == null || user.Otp == form["otp"].ToString()))
                                {
                                    session = store.CreateSession(user, null);
                                }
                            }

                            break;
                        case "application_token":
                            var code = Digits(form["application_token"]);
                            var token = store.Data.ApplicationTokens.FirstOrDefault(t => Digits(t.Code) == code && code.Length > 0);
                            if (token != null)
                            {
                                session = store.CreateSession(null, token);
                            }

                            break;
                        case "openid":
                            var openIdUser = FindOpenIdUser(store, form["application_token"]);
                            if (openIdUser != null)
                            {
                                session = store.CreateSession(openIdUser, null);
                            }

                            break;
                        case "refresh_token":
                            session = store.Refresh(form["refresh_token"]);
                            break;
                        default:
                            return Wire.BadRequest("unsupported_grant_type");
                    }

                    if (session == null)
                    {
                        return Wire.BadRequest("invalid_grant");
                    }

                    return Results.Content(JsonConvert.SerializeObject(new
                    {
                        access_token = session.AccessToken,
                        token_type = "bearer",
                        expires_in = (int)store.TokenLifetime.TotalSeconds,
                        refresh_token = session.RefreshToken,
                        user_id = session.User?.Id,
                        login_identifier = session.User?.Username
                    }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), "application/json");
                }
            });

            app.MapPost("/login-options", async (HttpContext context) =>
            {
                if (!ClientValid(store, context.Request))
                {
                    return Wire.Error(StatusCodes.Status401Unauthorized, "invalid_client");
                }

                var body = await Wire.Body<JObject>(context.Request) ?? new JObject();
                lock (store)
                {
                    SeedUser user = body["application_token"] != null
                                        ? FindOpenIdUser(store, (string)body["application_token"])
                                        : FindUser(store, (string)body["identifier"], (string)body["password"]);
                    if (user == null)
                    {
                        return Wire.Error(StatusCodes.Status401Unauthorized, "invalid_credentials");
                    }

                    return Results.Content(JsonConvert.SerializeObject(new
                    {
                        two_factor = user.Otp != null,
                        multi_user = user.LinkedUsers.Count > 0
                    }), "application/json");
                }
            });

            app.MapGet("/reset-password/{application}/{lang}", (HttpContext context, string application, string lang) =>
            {
                var uri = $"{context.Request.Scheme}://{context.Request.Host}/reset-password-form?application={Uri.EscapeDataString(application)}&lang={Uri.EscapeDataString(lang)}";
                return Wire.Json(new UriMo { uri = uri });
            });

            app.MapGet("/user-selection", (HttpContext context) =>
            {
                var session = Current(context);
                lock (store)
                {
                    if (session.User == null)
                    {
                        return Wire.NotFound("NO_USER");
                    }

                    return Wire.Json(session.User.LinkedUsers
                        .Select(id => store.Data.Users.FirstOrDefault(u => u.Id == id))
                        .Where(u => u != null)
                        .Select(u => new LinkedUserOption
                        {
                            Id = u.Id,
                            Customer = u.Customer,
                            Description = store.Person(u.Person)?.Description ?? u.Username,
                            Profile = u.Profile
                        }).ToList());
                }
            });

            app.MapGet("/app/common/application-token", (HttpContext context) =>
            {
                var token = Current(context).ApplicationToken;
                if (token == null)
                {
                    return Wire.NotFound("NO_APPLICATION_TOKEN");
                }

                return Wire.Json(new ApplicationTokenMo
                {
                    Guid = token.Guid,
                    Description = token.Description,
                    Persons = token.Persons,
                    Assets = token.Assets,
                    PersonGroups = token.PersonGroups,
                    AssetGroups = token.AssetGroups,
                    Start = token.Start,
                    Stop = token.Stop
                });
            });

            app.MapGet("/app/common/permissions", (HttpContext context) =>
            {
                var user = Current(context).User;
                return Wire.Json(new PermissionProfileMo { Permissions = user?.Permissions ?? new System.Collections.Generic.List<PermissionType>() });
            });

            app.MapGet("/app/common/related-persons", (HttpContext context) =>
            {
                lock (store)
                {
                    var person = store.Person(Current(context).PersonId);
                    return person == null ? Results.Content("null", "application/json") : Wire.Json(TimeApi.Summary(person));
                }
            });
        }

        private static bool ClientValid(Store store, HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            try
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                return pair == store.Data.Client.Id + ":" + store.Data.Client.Secret;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        private static SeedUser FindUser(Store store, string username, string passwordMd5)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(passwordMd5))
            {
                return null;
            }

            return store.Data.Users.FirstOrDefault(u => u.Active &&
                (string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase) || string.Equals(u.Email, username, StringComparison.OrdinalIgnoreCase)) &&
                string.Equals(u.PasswordMd5, passwordMd5, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The grant after choosing a linked user: the current access token must belong to a
        /// user who is that user or is linked to it.
        /// </summary>
        private static Session LinkedUserLogin(Store store, string userId, string accessToken)
        {
            var current = store.FindSession(accessToken);
            if (current?.User == null || !long.TryParse(userId, out var id))
            {
                return null;
            }

            if (id != current.User.Id && !current.User.LinkedUsers.Contains(id))
            {
                return null;
            }

            var target = store.Data.Users.FirstOrDefault(u => u.Id == id && u.Active);
            return target == null ? null : store.CreateSession(target, null);
        }

        /// <summary>
        /// The user of an id token that the sign-in provider (OpenId, this server's stand-in for
        /// Google and Microsoft) gave out.
        /// </summary>
        private static SeedUser FindOpenIdUser(Store store, string idToken)
        {
            return store.IdTokens.TryGetValue(idToken ?? "", out var user) && user.Active ? user : null;
        }

        public static string Digits(string code)
        {
            return new string((code ?? "").Where(char.IsDigit).ToArray());
        }
    }
}
