/*
 * Builds deterministic Guids from text by MD5-hashing it, so the same input always yields the same
 * Guid.
 */
using System;
using System.Collections.Generic;
using Common.Constants;
using Xamarin.Forms.Internals;

namespace Common.Utils
{
    [Preserve(AllMembers = true)]
    public static class IdentifierHelper
    {
        /// <summary>
        /// The position is offset by 10 before hashing. For example, position 0 with a given radio
        /// id hashes that id's string followed by "10". Position -10 gives 0, so it returns
        /// Guid.Empty.
        /// </summary>
        public static Guid GetNowPlayingIdentifier(int position, Guid radioId)
        {
            return GuidFunctions.GetFixedGuid(10 + position, radioId.ToString()).GetValueOrDefault();
        }
    }

    [Preserve(AllMembers = true)]
    public static class GuidFunctions
    {
        public static Guid? GetFixedGuid(this int input, string type)
        {
            // Zero is treated as no value and returns null, before any hashing happens.
            if (input.Equals(0))
                return null;
            // The key is the type text with the number appended, so "abc" and 5 hash "abc5".
            return GetFixedGuid(type + input);
        }
        
        public static Guid? GetFixedGuid(this string input)
        {
            // Null, empty or whitespace-only input returns null rather than a hash.
            if (string.IsNullOrWhiteSpace(input))
                return default;
            
                using (var provider = System.Security.Cryptography.MD5.Create())
                {
                    // MD5 produces 16 bytes, which is the exact length the Guid byte-array
                    // constructor requires. The bytes come from Encoding.Default, so they can
                    // differ between platforms.
                    return new Guid(provider.ComputeHash(System.Text.Encoding.Default.GetBytes(input)));
                }

          
        }
    }
}
