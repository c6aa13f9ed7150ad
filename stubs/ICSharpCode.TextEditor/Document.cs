// Stand-in for the document model of the ICSharpCode.TextEditor control, which no registry here
// serves: the text with its lines, changes with undo and redo, markers and the selection.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;

namespace ICSharpCode.TextEditor.Document
{
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
    }

    public class LineSegment : ISegment
    {
        internal LineSegment(int offset, int length, int delimiterLength)
        {
            Offset = offset;
            Length = length;
            DelimiterLength = delimiterLength;
        }

        public int Offset { get; }
        /// <summary>The length without the line break.</summary>
        public int Length { get; }
        public int DelimiterLength { get; }
    }

    /// <summary>
    /// The library's TextMarkerType also has Invisible and WaveLine; this stub offers only
    /// SolidBlock and Underlined.
    /// </summary>
    public enum TextMarkerType { SolidBlock, Underlined }

    public class TextMarker : ISegment
    {
        public TextMarker(int offset, int length, TextMarkerType textMarkerType, Color color)
        {
            Offset = offset;
            Length = length;
            TextMarkerType = textMarkerType;
            Color = color;
        }

        public int Offset { get; internal set; }
        public int Length { get; }
        public TextMarkerType TextMarkerType { get; }
        public Color Color { get; }
    }

    public class MarkerStrategy
    {
        /// <summary>The markers in offset order.</summary>
        public List<TextMarker> TextMarker { get; } = new List<TextMarker>();

        public void AddMarker(TextMarker marker)
        {
            var index = TextMarker.FindIndex(m => m.Offset > marker.Offset);
            TextMarker.Insert(index < 0 ? TextMarker.Count : index, marker);
        }

        public void RemoveAll(Predicate<TextMarker> match) => TextMarker.RemoveAll(match);

        /// <summary>Markers after a change move with the text; those it touches are dropped.</summary>
        internal void Update(int offset, int length, int newLength)
        {
            TextMarker.RemoveAll(m => m.Offset < offset + length && m.Offset + m.Length > offset);
            foreach (var marker in TextMarker)
            {
                if (marker.Offset >= offset + length) marker.Offset += newLength - length;
            }
        }
    }

    public class DocumentEventArgs : EventArgs
    {
        public DocumentEventArgs(IDocument document, int offset, int length, string text)
        {
            Document = document;
            Offset = offset;
            Length = length;
            Text = text;
        }

        public IDocument Document { get; }
        public int Offset { get; }
        public int Length { get; }
        public string Text { get; }
    }

    public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

    public class UndoStack
    {
        private readonly DefaultDocument document;
        private readonly List<Tuple<int, string, string>> undo = new List<Tuple<int, string, string>>();
        private readonly List<Tuple<int, string, string>> redo = new List<Tuple<int, string, string>>();

        internal UndoStack(DefaultDocument document) { this.document = document; }

        public event EventHandler ActionUndone;
        public event EventHandler ActionRedone;

        public bool CanUndo => undo.Count > 0;
        public bool CanRedo => redo.Count > 0;

        public void ClearAll()
        {
            undo.Clear();
            redo.Clear();
        }

        /// <summary>
        /// Each Replace becomes its own undo step. This stub has no undo groups, unlike the
        /// library's UndoStack, where StartUndoGroup and EndUndoGroup let several changes undo as
        /// one.
        /// </summary>
        internal void Push(int offset, string oldText, string newText)
        {
            undo.Add(Tuple.Create(offset, oldText, newText));
            redo.Clear();
        }

        public void Undo()
        {
            if (!CanUndo) return;
            var step = undo[undo.Count - 1];
            undo.RemoveAt(undo.Count - 1);
            redo.Add(step);
            document.Apply(step.Item1, step.Item3.Length, step.Item2, false);
            ActionUndone?.Invoke(this, EventArgs.Empty);
        }

        public void Redo()
        {
            if (!CanRedo) return;
            var step = redo[redo.Count - 1];
            redo.RemoveAt(redo.Count - 1);
            undo.Add(step);
            document.Apply(step.Item1, step.Item2.Length, step.Item3, false);
            ActionRedone?.Invoke(this, EventArgs.Empty);
        }
    }

    public interface ITextEditorProperties
    {
        bool MouseWheelTextZoom { get; set; }
    }

    public class DefaultTextEditorProperties : ITextEditorProperties
    {
        public bool MouseWheelTextZoom { get; set; }
    }

    public interface IDocument
    {
        string TextContent { get; set; }
        int TextLength { get; }
        int TotalNumberOfLines { get; }
        UndoStack UndoStack { get; }
        MarkerStrategy MarkerStrategy { get; }
        ITextEditorProperties TextEditorProperties { get; }
        event DocumentEventHandler DocumentChanged;
        string GetText(int offset, int length);
        void Replace(int offset, int length, string text);
        int GetLineNumberForOffset(int offset);
        LineSegment GetLineSegment(int lineNumber);
        /// <summary>The column (X) and line (Y) of an offset.</summary>
        Point OffsetToPosition(int offset);
        int PositionToOffset(Point position);
    }

    /// <summary>The text of one editor. The control shows it with each line break as one "\n", so
    /// offsets are mapped between the two.</summary>
    public class DefaultDocument : IDocument
    {
        private static readonly Regex LineBreak = new Regex("\r\n|\n|\r");
        private string text = string.Empty;
        private List<LineSegment> lines;
        private List<int> displayStarts;

        public DefaultDocument() { UndoStack = new UndoStack(this); }

        /// <summary>
        /// Only DocumentChanged is raised, after the text has changed. The library's document also
        /// raises DocumentAboutToBeChanged before a change, and this stub has no such event.
        /// </summary>
        public event DocumentEventHandler DocumentChanged;
        /// <summary>Raised with the shown range that changed, before DocumentChanged.</summary>
        internal event Action<int, int, string> DisplayReplaced;

        public UndoStack UndoStack { get; }
        public MarkerStrategy MarkerStrategy { get; } = new MarkerStrategy();
        public ITextEditorProperties TextEditorProperties { get; } = new DefaultTextEditorProperties();

        public string TextContent
        {
            get => text;
            set
            {
                Apply(0, text.Length, value ?? string.Empty, false);
                UndoStack.ClearAll();
            }
        }

        public int TextLength => text.Length;
        public int TotalNumberOfLines => Lines.Count;

        public string GetText(int offset, int length) => text.Substring(offset, length);

        public void Replace(int offset, int length, string newText) => Apply(offset, length, newText, true);

        /// <summary>Changes the text, with an undo step when recorded, and tells the control and listeners.</summary>
        internal void Apply(int offset, int length, string newText, bool record, bool fromDisplay = false)
        {
            var displayStart = ToDisplay(offset);
            var displayLength = ToDisplay(offset + length) - displayStart;
            var oldText = text.Substring(offset, length);
            text = text.Substring(0, offset) + newText + text.Substring(offset + length);
            lines = null;
            MarkerStrategy.Update(offset, length, newText.Length);
            if (record) UndoStack.Push(offset, oldText, newText);
            if (!fromDisplay) DisplayReplaced?.Invoke(displayStart, displayLength, ToDisplayText(newText));
            DocumentChanged?.Invoke(this, new DocumentEventArgs(this, offset, length, newText));
        }

        internal static string ToDisplayText(string value) => LineBreak.Replace(value, "\n");
        internal static string FromDisplayText(string value) => LineBreak.Replace(value, "\r\n");

        private List<LineSegment> Lines
        {
            get
            {
                if (lines == null)
                {
                    lines = new List<LineSegment>();
                    displayStarts = new List<int>();
                    int start = 0, display = 0;
                    foreach (Match m in LineBreak.Matches(text))
                    {
                        lines.Add(new LineSegment(start, m.Index - start, m.Length));
                        displayStarts.Add(display);
                        display += m.Index - start + 1;
                        start = m.Index + m.Length;
                    }
                    displayStarts.Add(display);
                    lines.Add(new LineSegment(start, text.Length - start, 0));
                }
                return lines;
            }
        }

        public int GetLineNumberForOffset(int offset)
        {
            int low = 0, high = Lines.Count - 1;
            while (low < high)
            {
                var mid = (low + high + 1) / 2;
                if (Lines[mid].Offset <= offset) low = mid; else high = mid - 1;
            }
            return low;
        }

        public LineSegment GetLineSegment(int lineNumber) => Lines[lineNumber];

        public Point OffsetToPosition(int offset)
        {
            var line = GetLineNumberForOffset(offset);
            return new Point(Math.Min(offset - Lines[line].Offset, Lines[line].Length), line);
        }

        public int PositionToOffset(Point position)
        {
            var line = Lines[Math.Max(0, Math.Min(position.Y, Lines.Count - 1))];
            return line.Offset + Math.Max(0, Math.Min(position.X, line.Length));
        }

        internal int ToDisplay(int offset)
        {
            var position = OffsetToPosition(offset);
            return displayStarts[position.Y] + position.X;
        }

        internal int FromDisplay(int displayOffset)
        {
            var lineCount = Lines.Count; // builds displayStarts
            var line = displayStarts.BinarySearch(displayOffset);
            if (line < 0) line = Math.Min(~line, lineCount) - 1;
            return PositionToOffset(new Point(displayOffset - displayStarts[line], line));
        }
    }

    public interface ISelection
    {
        int Offset { get; }
        int Length { get; }
        string SelectedText { get; }
    }

    public class DefaultSelection : ISelection
    {
        internal DefaultSelection(int offset, int length, string selectedText)
        {
            Offset = offset;
            Length = length;
            SelectedText = selectedText;
        }

        public int Offset { get; }
        public int Length { get; }
        public string SelectedText { get; }
    }
}
