// Stand-in for the station's REST server: the seed data, the in-memory state and the JSON helpers of stubs/ApiServer.
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ApiServer;

/// <summary>A registered user with everything the server keeps for them.</summary>
public sealed class User
{
    public Guid Id = Guid.NewGuid();
    public string Email, ConfirmCode, DeleteCode, CardCode;
    public byte[] Salt = RandomNumberGenerator.GetBytes(16), PasswordHash;
    public bool Confirmed, ClubcardEnabled;
    /// <summary>FirstName, LastName, DayOfBirth, Gender, Country, Address, Phone, SubscribedToNewsletters as the app sends them.</summary>
    public JsonObject Data = new();
    public Dictionary<Guid, string> Coupons = new();
    public int ListeningSeconds;
    public Dictionary<string, int> ListeningByContent = new();
    public List<(Guid Id, int Type, Guid ContentId)> Favorites = new();
    public Dictionary<Guid, (double Position, DateTime At)> PodcastStates = new();
    public HashSet<Guid> HiddenFromContinue = new();
    public HashSet<Guid> VotedPolls = new();

    public void SetPassword(string password) => PasswordHash = Hash(password);
    public bool CheckPassword(string password) => password != null && CryptographicOperations.FixedTimeEquals(Hash(password), PasswordHash);
    byte[] Hash(string password) => Rfc2898DeriveBytes.Pbkdf2(password, Salt, 1000, HashAlgorithmName.SHA256, 32);
    public string FullName => $"{J.S(Data, "FirstName")} {J.S(Data, "LastName")}".Trim();
}

/// <summary>Seed data plus the state kept while the server runs. Every handler runs under <see cref="Gate"/>.</summary>
public sealed class Store
{
    public readonly object Gate = new();
    public readonly JsonObject Seed;
    public readonly List<User> Users = new();
    public readonly Dictionary<string, (Guid UserId, DateTimeOffset Expires)> Tokens = new();
    public readonly Dictionary<(Guid Poll, Guid Question, Guid Answer), int> Votes = new();
    public readonly List<JsonObject> PromotionRegistrations = new();
    public readonly Dictionary<(int Id, int Action), int> BannerActions = new();
    /// <summary>Mails the real server would send (confirmation, new password, deletion codes); readable at GET /_stub/outbox.</summary>
    public readonly List<JsonObject> Outbox = new();
    public readonly string PromotionPassword, ClientId;
    public readonly bool RequireConfirmation;
    public readonly int ListeningIntervalSeconds;

