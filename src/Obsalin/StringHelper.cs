/*
 * Cuts pieces out of text.
 */
namespace Obsalin
{
    public static class StringHelper
    {
        public static string Right(string text, int n)
        {
            // An n at or past the length returns the whole text; Left does the same from the
            // start.
            return text.Length <= n ? text : text.Substring(text.Length - n);
        }

        public static string Left(string text, int n)
        {
            return text.Length <= n ? text : text.Substring(0, n);
        }

        public static string GetBetween(string text, string start, string end)
        {
            var from = text.IndexOf(start);
            if (from < 0) return "";
            from += start.Length;
            var to = text.IndexOf(end, from);
            // The end is sought only after the start, so ("a[b]c", "[", "]") gives "b", and a
            // missing start or end gives an empty string.
            return to < 0 ? "" : text.Substring(from, to - from);
        }
    }
}
