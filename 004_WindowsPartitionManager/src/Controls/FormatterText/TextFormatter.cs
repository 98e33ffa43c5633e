/*
 * Turns a small RTF-like string into one formatted text segment. Parse takes the body inside the
 * {\rtf ...} wrapper and walks control words from the front. It sets the link, highlight and bold
 * flags and drops each word it knows, until it meets an unknown one. The text after the first
 * space is then cleaned by UsefulParse and added as the only segment in the list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WindowsPartitionManager.Controls.FormatterText
{
    public static class TextFormatter
    {
        /// <summary>
        /// The data group runs to the last closing brace, so an escaped quote holding a raw
        /// apostrophe stays inside the match.
        /// </summary>
        private static readonly Regex TextRegex = new Regex(@"{\\rtf(?<data>.+)}",
            RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Resolve text
        /// </summary>
        /// <param name="input">Input</param>
        /// <returns>Out</returns>
        public static List<TextSegment> Parse(string input)
        {
            // Blank input and input without the wrapper both return null, not an empty list.
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            var result = new List<TextSegment>();
            var bold = false;
            var highlight = false;
            var link = false;
            string linkid = null;

            var match = TextRegex.Match(input);
            if (!match.Success)
            {
                return null;
            }

            // \plain is stripped everywhere first, so the loop never meets it as an unknown word.
            var source = match.Groups["data"].Captures[0].Value.Replace("\\plain", "");
            while (true)
            {
                var segment = source.Replace("\r", string.Empty).Replace("\n", string.Empty);
                var index = segment.IndexOf(@"\", StringComparison.Ordinal);
                var parse = segment.Substring(index + 1);
                // Each branch removes its control word and sets source to the rest, starting at
                // the next backslash, so the loop reads the next word. For example, \b\f0 Hello
                // sets bold, continues with \f0 Hello, and ends in the else branch with Hello.
                if (parse.StartsWith("protect"))
                {
                    // For protect the link id is the text between the first braces that follow.
                    // For example, \protect{42}\f0 Go gives the id 42 and continues with \f0 Go.
                    parse = parse.Remove(0, 7);
                    link = true;
                    var f = parse.IndexOf("{", StringComparison.Ordinal);
                    var l = parse.IndexOf("}", StringComparison.Ordinal);
                    linkid = parse.Substring(f + 1, (l - 1) - f);
                    source = parse.Substring(l + 1);
                }
                else if (parse.StartsWith("highlight"))
                {
                    parse = parse.Remove(0, 9);
                    highlight = true;
                    var l = parse.IndexOf(@"\", StringComparison.Ordinal);
                    source = parse.Substring(l);
                }
                else if (parse.StartsWith("ltrch"))
                {
                    parse = parse.Remove(0, 5);
                    var l = parse.IndexOf(@"\", StringComparison.Ordinal);
                    source = parse.Substring(l);
                }
                else if (parse.StartsWith("b"))
                {
                    parse = parse.Remove(0, 1);
                    bold = true;
                    var l = parse.IndexOf(@"\", StringComparison.Ordinal);
                    source = parse.Substring(l);
                }
                else if (parse.StartsWith("cf"))
                {
                    parse = parse.Remove(0, 2);
                    var l = parse.IndexOf(@"\", StringComparison.Ordinal);
                    source = parse.Substring(l);
                }
                else
                {
                    // Uses segment, not parse, so the text is everything after the first space of
                    // the remaining string.
                    var cInde = segment.IndexOf(" ", StringComparison.Ordinal);
                    var useful = segment.Substring(cInde + 1);
                    UsefulParse(useful, result, link, highlight, bold, linkid);
                    break;
                }
            }

            return result;
        }

        private static void UsefulParse(string source, List<TextSegment> result, bool link, bool highlight, bool bold, string linkId)
        {
            // Turns the escaped hex apostrophe back into a plain one, then drops one leading { and
            // one trailing } along with the spaces around them.
            var text = source.Replace(@"\'27", "\'");
            if (text.StartsWith("{"))
            {
                text = text.Substring(1).Trim();
            }
            if (text.EndsWith("}"))
            {
                text = text.Substring(0, text.Length - 1).Trim();
            }

            result.Add(new TextSegment()
            {
                IsLink = link,
                IsHighlight = highlight,
                IsBold = bold,
                LinkId = linkId,
                Text = text
            });
        }
    }
}
