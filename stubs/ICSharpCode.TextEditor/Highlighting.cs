// Stand-in for the syntax highlighting of the ICSharpCode.TextEditor control: reads the .xshd syntax
// files of a folder and colours text by the Span rules of a mode (Begin, End, startofline,
// stopateol, color and a rule set for the inside); no other kind of rule is read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace ICSharpCode.TextEditor.Document
{
    public interface ISyntaxModeFileProvider
    {
        IList<SyntaxMode> SyntaxModes { get; }
    }

    public class SyntaxMode
    {
        private readonly Dictionary<string, List<XElement>> ruleSets = new Dictionary<string, List<XElement>>();

        internal SyntaxMode(XElement definition)
        {
            Name = (string)definition.Attribute("name");
            foreach (var ruleSet in definition.Descendants("RuleSet"))
            {
                ruleSets[(string)ruleSet.Attribute("name") ?? string.Empty] = ruleSet.Elements("Span").ToList();
            }
        }

        public string Name { get; }

        /// <summary>The coloured ranges of the text, outer spans before the spans inside them.</summary>
        internal List<Tuple<int, int, Color>> Colour(string text)
        {
            var ranges = new List<Tuple<int, int, Color>>();
            Colour(text, 0, text.Length, string.Empty, ranges);
            return ranges;
        }

        private void Colour(string text, int start, int end, string ruleSet, List<Tuple<int, int, Color>> ranges)
        {
            if (!ruleSets.TryGetValue(ruleSet, out var spans)) return;
            var i = start;
            while (i < end)
            {
                var span = spans.FirstOrDefault(s => Begins(text, i, end, s));
                if (span == null) { i++; continue; }
                var begin = (string)span.Element("Begin");
                var close = (string)span.Element("End");
                var eol = text.IndexOfAny(new[] { '\r', '\n' }, i);
                var limit = ((string)span.Attribute("stopateol") == "true" || close == null) && eol >= 0 && eol < end ? eol : end;
                var closeAt = close == null ? -1 : text.IndexOf(close, i + begin.Length, limit - i - begin.Length, StringComparison.Ordinal);
                var stop = closeAt < 0 ? limit : closeAt + close.Length;
                ranges.Add(Tuple.Create(i, stop - i, Color.FromName((string)span.Attribute("color") ?? "Black")));
                var inner = (string)span.Attribute("rule");
                if (!string.IsNullOrEmpty(inner)) Colour(text, i + begin.Length, closeAt < 0 ? stop : closeAt, inner, ranges);
                i = Math.Max(stop, i + 1);
            }
        }

        private static bool Begins(string text, int i, int end, XElement span)
        {
            var begin = span.Element("Begin");
            var value = (string)begin;
            if (string.IsNullOrEmpty(value) || i + value.Length > end || string.CompareOrdinal(text, i, value, 0, value.Length) != 0) return false;
            if ((string)begin.Attribute("startofline") != "true") return true;
            for (var j = i - 1; j >= 0 && text[j] != '\n' && text[j] != '\r'; j--)
            {
                if (!char.IsWhiteSpace(text[j])) return false;
            }
            return true;
        }
    }

    public class FileSyntaxModeProvider : ISyntaxModeFileProvider
    {
        public FileSyntaxModeProvider(string folder)
        {
            SyntaxModes = Directory.GetFiles(folder, "*.xshd").Select(f => new SyntaxMode(XDocument.Load(f).Root)).ToList();
        }

        public IList<SyntaxMode> SyntaxModes { get; }
    }

    public class HighlightingManager
    {
        private readonly List<ISyntaxModeFileProvider> providers = new List<ISyntaxModeFileProvider>();

        public static HighlightingManager Manager { get; } = new HighlightingManager();

        public void AddSyntaxModeFileProvider(ISyntaxModeFileProvider provider) => providers.Add(provider);

        internal SyntaxMode FindMode(string name) =>
            providers.SelectMany(p => p.SyntaxModes).FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
