// Stand-in for FFImageLoading's ImageService, Configuration, MD5 helper and disk cache: the configured
// service; the disk cache is a folder of files named by key.
using System;
using System.IO;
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
    }

    public class ImageService
    {
        private static readonly Lazy<ImageService> instance = new Lazy<ImageService>(() => new ImageService());

        public static ImageService Instance => instance.Value;

        /// <summary>The default configuration.</summary>
        public Configuration Config { get; } = new Configuration();
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public MD5Helper MD5Helper { get; } = new MD5Helper();

        public SimpleDiskCache DiskCache { get; } = new SimpleDiskCache(Path.Combine(Path.GetTempPath(), "FFImageLoading"));
    }
}

namespace FFImageLoading.Helpers
{
    /// <summary>Hex MD5 of the UTF-8 bytes of a string (cache keys).</summary>
    public class MD5Helper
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
    /// <summary>A folder holding one file per key.</summary>
    public class SimpleDiskCache
    {
        private readonly string folder;

        public SimpleDiskCache(string folder) => this.folder = folder;

        public Task<Stream> TryGetStreamAsync(string key)
        {
            var path = Path.Combine(folder, key);
            return Task.FromResult<Stream>(File.Exists(path) ? File.OpenRead(path) : null);
        }
    }
}
