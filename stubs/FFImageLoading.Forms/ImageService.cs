// Stand-in for FFImageLoading's ImageService, Configuration, MD5 helper and disk cache: the configured
// service; the disk cache is a folder of files named by key.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Helpers;

namespace FFImageLoading
{
    /// <summary>Keeps members of the marked type from being linked away (nothing links here).</summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;

        public bool Conditional;
    }

    public class ImageService
    {
        private static readonly Lazy<ImageService> instance = new Lazy<ImageService>(() => new ImageService());
        private Configuration config;

        public static ImageService Instance => instance.Value;

        /// <summary>The configuration given to Initialize, or the default one.</summary>
        public Configuration Config => config ??= new Configuration();

        public void Initialize(Configuration configuration)
        {
            config = configuration ?? new Configuration();
        }
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public Configuration()
        {
            MD5Helper = new MD5Helper();
            DiskCache = new SimpleDiskCache(Path.Combine(Path.GetTempPath(), "FFImageLoading"));
        }

        public IMD5Helper MD5Helper { get; set; }

        public IDiskCache DiskCache { get; set; }
    }
}

namespace FFImageLoading.Helpers
{
    public interface IMD5Helper
    {
        string MD5(string input);
    }

    /// <summary>Hex MD5 of the UTF-8 bytes of a string (cache keys).</summary>
    public class MD5Helper : IMD5Helper
    {
        public string MD5(string input)
        {
            using var md5 = System.Security.Cryptography.MD5.Create();
            var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? string.Empty));
            var text = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
                text.Append(b.ToString("x2"));
            return text.ToString();
        }
    }
}

namespace FFImageLoading.Cache
{
    public interface IDiskCache
    {
        Task<Stream> TryGetStreamAsync(string key);
    }

    /// <summary>A folder holding one file per key.</summary>
    public class SimpleDiskCache : IDiskCache
    {
        private readonly string folder;

        public SimpleDiskCache(string folder) => this.folder = folder;

        public string Folder => folder;

        public Task<Stream> TryGetStreamAsync(string key)
        {
            var path = Path.Combine(folder, key);
            return Task.FromResult<Stream>(File.Exists(path) ? File.OpenRead(path) : null);
        }
    }
}
