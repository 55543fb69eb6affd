/*
 * Converts HTML for display: it can strip tags down to plain text, or wrap a fragment in a
 * complete page.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace CyreDor.Helpers
{
    public static class StringHelper
    {
        public static string StripHTML(string html)
        {
            // Null or empty input is returned as it is, with no decoding.
            if (string.IsNullOrEmpty(html))
                return html;

            // Tags are removed before entities are decoded. For example, "<p>A &amp; B</p>" gives
            // "A & B", and an encoded "&lt;b&gt;" survives as the text "<b>".
            return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", string.Empty)).Trim();
        }

        /// <summary>
        /// A whole page around an HTML fragment, sized for the phone's web view.
        /// </summary>
        public static string FullHtml(string html)
        {
            // Null or empty input is returned unwrapped rather than as an empty page.
            if (string.IsNullOrEmpty(html))
                return html;

            return "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />"
                 + "<style>body{margin:0;font-family:sans-serif;font-size:16px;color:#000;}</style></head>"
                 + $"<body>{html}</body></html>";
        }
    }
}
