// Stand-in replacement for the video web API (/v1/playlists, /v1/videos) and the game-record API
// (/legacy/v1/games). Every answer is computed from server-data.json; "{origin}" in that data is
// replaced with this server's own address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace VideoApi
{
    /// <summary>
    /// Starts the stand-in server on the given address, e.g. "http://127.0.0.1:5080".
    /// </summary>
    public static class VideoApiServer
    {
        /// <summary>
        /// Keys kept in the data file for the server only; they are not sent.
        /// </summary>
        private static readonly string[] ServerKeys = { "network", "prime", "state", "ongoing", "videoIds", "sortBy" };

        private static readonly string[] Conditions = { "is", "containsAny", "containsAll" };

        private static readonly JsonSerializerOptions JsonOptions =
            new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Loads the data, starts listening and returns the running app.
        /// </summary>
        public static WebApplication Start(string url)
        {
            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server-data.json"))).AsObject();
            var videos = data["videos"].AsArray().Select(n => n.AsObject()).ToList();
            var playlists = data["playlists"].AsArray().Select(n => n.AsObject()).ToList();
            var games = data["games"].AsObject();
            foreach (var record in videos.Concat(playlists))
            {
                record["network"] ??= "mivevex";
                record["prime"] ??= false;
                record["state"] ??= "published";
            }

            foreach (var playlist in playlists)
            {
                playlist["ongoing"] ??= false;
            }

            // The whole tree is walked once so that concurrent requests never build nodes lazily.
            Touch(data);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            app.Use(async (ctx, next) =>
            {
                ctx.Response.Headers.CacheControl = "no-cache";
                await next();
            });

            app.MapGet("/v1/playlists/{id}", (HttpContext ctx, string id) =>
            {
                var playlist = playlists.FirstOrDefault(p => Str(p["playlistId"]) == id);
                if (playlist == null)
                {
                    return Error(ctx, 404, "unknown playlist " + id);
                }

                var count = QueryCount(ctx, 100);
                if (count < 1)
                {
                    return Error(ctx, 400, "count must be a positive integer");
                }

                var items = (playlist["videoIds"] as JsonArray ?? new JsonArray())
                    .Select(n => Find(videos, "videoId", Str(n)))
                    .Where(v => v != null && Str(v["state"]) == "published");
                if (Str(playlist["sortBy"]) == "publishDate desc")
                {
                    items = Sorted(items);
                }

                var reply = Wire(playlist, null);
                reply["videos"] = Page(items, 0, count, null);
                return Reply(ctx, reply);
            });

            app.MapPost("/v1/playlists/search", async Task<IResult> (HttpContext ctx) => Search(ctx, await ReadBody(ctx), playlists));

            app.MapGet("/v1/videos/related/{id}", (HttpContext ctx, string id) =>
            {
                var video = Find(videos, "videoId", id);
                if (video == null || Str(video["state"]) != "published")
                {
                    return Error(ctx, 404, "unknown video " + id);
                }

                var count = QueryCount(ctx, 20);
                if (count < 1)
                {
                    return Error(ctx, 400, "count must be a positive integer");
                }

                // Related means a published, non-prime mivevex video sharing a game (legacyId) or a
                // keyword tag, most shared first.
                var keys = RelatedKeys(video);
                var related = videos
                    .Where(v => v != video && Str(v["state"]) == "published" && Str(v["network"]) == "mivevex" && Str(v["prime"]) == "false")
                    .Select(v => new { Video = v, Shared = RelatedKeys(v).Intersect(keys).Count() })
                    .Where(x => x.Shared > 0)
                    .OrderByDescending(x => x.Shared)
                    .ThenByDescending(x => Date(x.Video))
                    .ThenBy(x => Str(x.Video["videoId"]), StringComparer.Ordinal)
                    .Select(x => x.Video);
                return Reply(ctx, Page(related, 0, count, null));
            });

            app.MapGet("/v1/videos/{id}", (HttpContext ctx, string id) =>
            {
                var video = Find(videos, "videoId", id);
                if (video == null || Str(video["state"]) != "published")
                {
                    return Error(ctx, 404, "unknown video " + id);
                }

                string fields = ctx.Request.Query["fields"];
                return Reply(ctx, Wire(video, fields == null ? null : fields.Split(',')));
            });

            app.MapPost("/v1/videos/search", async Task<IResult> (HttpContext ctx) => Search(ctx, await ReadBody(ctx), videos));

            app.MapGet("/legacy/v1/games/{legacyId}.json", (HttpContext ctx, string legacyId) =>
            {
                var game = games[legacyId];
                if (game == null)
                {
                    return Error(ctx, 404, "unknown game " + legacyId);
                }

                return Reply(ctx, new JsonObject { ["games"] = new JsonObject { ["game"] = game.DeepClone() } });
            });

            app.Start();
            return app;
        }

        /// <summary>
        /// Answers a playlists/search or videos/search body: filters, rules, newest first, then one page.
        /// </summary>
        private static IResult Search(HttpContext ctx, string body, List<JsonObject> records)
        {
            JsonObject query;
            try
            {
                query = JsonNode.Parse(body) as JsonObject;
            }
            catch (JsonException)
            {
                query = null;
            }

            if (query == null)
            {
                return Error(ctx, 400, "the body is not a JSON object");
            }

            var from = DateTimeOffset.MinValue;
            if (query["fromDate"] != null && !TryDate(Str(query["fromDate"]), out from))
            {
                return Error(ctx, 400, "fromDate is not a date");
            }

            var rules = (query["rules"] as JsonArray ?? new JsonArray()).Select(r => r as JsonObject).ToList();
            if (rules.Any(r => r == null || !Conditions.Contains(Str(r["condition"]))))
            {
                return Error(ctx, 400, "unknown rule condition");
            }

            var networks = Values(query["networks"], "mivevex");
            var states = Values(query["states"], "published");
            var prime = Str(query["prime"]) ?? "false";
            var matchAny = Str(query["matchRule"]) == "matchAny";
            var matches = records.Where(r =>
                networks.Contains(Str(r["network"]), StringComparer.OrdinalIgnoreCase) &&
                states.Contains(Str(r["state"]), StringComparer.OrdinalIgnoreCase) &&
                string.Equals(Str(r["prime"]), prime, StringComparison.OrdinalIgnoreCase) &&
                (query["fromDate"] == null || Date(r) >= from) &&
                (rules.Count == 0 || (matchAny ? rules.Any(rule => Matches(r, rule)) : rules.All(rule => Matches(r, rule)))));
            var fields = (query["fields"] as JsonArray)?.Select(Str).ToArray();
            return Reply(ctx, Page(Sorted(matches), Int(query["startIndex"], 0), Int(query["count"], 100), fields));
        }

        /// <summary>
        /// "is": a value equals the rule's value; "containsAny"/"containsAll": any/all of its
        /// space-separated words are among the values. Case is ignored.
        /// </summary>
        private static bool Matches(JsonObject record, JsonObject rule)
        {
            var field = Str(rule["field"]) ?? string.Empty;
            var values = new List<string>();
            Resolve(record, (field == "tags" ? "tags.displayName" : field).Split('.'), 0, values);
            var value = Str(rule["value"]) ?? string.Empty;
            var words = value.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Func<string, bool> present = w => values.Contains(w, StringComparer.OrdinalIgnoreCase);
            switch (Str(rule["condition"]))
            {
                case "is":
                    return present(value);
                case "containsAny":
                    return words.Any(present);
                default:
                    return words.All(present);
            }
        }

        /// <summary>
        /// Collects the values at a dot path; on an array every element is followed.
        /// </summary>
        private static void Resolve(JsonNode node, string[] path, int index, List<string> values)
        {
            if (node is JsonArray array)
            {
                foreach (var item in array)
                {
                    Resolve(item, path, index, values);
                }
            }
            else if (index == path.Length)
            {
                if (node is JsonValue)
                {
                    values.Add(Str(node));
                }
            }
            else if (node is JsonObject obj)
            {
                Resolve(obj[path[index]], path, index + 1, values);
            }
        }

        private static IEnumerable<string> RelatedKeys(JsonObject video)
        {
            var legacyIds = new List<string>();
            Resolve(video["objectRelations"], new[] { "legacyId" }, 0, legacyIds);
            var keywords = (video["tags"] as JsonArray ?? new JsonArray())
                .Where(t => Str(t["tagType"]) == "keyword")
                .Select(t => "tag:" + Str(t["displayName"]));
            return legacyIds.Select(id => "game:" + id).Concat(keywords).Distinct();
        }

        /// <summary>
        /// The paged list shape shared by search results and a playlist's videos.
        /// </summary>
        private static JsonObject Page(IEnumerable<JsonObject> matches, int start, int count, string[] fields)
        {
            var all = matches.ToList();
            var data = new JsonArray(all.Skip(start).Take(count).Select(r => (JsonNode)Wire(r, fields)).ToArray());
            return new JsonObject
            {
                ["count"] = data.Count,
                ["start"] = start,
                ["isMore"] = start + data.Count < all.Count,
                ["total"] = all.Count,
                ["data"] = data,
            };
        }

        /// <summary>
        /// A copy without the server's own keys; with fields, only the top-level keys they name.
        /// </summary>
        private static JsonObject Wire(JsonObject record, string[] fields)
        {
            var copy = record.DeepClone().AsObject();
            var keep = fields == null ? null : fields.Select(f => f.Split('.')[0]).ToList();
            foreach (var key in copy.Select(p => p.Key).ToList())
            {
                if (ServerKeys.Contains(key) || (keep != null && !keep.Contains(key)))
                {
                    copy.Remove(key);
                }
            }

            return copy;
        }

        private static IEnumerable<JsonObject> Sorted(IEnumerable<JsonObject> records)
        {
            return records
                .OrderByDescending(Date)
                .ThenBy(r => Str(r["videoId"] ?? r["playlistId"]), StringComparer.Ordinal);
        }

        private static DateTimeOffset Date(JsonObject record)
        {
            DateTimeOffset date;
            return TryDate(Str(record["metadata"]?["publishDate"]), out date) ? date : DateTimeOffset.MinValue;
        }

        /// <summary>
        /// Accepts ISO-8601, including offsets written without a colon such as "+0000".
        /// </summary>
        private static bool TryDate(string text, out DateTimeOffset date)
        {
            return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out date);
        }

        private static JsonObject Find(List<JsonObject> records, string key, string id)
        {
            return records.FirstOrDefault(r => Str(r[key]) == id);
        }

        /// <summary>
        /// A string, or a comma-separated string, or an array of them.
        /// </summary>
        private static List<string> Values(JsonNode node, string fallback)
        {
            var values = new List<string>();
            Resolve(node, new string[0], 0, values);
            var list = values.SelectMany(v => v.Split(',')).Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            return list.Count > 0 ? list : new List<string> { fallback };
        }

        /// <summary>
        /// A value as text: strings as they are, booleans as "true"/"false", numbers as written.
        /// </summary>
        private static string Str(JsonNode node)
        {
            return node is JsonValue ? node.ToString() : null;
        }

        private static int Int(JsonNode node, int fallback)
        {
            int value;
            return int.TryParse(Str(node), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }

        /// <summary>
        /// The ?count= value, the fallback when absent, or 0 when it is not a whole number.
        /// </summary>
        private static int QueryCount(HttpContext ctx, int fallback)
        {
            string text = ctx.Request.Query["count"];
            int value;
            if (text == null)
            {
                return fallback;
            }

            return int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static async Task<string> ReadBody(HttpContext ctx)
        {
            using (var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8))
            {
                return await reader.ReadToEndAsync();
            }
        }

        private static IResult Reply(HttpContext ctx, JsonNode body, int status = 200)
        {
            var origin = ctx.Request.Scheme + "://" + ctx.Request.Host.Value;
            return Results.Text(body.ToJsonString(JsonOptions).Replace("{origin}", origin), "application/json", Encoding.UTF8, status);
        }

        private static IResult Error(HttpContext ctx, int status, string message)
        {
            return Reply(ctx, new JsonObject { ["error"] = new JsonObject { ["status"] = status, ["message"] = message } }, status);
        }

        private static void Touch(JsonNode node)
        {
            if (node is JsonObject obj)
            {
                foreach (var pair in obj)
                {
                    Touch(pair.Value);
                }
            }
            else if (node is JsonArray array)
            {
                foreach (var item in array)
                {
                    Touch(item);
                }
            }
        }
    }

    internal static class Program
    {
        /// <summary>
        /// Takes the address from "--urls ADDRESS" (default http://127.0.0.1:5080) and runs until stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            var url = "http://127.0.0.1:5080";
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length)
                {
                    url = args[i + 1];
                }
                else if (args[i].StartsWith("--urls=", StringComparison.Ordinal))
                {
                    url = args[i].Substring("--urls=".Length);
                }
            }

            VideoApiServer.Start(url).WaitForShutdown();
        }
    }
}
