// Stand-in for the station's REST server: every route of the app's RESTConstants, as POST with a JSON body and a bearer
// token, answered from seed.json and the in-memory state of Store.cs. Start: dotnet run --project stubs/ApiServer -- --urls http://127.0.0.1:5080
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using static ApiServer.J;

namespace ApiServer;

/// <summary>One request: its JSON body, raw text and the user of its bearer token (null without a valid one).</summary>
public sealed class Call
{
    public JsonObject Body = new();
    public string Raw;
    public User User;
    public HttpContext Http;
    public Guid? G(string p) => J.G(Body, p);
    public string S(string p) => J.S(Body, p);
    public int? I(string p) => J.I(Body, p);
    public int From => Math.Max(0, I("From") ?? 0);
    /// <summary>LazyLoadingRequest.Count; a missing or zero count means no limit.</summary>
    public int Count => I("Count") is int c && c > 0 ? c : int.MaxValue;
    public IEnumerable<T> Page<T>(IEnumerable<T> items) => items.Skip(From).Take(Count);
}

public static class Program
{
    const string V = "api/v1.0/";
    static readonly DateTimeOffset Epoch = new(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
    static readonly Dictionary<string, int> LevelValue = new() { ["basic"] = 2, ["light"] = 3, ["classic"] = 4, ["extra"] = 5, ["business"] = 6 };
    static readonly string[] ContentKinds = { "radios", "posts", "podcastCategories", "podcastEpisodes", "playlists" };
    static readonly string[] ContentIdNames = { "Id", "ItemId", "ItemId", "ItemId", "ItemId" };

    public static void Main(string[] args) => Build(args).Run();

    /// <summary>Starts the server in-process on <paramref name="url"/> (http://127.0.0.1:PORT); StopAsync/DisposeAsync the returned app to stop it.</summary>
    public static WebApplication Start(string url, string seedPath = null)
    {
        var args = new List<string> { "--urls", url };
        if (seedPath != null) args.AddRange(new[] { "--Seed", seedPath });
        var app = Build(args.ToArray());
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var urls = builder.Configuration["urls"];
        if (string.IsNullOrWhiteSpace(urls)) builder.WebHost.UseUrls(urls = "http://127.0.0.1:5080");
        foreach (var u in urls.Split(';', StringSplitOptions.RemoveEmptyEntries))
            if (!Uri.TryCreate(u, UriKind.Absolute, out var uri) || uri.Host != "127.0.0.1")
                throw new ArgumentException($"ApiServer binds only to 127.0.0.1, not '{u}'.");
        builder.Logging.SetMinimumLevel(LogLevel.Warning).AddFilter("Microsoft.Hosting.Lifetime", LogLevel.Information);
        var store = new Store(builder.Configuration);
        builder.Services.AddSingleton(store);
        var app = builder.Build();
        Map(app, store);
        return app;
    }

    static readonly JsonSerializerOptions Out = new() { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static IResult Ok(object value) => Results.Content(JsonSerializer.Serialize(value, Out), "application/json");
    static IResult Fail(int http, string error, int status = 0) =>
        Results.Content(new JsonObject { ["Error"] = error, ["Status"] = status }.ToJsonString(Out), "application/json", Encoding.UTF8, http);

    static void Map(WebApplication app, Store s)
    {
        void Post(string route, Func<Call, object> handler, bool auth = false) => app.MapPost("/" + route, async (HttpContext http) =>
        {
            var call = new Call { Http = http, Raw = await new StreamReader(http.Request.Body).ReadToEndAsync() };
            try { if (JsonNode.Parse(call.Raw, new JsonNodeOptions { PropertyNameCaseInsensitive = true }) is JsonObject o) call.Body = o; } catch (JsonException) { }
            var header = http.Request.Headers.Authorization.ToString();
            lock (s.Gate)
            {
                call.User = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? s.UserByToken(header[7..].Trim()) : null;
                if (auth && call.User == null) return Fail(401, "A valid bearer token is needed.");
                var result = handler(call);
                return result as IResult ?? Ok(result);
            }
        });

        app.MapGet("/_stub/outbox", (string email) => { lock (s.Gate) return Ok(Arr(s.Outbox.Where(m => email == null || string.Equals(S(m, "To"), email, StringComparison.OrdinalIgnoreCase)).Select(m => m.DeepClone()))); });

        // ---- authentication ----
        Post("token", c =>
        {
            var form = c.Http.Request.HasFormContentType ? System.Web.HttpUtility.ParseQueryString(c.Raw) : null;
            string F(string n) => form != null ? form[n] : c.S(n);
            if (F("grant_type") is string g && g != "" && g != "password") return Fail(400, "unsupported_grant_type");
            if (F("client_id") is string id && id != "" && id != s.ClientId) return Fail(401, "invalid_client");
            var user = s.UserByEmail(F("username"));
            if (user == null || !user.CheckPassword(F("password"))) return Fail(400, "invalid_grant");
            var expires = DateTimeOffset.UtcNow.AddDays(1);
            return new JsonObject { ["access_token"] = s.IssueToken(user, expires), ["token_type"] = "Bearer", ["expires_in"] = 86400 };
        });
        Post(V + "authentication/login", c =>
        {
            var user = s.UserByEmail(c.S("EmailAddress"));
            if (user == null) return Fail(404, "No user with this e-mail address.", 0);
            if (!user.CheckPassword(c.S("Password"))) return Fail(401, "Wrong password.", 2);
            if (s.RequireConfirmation && !user.Confirmed) return Fail(403, "Registration is not confirmed.", 4);
            var expires = DateTimeOffset.UtcNow.Add(J.B(c.Body, "KeepMeLoggedIn") == false ? TimeSpan.FromHours(12) : TimeSpan.FromDays(30));
            return new JsonObject
            {
                ["Token"] = s.IssueToken(user, expires), ["TokenExpirationTime"] = expires.ToUnixTimeSeconds(),
                ["Id"] = user.Id.ToString(), ["FullName"] = user.FullName,
            };
        });
        Post(V + "authentication/register", c =>
        {
            string email = c.S("EmailAddress")?.Trim(), password = c.S("Password");
            if (string.IsNullOrWhiteSpace(c.S("FirstName")) || string.IsNullOrWhiteSpace(c.S("LastName"))) return Fail(400, "Name is invalid.", 3);
            if (!Store.IsEmail(email)) return Fail(400, "E-mail address is invalid.", 4);
            if (s.UserByEmail(email) != null) return Fail(409, "Already registered.", 5);
            if (!Store.IsStrongPassword(password)) return Fail(400, "Password is invalid.", 6);
            var user = new User { Email = email, ConfirmCode = Random.Shared.Next(100000, 999999).ToString() };
            user.SetPassword(password);
            SetUserData(user, c.Body);
            s.Users.Add(user);
            s.Mail(email, "confirmregistration", user.ConfirmCode);
            return 2; // EUserRegistrationStatus.Registered
        });
        Post(V + "authentication/confirmregistration", c =>
        {
            var user = s.UserByEmail(c.S("EmailAddress"));
            if (user == null) return Fail(404, "Unknown e-mail address.", 2);
            if (!user.Confirmed && user.ConfirmCode != c.S("Code")) return Fail(400, "Wrong confirmation code.", 4);
            user.Confirmed = true;
            return 1; // EUserChangeStatus.Success
        });
        Post(V + "authentication/unsubscribefromnewsletter", c =>
        {
            var user = c.S("EmailAddress") is string e ? s.UserByEmail(e) : c.User;
            if (user == null) return Fail(404, "Unknown e-mail address.", 2);
            user.Data["SubscribedToNewsletters"] = false;
            return 1;
        });
        Post(V + "authentication/requestnewpassword", c =>
        {
            var email = c.S("EmailAddress");
            if (!Store.IsEmail(email)) return Fail(400, "E-mail address is invalid.", 2);
            var user = s.UserByEmail(email);
            if (user == null) return Fail(404, "Unknown e-mail address.", 2);
            var password = "Pw" + Random.Shared.Next(100000, 999999) + "x";
            user.SetPassword(password);
            s.Mail(user.Email, "newpassword", password);
            return 1;
        });
        Post(V + "authentication/changepassword", c =>
        {
            if (!c.User.CheckPassword(c.S("OldPassword") ?? c.S("Password"))) return Fail(400, "Wrong password.", 3);
            if (!Store.IsStrongPassword(c.S("NewPassword"))) return Fail(400, "New password is invalid.", 3);
            c.User.SetPassword(c.S("NewPassword"));
            return 1;
        }, auth: true);
        Post(V + "authentication/updatedata", c =>
        {
            var email = c.S("EmailAddress")?.Trim();
            if (!string.IsNullOrEmpty(email))
            {
                if (!Store.IsEmail(email) || (s.UserByEmail(email) is User other && other != c.User)) return Fail(400, "E-mail address is invalid.", 2);
                c.User.Email = email;
            }
            var password = c.S("Password");
            if (!string.IsNullOrEmpty(password))
            {
                if (!Store.IsStrongPassword(password)) return Fail(400, "Password is invalid.", 3);
                c.User.SetPassword(password);
            }
            SetUserData(c.User, c.Body);
            return 1;
        }, auth: true);
        Post(V + "authentication/getuser", c =>
        {
            var o = Pick(c.User.Data, "FirstName", "LastName", "DayOfBirth", "Gender", "Country", "Address", "Phone", "SubscribedToNewsletters");
            o["EmailAddress"] = c.User.Email; o["LoginName"] = c.User.Email; o["Id"] = c.User.Id;
            o["SubscribedToNewsletters"] ??= false;
            return o;
        }, auth: true);
        Post(V + "authentication/requestdeleteuser", c =>
        {
            c.User.DeleteCode = Random.Shared.Next(100000, 999999).ToString();
            s.Mail(c.User.Email, "deleteuser", c.User.DeleteCode);
            return 1;
        }, auth: true);
        Post(V + "authentication/deleteuser", c =>
        {
            var user = c.S("EmailAddress") is string e ? s.UserByEmail(e) : c.User;
            if (user?.DeleteCode == null || user.DeleteCode != c.S("Code")) return Fail(404, "No such deletion request.", 4);
            s.RemoveUser(user);
            return 1;
        });

        // ---- radios ----
        JsonObject Radio(JsonNode r) => Pick(r, "Id", "Name", "Slug", "Description", "CoverUrl", "LogoUrl", "BackgroundUrl", "BannerUrl", "PlayIconUrl", "IsActive", "Order");
        IEnumerable<JsonNode> Radios() => s.Items("radios").OrderBy(r => I(r, "Order") ?? 0);
        Post(V + "radio/items/get", c => Arr(Radios().Where(r => B(r, "IsActive") != false).Select(Radio)));
        Post(V + "radio/items/get/all", c => Arr(Radios().Select(Radio)));
        Post(V + "radio/listeningoptions/get", c => Arr(Radios().SelectMany(r => Items(r, "Streams").Select((stream, i) =>
        {
            var option = Pick(stream, "StreamFormat", "StreamType", "Quality", "Uri");
            option["Id"] = Derived($"{G(r, "Id")}/stream/{i}"); option["RadioId"] = G(r, "Id");
            return option;
        }))));
        Post(V + "radio/nowplayingitems/get", c =>
        {
            var ids = Guids(c.Body, "RadioIds");
            var from = T(c.Body, "FromUpdateTime");
            var now = DateTimeOffset.UtcNow;
            var result = new JsonArray();
            foreach (var r in Radios().Where(r => ids == null || ids.Contains(G(r, "Id") ?? Guid.Empty)))
            {
                var tracks = Items(r, "Tracks").ToList();
                if (tracks.Count == 0) continue;
                // The radio plays its tracks in a loop since Epoch; the current one is Position 0, two before and two after.
                var lengths = tracks.Select(t => Math.Max(1, I(t, "Seconds") ?? 180)).ToArray();
                var elapsed = (long)(now - Epoch).TotalSeconds;
                long inLoop = elapsed % lengths.Sum();
                int index = 0;
                while (inLoop >= lengths[index]) inLoop -= lengths[index++];
                var started = Epoch.AddSeconds(elapsed - inLoop);
                if (from != null && started <= from) continue;
                for (int p = -2; p <= 2; p++)
                {
                    var t = Pick(tracks[((index + p) % tracks.Count + tracks.Count) % tracks.Count], "Artist", "Album", "Title", "CoverArtUrl");
                    t["Id"] = Derived($"{G(r, "Id")}/nowplaying/{p}"); t["RadioId"] = G(r, "Id"); t["Position"] = p; t["LastUpdated"] = started.UtcDateTime;
                    result.Add(t);
                }
            }
            return result;
        });

        // ---- playlists ----
        JsonObject Playlist(JsonNode p) => Pick(p, "ItemId", "Slug", "Name", "Description", "Editor", "CategoryId", "Date", "Media");
        int CategoryOrder(JsonNode p) => I(s.Find("playlistCategories", "ItemId", G(p, "CategoryId")), "Order") ?? int.MaxValue;
        Post(V + "playlist/latestitems/get", c => Arr(c.Page(s.Items("playlists").OrderByDescending(p => T(p, "Date"))).Select(Playlist)));
        Post(V + "playlist/categoryitems/get", c => Arr(c.Page(s.Items("playlistCategories").OrderBy(x => I(x, "Order") ?? 0)).Select(x => Pick(x, "ItemId", "Name", "Slug", "Order"))));
        Post(V + "playlist/items/get", c => Arr(c.Page(s.Items("playlists").OrderBy(CategoryOrder).ThenByDescending(p => T(p, "Date"))).Select(Playlist)));
        Post(V + "playlist/item/get", c =>
        {
            var p = s.Find("playlists", "ItemId", c.G("Id"));
            if (p == null) return Fail(404, "No such playlist.");
            var o = Playlist(p);
            o["AudioItems"] = Arr(Items(p, "AudioItems").Select((a, i) =>
            {
                var x = Pick(a, "ItemId", "Artist", "Name", "Album", "ReleaseDate", "Length", "Audio", "Media");
                x["Index"] = i;
                return x;
            }));
            return o;
        });

        // ---- podcasts ----
        JsonObject Episode(JsonNode e)
        {
            var o = Pick(e, "ItemId", "CategoryId", "Slug", "Media", "Name", "Artist", "Audio");
            o["IsVideoAssigned"] = S(e, "VideoUrl") != null;
            return o;
        }
        JsonObject EpisodeAudio(JsonNode e)
        {
            var o = Episode(e);
            foreach (var n in new[] { "Size", "Length", "Date" }) if (e[n] != null) o[n] = e[n].DeepClone();
            return o;
        }
        JsonObject Album(JsonNode a) => Pick(a, "ItemId", "Slug", "Media", "Name", "Artist", "Order");
        IEnumerable<JsonNode> Episodes() => s.Items("podcastEpisodes").OrderByDescending(e => T(e, "Date"));
        Post(V + "podcast/latestitems/get", c => Arr(c.Page(Episodes()).Select(Episode)));
        Post(V + "podcast/categoryitems/get", c => Arr(c.Page(s.Items("podcastCategories").OrderBy(a => I(a, "Order") ?? 0)).Select(Album)));
        Post(V + "podcast/category/get", c =>
        {
            var a = s.Find("podcastCategories", "ItemId", c.G("CategoryId"));
            if (a == null) return Fail(404, "No such podcast category.");
            var o = Pick(a, "ItemId", "Slug", "Media", "Name", "Artist", "Date", "Description");
            o["AudioItems"] = Arr(Episodes().Where(e => G(e, "CategoryId") == G(a, "ItemId")).Select(EpisodeAudio));
            return o;
        });
        Post(V + "podcast/itemsbycategory/get", c =>
        {
            var id = c.G("CategoryId") is Guid g && g != Guid.Empty ? g : G(s.Items("podcastCategories").FirstOrDefault(a => S(a, "Slug") == c.S("Slug")), "ItemId");
            return Arr(c.Page(Episodes().Where(e => id != null && G(e, "CategoryId") == id)).Select(EpisodeAudio));
        });
        Post(V + "podcast/items/get", c => Arr(c.Page(Episodes()).Select(EpisodeAudio)));
        Post(V + "podcast/item/get", c =>
        {
            var e = s.Find("podcastEpisodes", "ItemId", c.G("Id"));
            if (e == null) return Fail(404, "No such podcast.");
            var o = Pick(e, "ItemId", "Slug", "Name", "Description", "Date", "Media", "Audio", "Artist", "Size", "Length", "VideoUrl");
            o["IsAuthenticationRequired"] = B(e, "IsAuthenticationRequired") ?? false;
            return o;
        });
        JsonObject State(Guid id, (double Position, DateTime At) st) => new() { ["PodcastId"] = id, ["Position"] = st.Position, ["LastUpdated"] = st.At };
        Post(V + "podcast/getpodcaststates", c =>
        {
            var ids = Guids(c.Body, "PodcastIds");
            return Arr(c.User.PodcastStates.Where(p => ids == null || ids.Contains(p.Key)).Select(p => State(p.Key, p.Value)));
        }, auth: true);
        Post(V + "podcast/setpodcaststate", c =>
        {
            var id = c.G("PodcastId") ?? Guid.Empty;
            if (s.Find("podcastEpisodes", "ItemId", id) == null) return Fail(404, "No such podcast.");
            var st = (Math.Max(0, D(c.Body, "Position") ?? 0), DateTime.UtcNow);
            c.User.PodcastStates[id] = st;
            c.User.HiddenFromContinue.Remove(id);
            return State(id, st);
        }, auth: true);

        // ---- news ----
        TimeSpan ReadingTime(JsonNode p) => TimeSpan.FromMinutes(Math.Max(1, Math.Ceiling((Text(S(p, "Description")) ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Length / 200.0)));
        bool IsFavorite(User u, int type, Guid? id) => u != null && u.Favorites.Any(f => f.Type == type && f.ContentId == id);
        JsonObject PostItem(JsonNode p, User u)
        {
            var o = Pick(p, "ItemId", "Slug", "Name", "Date", "Media", "AuthorId", "CategoryIds");
            o["Author"] = S(s.Find("authors", "ItemId", G(p, "AuthorId")), "Name");
            o["AverageReadingTime"] = ReadingTime(p).ToString("c");
            o["IsBookmarked"] = IsFavorite(u, 1, G(p, "ItemId"));
            o["IsVideoAssigned"] = S(p, "VideoUrl") != null;
            o["CategoryIds"] ??= new JsonArray();
            return o;
        }
        IEnumerable<JsonNode> Posts() => s.Items("posts").OrderByDescending(p => T(p, "Date"));
        JsonNode PostBy(Call c) => c.G("Id") is Guid id ? s.Find("posts", "ItemId", id) : Posts().FirstOrDefault(p => S(p, "Slug") == c.S("Slug"));
        JsonNode CategoryBy(Call c) => c.G("Id") is Guid id ? s.Find("newsCategories", "ItemId", id) : s.Items("newsCategories").FirstOrDefault(x => S(x, "Slug") == c.S("Slug"));
        Post(V + "news/featuredmusicitems/get", c => Arr(c.Page(Posts().Where(p => B(p, "IsFeaturedMusic") == true)).Select(p => PostItem(p, c.User))));
        Post(V + "news/featureditems/get", c => Arr(c.Page(Posts().Where(p => B(p, "IsFeatured") == true)).Select(p => PostItem(p, c.User))));
        Post(V + "news/relateditems/get", c =>
        {
            var post = PostBy(c);
            var cats = Guids(post, "CategoryIds") ?? new List<Guid>();
            return Arr(c.Page(Posts().Where(p => p != post && post != null)
                .Select(p => (p, shared: (Guids(p, "CategoryIds") ?? new List<Guid>()).Intersect(cats).Count()))
                .Where(x => x.shared > 0).OrderByDescending(x => x.shared).Select(x => x.p)).Select(p => PostItem(p, c.User)));
        });
        Post(V + "news/items/get", c =>
        {
            var cat = c.G("CategoryId") is Guid g && g != Guid.Empty ? g : (Guid?)null;
            return Arr(c.Page(Posts().Where(p => cat == null || (Guids(p, "CategoryIds")?.Contains(cat.Value) ?? false))).Select(p => PostItem(p, c.User)));
        });
        Post(V + "news/item/get", c =>
        {
            var p = PostBy(c);
            if (p == null) return Fail(404, "No such post.");
            var o = Pick(p, "ItemId", "Slug", "Name", "Description", "VideoUrl", "Date", "Media", "BannerMediaWeb", "BannerLink", "BannerLinkWeb", "IsFeatured", "ClubcardMinimumLevel", "ClubcardSendCode");
            o["Author"] = S(s.Find("authors", "ItemId", G(p, "AuthorId")), "Name");
            o["AverageReadingTime"] = ReadingTime(p).ToString("c");
            o["BannerSpecialLink"] = B(p, "BannerSpecialLink") ?? false;
            o["IsPromotion"] = B(p, "IsPromotion") ?? false;
            if (I(p, "ClubcardMinimumLevel") is int min)
            {
                var can = c.User != null && c.User.ClubcardEnabled && Level(c.User).Value >= min;
                o["ClubcardCanRequestSpecialDiscount"] = can;
                if (can && S(p, "ClubcardCouponCode") is string code) o["ClubcardCouponCode"] = code;
            }
            return o;
        });
        JsonObject Category(JsonNode x) => Pick(x, "ItemId", "Name", "Slug", "Media");
        Post(V + "news/categories/get", c => Arr(c.Page(s.Items("newsCategories").Where(x => c.I("Row") == null || I(x, "Row") == c.I("Row"))).Select(Category)));
        Post(V + "news/category/get", c => CategoryBy(c) is JsonNode x ? Category(x) : Fail(404, "No such category."));
        Post(V + "news/authors/get", c => Arr(c.Page(s.Items("authors")).Select(a => Pick(a, "ItemId", "Name", "Slug", "Media"))));

        // ---- promotion ----
        bool Running(JsonNode p) => T(p, "StartDate") is not DateTimeOffset a || a <= DateTimeOffset.UtcNow ? T(p, "EndDate") is not DateTimeOffset b || b >= DateTimeOffset.UtcNow : false;
        Post(V + "promotion/get", c =>
        {
            var p = s.Items("promotions").FirstOrDefault(Running);
            if (p == null) return null;
            var o = Pick(p, "Id", "MediaMobile", "MediaWeb", "LinkMobile", "LinkWeb", "SpecialLink");
            // The app opens the promotion's Id as a news post (the marketing tab's content): the post that presents it.
            if (G(p, "PostId") is Guid post) o["Id"] = post;
            o["IsRegistrationEnabled"] = B(p, "RegistrationEnabled") ?? false;
            return o;
        });
        Post(V + "promotion/registration/register", c =>
        {
            JsonObject r = c.Body.Count > 0 ? c.Body : null;
            if (r == null)
                try { r = JsonNode.Parse(Store.AesDecrypt(c.Raw, s.PromotionPassword), new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject; }
                catch (Exception e) when (e is FormatException or System.Security.Cryptography.CryptographicException or JsonException) { }
            if (r == null) return Fail(400, "The registration could not be decrypted.", 3);
            var id = G(r, "PromotionId");
            var promo = s.Items("promotions").FirstOrDefault(p => G(p, "Id") == id || G(p, "PostId") == id);
            var key = G(promo, "Id") ?? (B(s.Find("posts", "ItemId", id), "IsPromotion") == true ? id : null);
            if (key == null || (promo != null && (!Running(promo) || B(promo, "RegistrationEnabled") != true))) return 3; // Error
            string name = S(r, "Name")?.Trim(), email = S(r, "EmailAddress")?.Trim();
            if (name == null || name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Length < 2) return 4; // FullNameInvalid
            if (!Store.IsEmail(email)) return 5; // EmailAddressInvalid
            if (s.PromotionRegistrations.Any(x => G(x, "PromotionId") == key && string.Equals(S(x, "EmailAddress"), email, StringComparison.OrdinalIgnoreCase))) return 6;
            s.PromotionRegistrations.Add(new JsonObject { ["PromotionId"] = key, ["Name"] = name, ["EmailAddress"] = email, ["EnvironmentData"] = S(r, "EnvironmentData"), ["Date"] = DateTime.UtcNow });
            return 2; // Registered
        });

        // ---- banners ----
        Post(V + "banner/items/get", c =>
        {
            var from = T(c.Body, "FromUpdateTime");
            return Arr(s.Items("banners").Where(b => Running(b) && (from == null || T(b, "LastUpdated") > from)).OrderBy(b => I(b, "Position"))
                .Select(b => Pick(b, "Id", "Position", "StartDate", "EndDate", "Content", "LastUpdated")));
        });
        Post(V + "banner/item/set/action", c =>
        {
            int id = c.I("Id") ?? -1, action = c.I("ActionType") ?? -1;
            if (!s.Items("banners").Any(b => I(b, "Id") == id)) return Fail(404, "No such banner schedule.");
            if (action is not (0 or 1)) return Fail(400, "Unknown action type.");
            s.BannerActions[(id, action)] = s.BannerActions.GetValueOrDefault((id, action)) + 1;
            return new JsonObject { ["Id"] = id, ["Views"] = s.BannerActions.GetValueOrDefault((id, 0)), ["Clicks"] = s.BannerActions.GetValueOrDefault((id, 1)) };
        });

        // ---- favourites (EContentType: Channel, News, Podcasts, PodcastItems, Playlists) ----
        IEnumerable<JsonNode> Favorites(User u, int type) =>
            Enumerable.Reverse(u.Favorites).Where(f => f.Type == type).Select(f => s.Find(ContentKinds[type], ContentIdNames[type], f.ContentId)).Where(x => x != null);
        Post(V + "favorites/get", c =>
        {
            var type = c.I("ContentType"); var ids = Guids(c.Body, "ContentIds");
            return Arr(c.Page(c.User.Favorites.Where(f => (type == null || f.Type == type) && (ids == null || ids.Contains(f.ContentId))))
                .Select(f => new JsonObject { ["Id"] = f.Id, ["UserId"] = c.User.Id, ["ContentId"] = f.ContentId, ["ContentType"] = f.Type }));
        }, auth: true);
        Post(V + "favorites/add", c =>
        {
            var type = c.I("ContentType") ?? -1; var id = c.G("ContentId");
            if (type < 0 || type >= ContentKinds.Length || s.Find(ContentKinds[type], ContentIdNames[type], id) == null) return Fail(404, "No such content.");
            if (!IsFavorite(c.User, type, id)) c.User.Favorites.Add((Guid.NewGuid(), type, id.Value));
            var f = c.User.Favorites.First(x => x.Type == type && x.ContentId == id);
            return new JsonObject { ["Id"] = f.Id, ["UserId"] = c.User.Id, ["ContentId"] = f.ContentId, ["ContentType"] = f.Type };
        }, auth: true);
        Post(V + "favorites/remove", c =>
        {
            var type = c.I("ContentType"); var id = c.G("ContentId");
            return new JsonObject { ["Removed"] = c.User.Favorites.RemoveAll(f => f.Type == type && f.ContentId == id) };
        }, auth: true);
        Post(V + "favorites/radio/items/get", c => Arr(c.Page(Favorites(c.User, 0)).Select(Radio)), auth: true);
        Post(V + "favorites/news/items/get", c => Arr(c.Page(Favorites(c.User, 1)).Select(p => PostItem(p, c.User))), auth: true);
        Post(V + "favorites/podcast/categories/get", c => Arr(c.Page(Favorites(c.User, 2)).Select(Album)), auth: true);
        Post(V + "favorites/podcast/items/get", c => Arr(c.Page(Favorites(c.User, 3)).Select(EpisodeAudio)), auth: true);
        Post(V + "favorites/playlist/items/get", c => Arr(c.Page(Favorites(c.User, 4)).Select(Playlist)), auth: true);
        Post(V + "favorites/podcast/continuelistening/get", c => Arr(c.Page(c.User.PodcastStates
            .Where(p => !c.User.HiddenFromContinue.Contains(p.Key) && p.Value.Position > 0).OrderByDescending(p => p.Value.At)
            .Select(p => s.Find("podcastEpisodes", "ItemId", p.Key))
            .Where(e => e != null && (Span(e, "Length") is not TimeSpan l || c.User.PodcastStates[G(e, "ItemId").Value].Position < l.TotalSeconds)))
            .Select(EpisodeAudio)), auth: true);
        Post(V + "favorites/podcast/continuelistening/remove", c =>
        {
            var id = c.G("ContentId") ?? Guid.Empty;
            return new JsonObject { ["ContentId"] = id, ["Removed"] = c.User.PodcastStates.ContainsKey(id) && c.User.HiddenFromContinue.Add(id) };
        }, auth: true);

        // ---- poll ----
        JsonNode PollFor(Call c) => c.G("ContentId") is Guid id ? s.Find("polls", "Id", id)
            : s.Items("polls").Where(p => B(p, "IsActive") != false && T(p, "ValidFrom") <= DateTimeOffset.UtcNow && T(p, "ValidTo") >= DateTimeOffset.UtcNow)
                .OrderByDescending(p => T(p, "ValidFrom")).FirstOrDefault();
        JsonObject Poll(JsonNode p, bool formatted)
        {
            var o = Pick(p, "Id", "NavigationName", "NavigationIcon", "PollTypeId", "Name", "Description", "ImageUrl", "ValidFrom", "ValidTo", "IsActive");
            if (!formatted && o["Description"] != null) o["Description"] = Text(S(p, "Description"));
            var questions = Items(p, "Questions").OrderBy(q => I(q, "Order") ?? 0).ToList();
            o["Questions"] = Arr(questions.Select(q => Pick(q, "Id", "Name", "Audio", "Order")));
            o["Answers"] = Arr(Items(p, "Answers").OrderBy(a => questions.FindIndex(q => G(q, "Id") == G(a, "QuestionId"))).ThenBy(a => I(a, "Order") ?? 0).Select(a =>
            {
                var x = Pick(a, "Id", "QuestionId", "Name", "ImageUrl", "PostId", "Audio", "Order");
                if (S(s.Find("posts", "ItemId", G(a, "PostId")), "Slug") is string slug) x["PostSlug"] = slug;
                x["Votes"] = s.Votes.GetValueOrDefault((G(p, "Id").Value, G(a, "QuestionId").Value, G(a, "Id").Value));
                return x;
            }));
            return o;
        }
        Post(V + "poll/latest/get", c => PollFor(c) is JsonNode p ? Poll(p, J.B(c.Body, "WithFormatting") == true) : null);
        Post(V + "poll/item/get", c => PollFor(c) is JsonNode p ? Poll(p, J.B(c.Body, "WithFormatting") == true) : Fail(404, "No such poll."));
        Post(V + "poll/item/get/navigation", c => PollFor(c) is JsonNode p ? Pick(p, "Id", "NavigationName", "NavigationIcon") : null);
        Post(V + "poll/state/get", c =>
        {
            var user = c.User ?? (c.S("EmailAddress") is string e ? s.UserByEmail(e) : null);
            return user != null && c.G("PollId") is Guid id && user.VotedPolls.Contains(id);
        });
        Post(V + "poll/result/set", c =>
        {
            var p = s.Find("polls", "Id", c.G("PollId"));
            if (p == null) return Fail(404, "No such poll.");
            var id = G(p, "Id").Value;
            if (c.User.VotedPolls.Contains(id)) return Fail(406, "Already voted.");
            if (B(p, "IsActive") == false || T(p, "ValidTo") < DateTimeOffset.UtcNow || T(p, "ValidFrom") > DateTimeOffset.UtcNow) return Fail(400, "The poll is closed.");
            var answers = Items(c.Body, "Answers").Select(a => (Q: G(a, "QuestionId") ?? Guid.Empty, A: G(a, "AnswerId") ?? Guid.Empty)).ToList();
            var questions = Items(p, "Questions").Select(q => G(q, "Id").Value).ToList();
            if (answers.Count != questions.Count || answers.Select(a => a.Q).Distinct().Count() != questions.Count
                || answers.Any(a => !Items(p, "Answers").Any(x => G(x, "Id") == a.A && G(x, "QuestionId") == a.Q)))
                return Fail(400, "Each question needs one of its answers.");
            foreach (var a in answers) s.Votes[(id, a.Q, a.A)] = s.Votes.GetValueOrDefault((id, a.Q, a.A)) + 1;
            c.User.VotedPolls.Add(id);
            return new JsonObject
            {
                ["PollId"] = id,
                ["Results"] = Arr(Items(p, "Answers").Select(a => new JsonObject
                { ["QuestionId"] = G(a, "QuestionId"), ["AnswerId"] = G(a, "Id"), ["Votes"] = s.Votes.GetValueOrDefault((id, G(a, "QuestionId").Value, G(a, "Id").Value)) })),
            };
        }, auth: true);

        // ---- clubcard ----
        // Levels by listening time: the highest level whose MinDurationToListenInMinutes the user's total reaches.
        List<(string Key, int Value, int? Seconds, JsonNode Info)> Levels() => (s.Seed["clubcardLevels"] as JsonObject ?? new JsonObject())
            .Where(l => LevelValue.ContainsKey(l.Key)).Select(l => (l.Key, LevelValue[l.Key], I(l.Value, "MinDurationToListenInMinutes") * 60, l.Value)).OrderBy(l => l.Item2).ToList();
        (string Key, int Value, int? Seconds, JsonNode Info) Level(User u) =>
            Levels().Where(l => l.Seconds != null && l.Seconds <= u.ListeningSeconds).DefaultIfEmpty(Levels().FirstOrDefault()).Last();
        Post(V + "clubcard/state/get", c => c.User.ClubcardEnabled, auth: true);
        Post(V + "clubcard/state/set", c =>
        {
            c.User.ClubcardEnabled = true;
            c.User.CardCode ??= "GB" + (BitConverter.ToUInt64(c.User.Id.ToByteArray(), 0) % 10_000_000_000UL).ToString("D10");
            return true;
        }, auth: true);
        Post(V + "clubcard/card/get", c =>
        {
            var level = Level(c.User);
            var next = Levels().FirstOrDefault(l => l.Value > level.Value && l.Seconds != null);
            var o = Pick(level.Info, "FrontImageUrl", "BackImageUrl");
            if (c.User.ClubcardEnabled) o["Galbeno"] = c.User.CardCode;
            o["ListeningTime"] = c.User.ListeningSeconds;
            o["ListeningTimeForActualLevel"] = level.Seconds ?? 0;
            if (next.Key != null) o["ListeningTimeToAchieveNextLevel"] = next.Seconds;
            if (level.Seconds != null) o["ListeningTimeToKeepActualLevel"] = level.Seconds;
            o["CardLevel"] = level.Value;
            o["LevelColor"] = S(level.Info, "Color");
            return o;
        }, auth: true);
        Post(V + "clubcard/levels/get", c =>
        {
            var o = new JsonObject();
            foreach (var l in Levels()) o[l.Key] = Pick(l.Info, "Name", "ExpireInDays", "MinDurationToListenInMinutes", "Color");
            return o;
        });
        Post(V + "clubcard/specialdiscounts/get", c => Arr(c.Page(s.Items("specialDiscounts").OrderByDescending(d => B(d, "IsFeatured") == true)).Select(d =>
        {
            var o = Pick(d, "Id", "Slug", "Name", "Description", "MediaMobile", "MediaWeb", "VideoUrl", "IsFeatured", "ClubcardMinimumLevel", "ClubcardSendCode");
            var id = G(d, "Id").Value;
            int status = c.User == null || !c.User.ClubcardEnabled ? -1 : c.User.Coupons.ContainsKey(id) ? 2 : Level(c.User).Value < (I(d, "ClubcardMinimumLevel") ?? 0) ? 1 : 0;
            o["Status"] = status;
            if (status is 0 or 2 && S(d, "ClubcardCouponCode") is string code) o["ClubcardCouponCode"] = code;
            if (status == 2 && c.User.Coupons[id] is string used) o["Code"] = used;
            return o;
        })));
        Post(V + "clubcard/specialDiscounts/accept", c =>
        {
            var d = s.Find("specialDiscounts", "Id", c.G("CouponId"));
            if (d == null) return Fail(404, "No such special discount.");
            var id = G(d, "Id").Value;
            if (!c.User.ClubcardEnabled) return Fail(403, "The clubcard is not enabled.");
            if (!c.User.Coupons.ContainsKey(id))
            {
                if (Level(c.User).Value < (I(d, "ClubcardMinimumLevel") ?? 0)) return Fail(403, "The card level is too low.");
                c.User.Coupons[id] = B(d, "ClubcardSendCode") == true ? c.S("Code") ?? S(d, "ClubcardCouponCode") ?? c.User.CardCode : c.S("Code");
            }
            return new JsonObject { ["CouponId"] = id, ["Code"] = c.User.Coupons[id], ["Status"] = 2 };
        }, auth: true);
        JsonObject Partner(JsonNode p) => Pick(p, "Id", "Name", "Media", "Description", "Address", "DiscountByLevel", "Category");
        Post(V + "clubcard/partners/get", c =>
        {
            string city = c.S("City"), category = c.S("Category");
            return Arr(c.Page(s.Items("partners").Where(p => (string.IsNullOrEmpty(city) || string.Equals(S(p["Address"], "City"), city, StringComparison.OrdinalIgnoreCase))
                && (string.IsNullOrEmpty(category) || string.Equals(S(p, "Category"), category, StringComparison.OrdinalIgnoreCase))).OrderBy(p => S(p, "Name"))).Select(Partner));
        });
        Post(V + "clubcard/partners/cities/get", c => s.Items("partners").Select(p => S(p["Address"], "City")).Where(x => x != null).Distinct().Order().ToList());
        Post(V + "clubcard/partners/categories/get", c => s.Items("partners").Select(p => S(p, "Category")).Where(x => x != null).Distinct().Order().ToList());

        // ---- listening statistics (ListeningStatisticsContentType: Radio, Radiovision, Podcast, Playlist) ----
        Post(V + "listeningstatistics/listeningTime/get", c => c.User.ListeningSeconds, auth: true);
        Post(V + "listeningstatistics/statistic/update", c =>
        {
            var type = c.I("ContentType") ?? 0; var id = c.G("ContentId");
            var kind = type switch { 0 or 1 => "radios", 2 => "podcastEpisodes", 3 => "playlists", _ => null };
            var known = kind != null && s.Find(kind, kind == "radios" ? "Id" : "ItemId", id) != null;
            if (known)
            {
                // Each update stands for one period of the app's statistics timer (ListeningIntervalSeconds, 60 by default).
                c.User.ListeningSeconds += s.ListeningIntervalSeconds;
                var key = $"{type}/{id}";
                c.User.ListeningByContent[key] = c.User.ListeningByContent.GetValueOrDefault(key) + s.ListeningIntervalSeconds;
            }
            return new JsonObject { ["Counted"] = known, ["ListeningTime"] = c.User.ListeningSeconds };
        }, auth: true);
    }

    static void SetUserData(User user, JsonObject body)
    {
        foreach (var f in new[] { "FirstName", "LastName" })
            if (!string.IsNullOrWhiteSpace(S(body, f))) user.Data[f] = S(body, f).Trim();
        foreach (var f in new[] { "DayOfBirth", "Gender", "Country", "Address", "Phone", "SubscribedToNewsletters" })
            if (body.ContainsKey(f)) user.Data[f] = body[f]?.DeepClone();
    }
}
