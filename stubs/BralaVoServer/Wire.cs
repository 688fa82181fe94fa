// Part of the stand-in for the BralaVo back end: the JSON naming of DorvoRix.BralaVo on the wire
// (snake_case through its JsonLowerCaseUnderscoreContractResolver, nulls left out, enums by
// name) and the error form the client reads (status code, reason phrase and a body that names
// the reason).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DorvoRix.BralaVo.Contracts;
using DorvoRix.BralaVo.Utils;

namespace BralaVoServer
{
    public static class Wire
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonLowerCaseUnderscoreContractResolver(),
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            Converters = { new StringEnumConverter() }
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        public static IResult Json(object value)
        {
            return Results.Content(Serialize(value), "application/json", Encoding.UTF8);
        }

        /// <summary>
        /// The raw text for the client's Task&lt;string&gt; calls (Refit hands the body over as it is).
        /// </summary>
        public static IResult Text(string value)
        {
            return Results.Content(value ?? string.Empty, "text/plain", Encoding.UTF8);
        }

        public static IResult Empty()
        {
            return Results.Ok();
        }

        public static IResult Error(int status, string reason)
        {
            return new ErrorResult(status, reason);
        }

        /// <summary>
        /// An error whose body is the JSON string of the reason alone (e.g. "QR_CODE_NOT_UNIQUE"),
        /// as the SKU validation errors come.
        /// </summary>
        public static IResult ValidationError(string reason)
        {
            return new ErrorResult(StatusCodes.Status400BadRequest, reason, JsonConvert.SerializeObject(reason));
        }

        public static IResult NotFound(string reason = "NOT_FOUND")
        {
            return new ErrorResult(StatusCodes.Status404NotFound, reason);
        }

        public static IResult BadRequest(string reason)
        {
            return new ErrorResult(StatusCodes.Status400BadRequest, reason);
        }

        public static async Task<T> Body<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
            {
                var text = await reader.ReadToEndAsync();
                if (string.IsNullOrWhiteSpace(text))
                {
                    return default(T);
                }

                return JsonConvert.DeserializeObject<T>(text, Settings);
            }
        }

        /// <summary>
        /// One page of a filtered list, in the shape of the contract's PagedResponse (page size
        /// 10 and page 0 when the request leaves them out). The apps number pages from 1 (their
        /// PagedRequestService starts there), so pages 0 and 1 are both the first.
        /// </summary>
        public static PagedResponse<T> Page<T>(IEnumerable<T> items, PagedRequest request, string searchValue = null)
        {
            var all = items.ToList();
            var size = request?.PageSize ?? 10;
            if (size <= 0)
            {
                size = 10;
            }

            var number = request?.PageNumber ?? 0;
            if (number < 0)
            {
                number = 0;
            }

            return new PagedResponse<T>
            {
                SearchValue = searchValue,
                PageSize = size,
                PageNumber = number,
                TotalElements = all.Count,
                TotalPages = (all.Count + size - 1) / size,
                Elements = all.Skip(System.Math.Max(number - 1, 0) * size).Take(size).ToList()
            };
        }

        private class ErrorResult : IResult
        {
            private readonly int status;
            private readonly string reason;
            private readonly string body;

            public ErrorResult(int status, string reason, string body = null)
            {
                this.status = status;
                this.reason = reason;
                this.body = body ?? JsonConvert.SerializeObject(new { error = reason });
            }

            public async Task ExecuteAsync(HttpContext httpContext)
            {
                httpContext.Response.StatusCode = status;
                var feature = httpContext.Features.Get<IHttpResponseFeature>();
                if (feature != null)
                {
                    feature.ReasonPhrase = reason;
                }

                httpContext.Response.ContentType = "application/json";
                await httpContext.Response.WriteAsync(body);
            }
        }
    }
}
