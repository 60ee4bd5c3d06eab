/*
 * Holds string extension helpers for display formatting, HTML cleanup, fuzzy comparison, URL
 * handling, input validation, slugs and monograms. CalculateSimilarity builds on
 * ComputeLevenshteinDistance, GenerateSlug on RemoveDiacritics, and GetEmbeddableVideoUrl on
 * GetEncodedUrl.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xamarin.Forms.Internals;

namespace Common.Utils
{
    [Preserve(AllMembers = true)]
    public static class StringUtils
    {
        private static Regex regexNameCheck = new Regex(@"^(\b[A-Za-z]*\b\s+\b[A-Za-z]*\b+\.[A-Za-z])$", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.IgnorePatternWhitespace);

        public static string ToHumanReadableSpeed(this long bytes)
        {
            double doubleBytes = bytes;
            var units_index = -1;
            string[] unitName = new string[] { "kb/s", "Mb/s", "Gb/s", "Tb/s", "Pb/s", "Eb/s", "Zb/s", "Yb/s" };

            // At least one division by 1024 always runs, so kilo is the smallest unit: 1,572,864
            // becomes 1536 and then 1.5, printing "1.5 Mb/s". Zero and negatives print as 0.1, and
            // long.MaxValue stops at index 5.
            do
            {
                doubleBytes /= 1024;
                units_index++;
            } while (doubleBytes > 1024);

            return $"{Math.Round(Math.Max(doubleBytes, 0.1), 1)} {unitName[units_index]}";
        }

        public static string ToHumanReadableSize(this long bytes)
        {
            double doubleBytes = bytes;
            var units_index = -1;
            string[] unitName = new string[] { "kB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

            // Uses the same scaling as ToHumanReadableSpeed, rounded to two places: 1536 bytes
            // gives "1.5 kB" and 500 bytes gives "0.49 kB".
            do
            {
                doubleBytes /= 1024;
                units_index++;
            } while (doubleBytes > 1024);

            return $"{Math.Round(Math.Max(doubleBytes, 0.1), 2)} {unitName[units_index]}";
        }

        public static string Left(this string input, int count)
        {
            // "abcdef".Left(3) is "abc" and "ab".Left(3) is "ab"; input must be non-null and count
            // non-negative.
            return input.Substring(0, Math.Min(input.Length, count));
        }

        public static TimeSpan EstimateTimeToRead(this string text)
        {
            if (text == null)
            {
                return new TimeSpan();
            }

            // Counts words by single spaces at 140 words per minute, so 280 words give two minutes
            // and an empty string still counts as one word.
            return TimeSpan.FromMinutes((double)text.Split(" ").Length / 140);
        }

        public static string GetPlainTextFromHTML(this string html)
        {
            // Tags are stripped before entities are decoded, so encoded markup such as &lt;b&gt;
            // survives as literal text; (.|\n) lets a tag span line breaks.
            var plainText = WebUtility.HtmlDecode(Regex.Replace(html, "<(.|\\n)*?>", ""));

            while (plainText.Contains("\r\n\r\n\r\n")) plainText = plainText.Replace("\r\n\r\n\r\n", "\r\n\r\n");
            while (plainText.Contains("\n\n\n")) plainText = plainText.Replace("\n\n\n", "\n\n");
            while (plainText.Contains("\r\r\r")) plainText = plainText.Replace("\r\r\r", "\r\r");
            while (plainText.Contains("\t")) plainText = plainText.Replace("\t", string.Empty);

            return plainText.Trim('\n').Trim('\r');
        }

        public static int ComputeLevenshteinDistance(this string source, string target)
        {
            // A null on either side yields 0, the same as for equal strings.
            if (source == null || target == null) return 0;
            if (source == target) return 0;

            int sourceLength = source.Length;
            int targetLength = target.Length;

            if (sourceLength == 0)
                return targetLength;

            if (targetLength == 0)
                return sourceLength;

            var distance = new int[sourceLength + 1, targetLength + 1];

            // Row 0 and column 0 hold the cost of turning a prefix into the empty string, which is
            // its length.
            for (var i = 0; i <= sourceLength; distance[i, 0] = i++) ;
            for (var j = 0; j <= targetLength; distance[0, j] = j++) ;

            for (var i = 1; i <= sourceLength; i++)
            {
                for (var j = 1; j <= targetLength; j++)
                {
                    var cost = (target[j - 1] == source[i - 1]) ? 0 : 1;

                    // Each cell takes the cheapest of deletion, insertion or substitution, so
                    // "kitten" to "sitting" ends at 3.
                    distance[i, j] = Math.Min(Math.Min(distance[i - 1, j] + 1, distance[i, j - 1] + 1), distance[i - 1, j - 1] + cost);
                }
            }

            return distance[sourceLength, targetLength];
        }

        public static double CalculateSimilarity(this string source, string target)
        {
            // Empty input gives 0 even when both sides are empty, because this check comes before
            // the equality test.
            if ((source == null || target == null) || (source.Length == 0 || target.Length == 0)) return 0;
            if (source == target) return 1;

            var stepsToSame = source.ComputeLevenshteinDistance(target);
            // Normalizes the distance by the longer length: "kitten" against "sitting" gives 1 -
            // 3/7, about 0.571.
            return (1.0 - ((double)stepsToSame / Math.Max(source.Length, target.Length)));
        }

        public static string GetEncodedUrl(this string url, bool convertHttps = true)
        {
            if (!string.IsNullOrWhiteSpace(url))
            {
                if (convertHttps)
                {
                    url = url.Replace("http://", "https://");
                }
                return HttpUtility.UrlPathEncode(url);
            }

            return null;
        }

        public static string GetEmbeddableVideoUrl(this string videoUrl)
        {
            // Short youtu.be links become the watch form so the later watch?v= to embed/ swap
            // handles both; text after the first & is dropped, so watch?v=ID&t=30 ends as
            // embed/ID.
            videoUrl = videoUrl?.Replace("youtu.be/", "youtube.com/watch?v=");

            if (!string.IsNullOrWhiteSpace(videoUrl) && videoUrl.Contains("youtube"))
            {
                videoUrl = videoUrl.GetEncodedUrl();

                videoUrl = videoUrl?.Replace("watch?v=", "embed/");

                if (videoUrl?.Contains("&") == true)
                {
                    videoUrl = videoUrl.Split("&")[0];
                }

                return videoUrl;
            }

            return null;
        }

        public static bool IsFullNameValid(this string fullName)
        {
            // Return true if name is not empty, otherwise false
            return !string.IsNullOrWhiteSpace(fullName);
        }

        public static bool IsNameValid(this string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.Length > 0;
        }

        public static bool IsEmailAddressValid(this string emailAddress)
        {
            try
            {
                if (emailAddress != null)
                {
                    var email = new MailAddress(emailAddress);
                    // Requiring the parsed address to equal the input rejects display-name forms;
                    // parse errors land in the catch and return false.
                    return email.Address == emailAddress;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// "Café_au lait - Special!" becomes "cafe au lait-special" and then
        /// "cafe-au-lait-special"; trimming after the 45-character cut stops a trailing hyphen from
        /// appearing.
        /// </summary>
        public static string GenerateSlug(this string text)
        {
            if (text == null)
            {
                return string.Empty;
            }

            // GET rid of diacritics and set to lower case
            var str = RemoveDiacritics(text.Replace("_", " ").Replace(" - ", "-").Trim()).ToLower();
            // REMOVE any invalid chars
            str = Regex.Replace(str, "[^a-z0-9\\s-]", "");
            // COLLAPSE white space and trim
            str = Regex.Replace(str, "\\s+", " ").Trim();
            // CUT string in into 45 chars
            str = str.Substring(0, str.Length <= 45 ? str.Length : 45).Trim();
            // CONVERT spaces to hyphens
            str = Regex.Replace(str, "\\s", "-");

            return str;
        }

        public static string RemoveDiacritics(this string text)
        {
            // FormD splits é into e plus a combining acute; dropping NonSpacingMark characters and
            // recomposing with FormC leaves the base letters.
            var normalizedString = text.Normalize(NormalizationForm.FormD);
            var stringBuilder = new StringBuilder();

            foreach (var c in normalizedString)
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark) stringBuilder.Append(c);
            }

            return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
        }

        public static string GetMonogram(this string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return string.Empty;
            }


            // Every non-empty part contributes its uppercased first letter: "ann marie, smith"
            // gives "AMS".
            var fullNameArray = name.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);

            var monogram = "";

            foreach (var value in fullNameArray)
            {
                monogram += value.Substring(0, 1).ToUpper();
            }

            return monogram;
        }

        public static string CapitalizeFirstLetter(this string content)
        {
            if (content == null || content.Length == 0)
                return content;
            if (content.Length > 1)
                return char.ToUpper(content[0]) + content.Substring(1).ToLower();
            return char.ToUpper(content[0]).ToString();
        }
    }
}
