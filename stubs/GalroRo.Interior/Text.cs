// Stand-in for the text helpers of the maker's shared library (GalroRo.Interior.Text.Common).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace GalroRo.Interior.Text.Common
{
    public static class Format
    {
        /// <summary>Matches one line break: \r\n, \n or \r.</summary>
        public static readonly Regex LineBreak = new Regex("\r\n|\n|\r", RegexOptions.Compiled);

        /// <summary>Makes every line break \r\n.</summary>
        public static string RepairCRFormat(string text) => LineBreak.Replace(text, "\r\n");

        /// <summary>Upper-cases the first letter of each word and lower-cases the rest.</summary>
        public static string CaseCapitalise(string text) =>
            Regex.Replace(text, @"\b(\w)(\w*)", m => m.Groups[1].Value.ToUpper() + m.Groups[2].Value.ToLower());

        /// <summary>Adds one tab to the start of each line.</summary>
        public static string BlockIndent(string text) => Regex.Replace(text, "^", "\t", RegexOptions.Multiline);

        /// <summary>Takes one tab from the start of each line that has one.</summary>
        public static string BlockOutdent(string text) => Regex.Replace(text, "^\t", string.Empty, RegexOptions.Multiline);

        /// <summary>The word around an offset: letters and digits, plus preExtras before the offset and
        /// postExtras from it on.</summary>
        public static string ExtractWord(string text, int offset, char[] preExtras, char[] postExtras)
        {
            var start = Math.Min(Math.Max(offset, 0), text.Length);
            var end = start;
            while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || Array.IndexOf(preExtras, text[start - 1]) >= 0)) start--;
            while (end < text.Length && (char.IsLetterOrDigit(text[end]) || Array.IndexOf(postExtras, text[end]) >= 0)) end++;
            return text.Substring(start, end - start);
        }
    }

    public static class Identifier
    {
        /// <summary>The MD5 digest of the text's UTF-8 bytes as hex, in upper or lower case.</summary>
        public static string CreateMD5Hash(string text, bool upperCase)
        {
            using (var md5 = MD5.Create())
            {
                var hex = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(text))) hex.Append(b.ToString(upperCase ? "X2" : "x2"));
                return hex.ToString();
            }
        }
    }
}
