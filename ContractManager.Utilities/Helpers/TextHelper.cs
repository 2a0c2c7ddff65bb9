using System.Globalization;
using System.Text;

namespace ContractManager.Utilities.Helpers
{
    public static class TextHelper
    {
        private const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        private const string Key = "c0ntr4ctM4n4g3rS3ss10nK3y";

        /// <summary>
        /// Symmetric: the same call hides a token for the _gh_sess cookie and reads the cookie
        /// back, EncryptDecrypt(EncryptDecrypt(x)) == x. Each letter or digit is mirrored within
        /// the alphabet around a point set by the key at its position; other characters (the
        /// dashes of a GUID) stay as they are. The output keeps the input's length and is a valid
        /// cookie value.
        /// </summary>
        public static string EncryptDecrypt(string text)
        {
            var alphabetLength = Alphabet.Length;
            var result = new StringBuilder(text.Length);
            for (var i = 0; i < text.Length; i++)
            {
                var index = Alphabet.IndexOf(text[i]);
                if (index < 0)
                {
                    result.Append(text[i]);
                    continue;
                }
                var keyIndex = Alphabet.IndexOf(Key[i % Key.Length]);
                result.Append(Alphabet[(keyIndex - index + alphabetLength) % alphabetLength]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Capitalises each word of a name: "JOHN smith" gives "John Smith".
        /// </summary>
        public static string ToPascalCase(this string text)
        {
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
        }
    }
}
