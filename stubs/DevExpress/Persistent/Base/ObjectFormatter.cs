// Stand-in for the framework: fills "{Member.Path}" placeholders from an object, holding only what the program calls.
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Persistent.Base
{
    public enum EmptyEntriesMode { RemoveDelimiterWhenEntryIsEmpty, RemoveDelimeterWhenEntryIsEmpty }

    public static class ObjectFormatter
    {
        static readonly Regex Placeholder = new Regex(@"\{([^{}]+)\}");

        public static string Format(string format, object obj)
        {
            return Placeholder.Replace(format, m => Value(obj, m));
        }

        /// <summary>
        /// Leaves out empty entries; the text just before an entry is kept only when that entry and
        /// an earlier one have a value. The text before the first and after the last entry stays.
        /// </summary>
        public static string Format(string format, object obj, EmptyEntriesMode mode)
        {
            MatchCollection matches = Placeholder.Matches(format);
            if (matches.Count == 0) return format;
            var result = new StringBuilder(format.Substring(0, matches[0].Index));
            bool any = false;
            for (int i = 0; i < matches.Count; i++)
            {
                string value = Value(obj, matches[i]);
                if (value.Length == 0) continue;
                if (any)
                {
                    int start = matches[i - 1].Index + matches[i - 1].Length;
                    result.Append(format, start, matches[i].Index - start);
                }
                result.Append(value);
                any = true;
            }
            Match last = matches[matches.Count - 1];
            return result.Append(format.Substring(last.Index + last.Length)).ToString();
        }

        static string Value(object obj, Match match)
        {
            return Convert.ToString(ReflectionHelper.GetMemberValue(obj, match.Groups[1].Value)) ?? string.Empty;
        }
    }
}
