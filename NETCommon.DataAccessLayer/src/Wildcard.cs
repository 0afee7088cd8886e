/*
 * A Regex built from a pattern in which * matches any run of characters and ? matches one,
 * anchored to the whole string. Escape first turns the pattern into literal text, then the escaped
 * * and ? are swapped for regex forms, so ab*? becomes ^ab.*.$.
 */
using System;
using System.Text.RegularExpressions;

namespace NETCommon.DataAccessLayer {
    public class Wildcard : Regex  {

        public Wildcard(string pattern) : base(WildcardToRegex(pattern))
        {
        }

        public Wildcard(string pattern, RegexOptions options) : base(WildcardToRegex(pattern), options)
        {
        }

        private static string WildcardToRegex(string pattern)
        {
            return "^" + Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }

        public static bool CheckString(string str, string value)
        {
		    if (value == "*") //If empty strings are accepted, use "^*"
			    return str != "";
		    if (value == "^*" && str == "")
			    return true;
		    // Only values containing * use the case-insensitive wildcard match. Without one, ? is
		    // compared literally like every other character, ignoring case.
		    if (value.IndexOf('*') >= 0)
            {
			    Wildcard w = new Wildcard(value, RegexOptions.IgnoreCase);
                return w.IsMatch(str);
            }
            else
                return str.ToLower() == value.ToLower();
        }
    }
}