    public Store(IConfiguration config)
    {
        var path = config["Seed"];
        string text;
        if (!string.IsNullOrEmpty(path)) text = File.ReadAllText(path);
        else
        {
            using var s = typeof(Store).Assembly.GetManifestResourceStream("ApiServer.seed.json");
            text = new StreamReader(s).ReadToEnd();
        }
        Seed = JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true },
            new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).AsObject();
        // The app's ConstantsSystem.promotionPassword is the default; set PromotionPassword (setting or environment) to change it.
        PromotionPassword = config["PromotionPassword"] ?? "PROMOTION_PASSWORD_PLACEHOLDER";
        ClientId = config["ClientId"] ?? "dotnetifydemo";
        RequireConfirmation = bool.TryParse(config["RequireConfirmation"], out var rc) && rc;
        ListeningIntervalSeconds = int.TryParse(config["ListeningIntervalSeconds"], out var li) ? li : 60;
        foreach (var u in Items("users"))
        {
            var user = new User { Id = J.G(u, "Id") ?? Guid.NewGuid(), Email = J.S(u, "EmailAddress"), Confirmed = J.B(u, "Confirmed") ?? true };
            user.SetPassword(J.S(u, "Password"));
            foreach (var f in new[] { "FirstName", "LastName", "DayOfBirth", "Gender", "Country", "Address", "Phone", "SubscribedToNewsletters" })
                if (u[f] != null) user.Data[f] = u[f].DeepClone();
            Users.Add(user);
        }
    }

    public IEnumerable<JsonNode> Items(string kind) => Seed[kind] as JsonArray ?? new JsonArray();
    public JsonNode Find(string kind, string idName, Guid? id) => id == null ? null : Items(kind).FirstOrDefault(x => J.G(x, idName) == id);
    public User UserByEmail(string email) => Users.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

    public string IssueToken(User user, DateTimeOffset expires)
    {
        var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        Tokens[token] = (user.Id, expires);
        return token;
    }

    public User UserByToken(string token)
    {
        if (token == null || !Tokens.TryGetValue(token, out var t)) return null;
        if (t.Expires <= DateTimeOffset.UtcNow) { Tokens.Remove(token); return null; }
        return Users.FirstOrDefault(u => u.Id == t.UserId);
    }

    public void RemoveUser(User user)
    {
        Users.Remove(user);
        foreach (var k in Tokens.Where(t => t.Value.UserId == user.Id).Select(t => t.Key).ToList()) Tokens.Remove(k);
    }

    public void Mail(string to, string subject, string code)
    {
        Outbox.Add(new JsonObject { ["To"] = to, ["Subject"] = subject, ["Code"] = code, ["Date"] = DateTime.UtcNow });
        Console.WriteLine($"[mail] {to}: {subject}: {code}");
    }

    /// <summary>The inverse of the app's EncryptDecryptUtils.AES_Encrypt: key and IV by PBKDF2-SHA1 (1000 rounds, 8 zero bytes of salt) from SHA-256 of the password, AES-256-CBC, Base64.</summary>
    public static string AesDecrypt(string base64, string password)
    {
        var derived = Rfc2898DeriveBytes.Pbkdf2(SHA256.HashData(Encoding.UTF8.GetBytes(password)), new byte[8], 1000, HashAlgorithmName.SHA1, 48);
        using var aes = Aes.Create();
        aes.Key = derived[..32];
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(base64.Trim()), derived[32..], PaddingMode.PKCS7));
    }

    public static bool IsEmail(string value)
    {
        try { return !string.IsNullOrWhiteSpace(value) && new MailAddress(value).Address == value; } catch { return false; }
    }

    public static bool IsStrongPassword(string value) => value != null && Regex.IsMatch(value, "^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9]).{8,}$");
}

/// <summary>Reading and building the JSON the app's Newtonsoft models use (names as the C# properties).</summary>
public static class J
{
    public static string S(JsonNode n, string p) => n?[p] is JsonValue v ? (v.TryGetValue<string>(out var s) ? s : v.ToJsonString()) : null;
    public static Guid? G(JsonNode n, string p) => n?[p] is JsonValue v && (v.TryGetValue<Guid>(out var g) || (v.TryGetValue<string>(out var s) && Guid.TryParse(s, out g))) ? g : null;
    public static int? I(JsonNode n, string p) => n?[p] is JsonValue v && v.TryGetValue<double>(out var d) ? (int)Math.Clamp(d, int.MinValue, int.MaxValue) : null;
    public static double? D(JsonNode n, string p) => n?[p] is JsonValue v && v.TryGetValue<double>(out var d) ? d : null;
    public static bool? B(JsonNode n, string p) => n?[p] is JsonValue v && v.TryGetValue<bool>(out var b) ? b : null;
    public static DateTimeOffset? T(JsonNode n, string p) => n?[p] is JsonValue v && (v.TryGetValue<DateTimeOffset>(out var t) || (v.TryGetValue<string>(out var s) && DateTimeOffset.TryParse(s, out t))) ? t : null;
    public static TimeSpan? Span(JsonNode n, string p) => TimeSpan.TryParse(S(n, p), out var t) ? t : null;
    public static List<Guid> Guids(JsonNode n, string p) => n?[p] is JsonArray a ? a.Select(x => x is JsonValue v && Guid.TryParse(v.TryGetValue<string>(out var s) ? s : v.ToJsonString().Trim('"'), out var g) ? g : Guid.Empty).ToList() : null;
    public static IEnumerable<JsonNode> Items(JsonNode n, string p) => n?[p] as JsonArray ?? new JsonArray();

    /// <summary>A new object with the named properties of <paramref name="src"/> that are present.</summary>
    public static JsonObject Pick(JsonNode src, params string[] names)
    {
        var o = new JsonObject();
        foreach (var name in names) if (src?[name] is JsonNode v) o[name] = v.DeepClone();
        return o;
    }

    public static JsonArray Arr(IEnumerable<JsonNode> items) => new(items.ToArray());
    public static string Text(string html) => html == null ? null : System.Net.WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", "")).Trim();
    public static Guid Derived(string key) => new(MD5.HashData(Encoding.UTF8.GetBytes(key)));
}
