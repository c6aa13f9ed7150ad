/*
 * Checks the script editor's main window end to end. Each test opens a fresh Form_Main on a single
 * script and drives it through menu items, toolbar buttons, the right-click menu, the find and
 * replace dialog, and keys. It then asserts the editor text, caret, selection, colours, clipboard,
 * window title or status bar. Message boxes and file dialogs are answered by calls placed before
 * the click that raises them. Selection offsets into the editor count each \r\n as two characters,
 * as the expected 34 in FindFindNextAndNotFound shows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Interior.Forms.Dialogs;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;

namespace ScriptEditor.Tests
{
    public class EditTests
    {
        /// <summary>
        /// Every test's document is called edit.vfs, which is why the title assertions name that
        /// file.
        /// </summary>
        private static Form_Main Window(string text) => Ui.NewWindow(Ui.Script("edit.vfs", text));

        [Fact]
        public void TypingUpdatesTheStatusBarAndUndoRedoStepThroughIt() => Ui.Run(() =>
        {
            var window = Window("[&Quit]");
            var editor = Ui.Editor(window);
            Ui.Type(editor, "* a\n* b");
            Assert.Equal("2", Ui.Field<ToolStripStatusLabel>(window, "sbpLines").Text);
            // The typed text goes in ahead of the existing text, and the newline is stored as
            // \r\n: "* a" (3) + \r\n (2) + "* b" (3) + "[&Quit]" (7) gives 15.
            Assert.Equal("15", Ui.Field<ToolStripStatusLabel>(window, "sbpSize").Text);
            Assert.Equal("2", Ui.Field<ToolStripStatusLabel>(window, "sbpLine").Text);
            Assert.Equal("3", Ui.Field<ToolStripStatusLabel>(window, "sbpColumn").Text);
            Assert.EndsWith(" *", window.Text);

            // A single Undo removes everything typed, not one keystroke, so the text, the
            // unstarred title and the disabled Undo item all return together.
            Ui.Click(window, "miEditUndo");
            Assert.Equal("[&Quit]", editor.Text);
            Assert.Equal("VisualFiles Script Editor - edit.vfs", window.Text);
            Assert.False(Ui.Field<ToolStripMenuItem>(window, "miEditUndo").Enabled);
            Ui.Click(window, "miEditRedo");
            // Redo brings back the typed text with its newline already turned into \r\n.
            Assert.Equal("* a\r\n* b[&Quit]", editor.Text);
            Assert.EndsWith(" *", window.Text);
        });

        [Fact]
        public void TypingAfterAClickPastTheEndOfAColouredLineStaysOnThatLine() => Ui.Run(() =>
        {
            var window = Window("[&If IF01=\"1\"]\r\n[&EndIf]");
            var editor = Ui.Editor(window);
            var box = editor.ActiveTextAreaControl.TextArea;
            foreach (var typed in new[] { "x", "y" })
            {
                // The mouse and keyboard of the X display: a click right of the first line's end, then a key.
                Ui.ClickRightOf(box, box.Text.IndexOf('\n'), 100);
                Ui.X("type " + typed);
                // The editor is redrawn between the two rounds, so the second click meets the line
                // as repainted after the first key.
                editor.Refresh();
            }
            // Both keys land after the closing bracket of line one, so "xy" follows it and line
            // two is untouched.
            Assert.Equal("[&If IF01=\"1\"]xy\r\n[&EndIf]", editor.Text);
        });

        [Fact]
        public void TheColouringAfterTypingKeepsTheViewWhereItWas() => Ui.Run(() =>
        {
            var window = Window(Ui.LongScript());
            var editor = Ui.Editor(window);
            var box = editor.ActiveTextAreaControl.TextArea;
            int Top() => Ui.FirstShownLine(box);
            editor.ActiveTextAreaControl.Caret.Position = new System.Drawing.Point(0, 300);
            Ui.Pump(20);
            var top = Top();
            Assert.True(top > 250);
            // The click lands on the eleventh line below the top of the view; after typing, both
            // the view's top line and that caret line must be unchanged.
            Ui.ClickRightOf(box, box.GetFirstCharIndexFromLine(top + 11), 100);
            Ui.X("type abc");
            Ui.Pump(20);
            Assert.Equal(top, Top());
            Assert.Equal(top + 11, editor.ActiveTextAreaControl.Caret.Line);
        });

        [Fact]
        public void PageDownMovesTheCaretAndWithShiftSelects() => Ui.Run(() =>
        {
            var window = Window(Ui.LongScript());
            var editor = Ui.Editor(window);
            var box = editor.ActiveTextAreaControl.TextArea;
            Ui.ClickRightOf(box, box.GetFirstCharIndexFromLine(12), 30);
            Ui.X("key Next");
            var line = editor.ActiveTextAreaControl.Caret.Line;
            // Page Down keeps the caret at the same distance, 12 lines, below the first shown
            // line.
            Assert.Equal(Ui.FirstShownLine(box) + 12, line);
            Assert.Equal((line + 1).ToString(), Ui.Field<ToolStripStatusLabel>(window, "sbpLine").Text);

            Ui.X("key shift+Next");
            var selection = editor.ActiveTextAreaControl.SelectionManager.SelectionCollection.Single();
            // With Shift, the selection is anchored on the line where the caret started and
            // reaches more than 20 lines further down.
            Assert.Equal(line, editor.Document.GetLineNumberForOffset(selection.Offset));
            Assert.True(editor.ActiveTextAreaControl.Caret.Line > line + 20);
        });

        [Fact]
        public void DownOrPageUpToAShorterColouredLineKeepsTheCaretOnIt() => Ui.Run(() =>
        {
            var window = Window(Ui.LongScript());
            var editor = Ui.Editor(window);
            var box = editor.ActiveTextAreaControl.TextArea;
            Ui.Pump(20);
            Ui.ClickRightOf(box, box.GetFirstCharIndexFromLine(3) - 2, 20);
            Ui.X("key Down");
            Assert.Equal(new System.Drawing.Point(8, 3), editor.ActiveTextAreaControl.Caret.Position);
            // A Page Down followed by a Page Up must return the caret to that same column and
            // line.
            Ui.X("key Next key Prior");
            Assert.Equal(new System.Drawing.Point(8, 3), editor.ActiveTextAreaControl.Caret.Position);
        });

        [Fact]
        public void UndoDoesNotStepBackPastALoad() => Ui.Run(() =>
        {
            var window = Window("[&Quit]");
            // The answer is set up before the click, because the modal Open dialog it answers only
            // appears during that click.
            Ui.AnswerFileDialog(Ui.Script("other.vfs", "* other"));
            Ui.Click(window, "miFileOpen");
            Ui.Click(window, "miEditUndo");
            // Undo after the load leaves the loaded text, so the history starts again at the load.
            Assert.Equal("* other", Ui.Editor(window).Text);
        });

        [Fact]
        public void CommentsInstructionsAndStringsAreColoured() => Ui.Run(() =>
        {
            var window = Window("* note\r\n[&Assign TF01=\"x\"]");
            var box = Ui.Editor(window).ActiveTextAreaControl.TextArea;
            Ui.Editor(window).Refresh();
            // Selecting one character and reading SelectionColor gives that character's colour.
            // Offset 2 is in "note", 9 falls within the instruction [&Assign, and 22 within the
            // string "x".
            int Colour(int shown) { box.Select(shown, 1); return box.SelectionColor.ToArgb(); }
            Assert.Equal(System.Drawing.Color.Green.ToArgb(), Colour(2));
            Assert.Equal(System.Drawing.Color.Blue.ToArgb(), Colour(9));
            Assert.Equal(System.Drawing.Color.Maroon.ToArgb(), Colour(22));
        });

        [Fact]
        public void ClipboardCommandsAndTheRightClickMenu() => Ui.Run(() =>
        {
            var window = Window("[&Assign TF01=\"x\"]");
            var editor = Ui.Editor(window);
            // Offset 2, length 6 picks "Assign" out of "[&Assign".
            Ui.Select(editor, 2, 6);
            Ui.Click(window, "miEditCopy");
            Assert.Equal("Assign", Clipboard.GetText());
            // The cut comes from the right-click menu and leaves the caret where "Assign" was,
            // which is where the following Paste puts it back.
            Ui.Click(window, "cmDocumentCut");
            Assert.Equal("[& TF01=\"x\"]", editor.Text);
            Ui.Click(window, "miEditPaste");
            Assert.Equal("[&Assign TF01=\"x\"]", editor.Text);
            Ui.Click(window, "miEditSelectAll");
            Assert.Equal(editor.Text, editor.ActiveTextAreaControl.SelectionManager.SelectedText);
            // With the selection cleared, Copy All still copies the whole text.
            Ui.Select(editor, 0, 0);
            Ui.Click(window, "miEditCopyAll");
            Assert.Equal("[&Assign TF01=\"x\"]", Clipboard.GetText());
            // Offset 9, length 4 is "TF01", after "[&Assign ". The formatted copy must still put
            // that plain text on the clipboard.
            Ui.Select(editor, 9, 4);
            Ui.Click(window, "miEditCopyFormatted");
            Assert.Equal("TF01", Clipboard.GetText());
            Assert.Same(Ui.Field<ContextMenuStrip>(window, "cmDocument"), editor.ActiveTextAreaControl.TextArea.ContextMenuStrip);
        });

        [Fact]
        public void ChangeCaseOfTheSelection() => Ui.Run(() =>
        {
            var window = Window("[&assign tf01=\"big red\"]");
            var editor = Ui.Editor(window);
            // Offset 2, length 11 covers "assign tf01".
            Ui.Select(editor, 2, 11);
            Ui.Click(window, "miEditCaseUpper");
            Assert.Equal("[&ASSIGN TF01=\"big red\"]", editor.Text);
            // Offset 15, length 7 is "big red" inside the quotes. Capitalise raises each word's
            // first letter.
            Ui.Select(editor, 15, 7);
            Ui.Click(window, "miEditCaseCapitalise");
            Assert.Equal("[&ASSIGN TF01=\"Big Red\"]", editor.Text);
            Ui.Select(editor, 0, editor.Text.Length);
            // Lower case over the whole text also lowers the capitalised "Big Red".
            Ui.Click(window, "cmDocCaseLower");
            Assert.Equal("[&assign tf01=\"big red\"]", editor.Text);
        });

        [Fact]
        public void CommentAndUncommentTheSelectedLines() => Ui.Run(() =>
        {
            var window = Window("[&If IF01=\"1\"]\r\n\t[&Quit]\r\n[&EndIf]");
            var editor = Ui.Editor(window);
            // Offsets 3 to 18 run from "f" in "If" on line one to "&" on line two, so only those
            // two lines change. Each gets a leading "*" (before the tab on line two), and its
            // brackets become braces.
            Ui.Select(editor, 3, 16);
            Ui.Click(window, "miEditComment");
            Assert.Equal("*{&If IF01=\"1\"}\r\n*\t{&Quit}\r\n[&EndIf]", editor.Text);
            Ui.Click(window, "miEditUnComment");
            Assert.Equal("[&If IF01=\"1\"]\r\n\t[&Quit]\r\n[&EndIf]", editor.Text);

            // Lines after the last instruction come back too.
            editor.Text = "[&Quit]\r\n* note\r\nend";
            // The text includes a line that is already a comment, and Comment then Uncomment must
            // give it back exactly.
            Ui.Select(editor, 0, editor.Text.Length);
            Ui.Click(window, "miEditComment");
            Ui.Click(window, "miEditUnComment");
            Assert.Equal("[&Quit]\r\n* note\r\nend", editor.Text);
        });

        [Fact]
        public void IndentAndOutdentTheSelectedLines() => Ui.Run(() =>
        {
            var window = Window("[&If IF01=\"1\"]\r\n[&Quit]\r\n[&EndIf]");
            var editor = Ui.Editor(window);
            // Offset 16 is the "[" that starts line two, after 14 characters and \r\n, so only
            // that line gains a tab.
            Ui.Select(editor, 16, 3);
            Ui.Click(window, "miEditIndentInc");
            Assert.Equal("[&If IF01=\"1\"]\r\n\t[&Quit]\r\n[&EndIf]", editor.Text);
            // The toolbar button undoes the menu's indent, removing the same single tab.
            Ui.Click(window, "tbbOutdent");
            Assert.Equal("[&If IF01=\"1\"]\r\n[&Quit]\r\n[&EndIf]", editor.Text);
        });

        [Fact]
        public void FindFindNextAndNotFound() => Ui.Run(() =>
        {
            var window = Window("[&Assign TF01=\"1\"]\r\n[&Assign TF02=TF01]");
            var editor = Ui.Editor(window);
            // A caret inside "TF01" makes Find start with that word as FindWhat.
            Ui.Select(editor, 11, 0);
            Ui.Click(window, "miEditFind");
            var dialog = Ui.Field<SearchReplace>(window, "srdSearchReplace");
            Assert.True(dialog.Visible);
            Assert.Equal("TF01", dialog.FindWhat);
            dialog.FindWhat = "tf01";
            Ui.Select(editor, 0, 0);
            Ui.Click(dialog, "btnFindNext");
            // The lower-case "tf01" still matches "TF01" at offset 9, so the search ignores case.
            Assert.Equal(9, editor.ActiveTextAreaControl.SelectionManager.SelectionCollection[0].Offset);
            Ui.Click(window, "miEditFindNext");
            // Line one takes 18 characters and \r\n 2, so line two starts at 20. "TF02" is passed
            // over, and the next "TF01" after "=" is at 34.
            Assert.Equal(34, editor.ActiveTextAreaControl.SelectionManager.SelectionCollection[0].Offset);
            var said = new List<string>();
            Ui.AnswerMessage("OK", said);
            Ui.Click(window, "miEditFindNext");
            // Past the last match, the search reports not found instead of starting again from the
            // top.
            Assert.Equal("The text 'tf01' was not found.", said.Single());

            dialog.SearchDirection = SearchReplace.Direction.Backward;
            Ui.Click(dialog, "btnFindNext");
            // Going backward from the match at 34 finds the one at 9.
            Assert.Equal(9, editor.ActiveTextAreaControl.SelectionManager.SelectionCollection[0].Offset);
        });

        [Fact]
        public void ReplaceAllInTheDocumentOrTheSelection() => Ui.Run(() =>
        {
            var window = Window("[&Assign TF01=TF01]\r\n[&Assign TF01=\"x\"]\r\n[&Assign TF01=\"y\"]\r\n");
            var editor = Ui.Editor(window);
            // Offset 21 is the first character of line two (19 characters plus \r\n), so the
            // selection covers lines two and three only.
            Ui.Select(editor, 21, 42);
            Ui.Click(window, "miEditReplace");
            var dialog = Ui.Field<SearchReplace>(window, "srdSearchReplace");
            // Opening Replace with text selected sets the scope to Selection.
            Assert.Equal(SearchReplace.Scope.Selection, dialog.SearchScope);
            dialog.FindWhat = "TF01";
            dialog.ReplaceWith = "LF01";
            var said = new List<string>();
            Ui.AnswerMessage("OK", said);
            Ui.Click(dialog, "btnReplaceAll");
            Assert.Equal("[&Assign TF01=TF01]\r\n[&Assign LF01=\"x\"]\r\n[&Assign LF01=\"y\"]\r\n", editor.Text);
            // Only the two TF01s in the selection are replaced, and line one keeps both of its
            // TF01s.
            Assert.Equal("2 instances of 'TF01' replaced with 'LF01'.", said.Single());

            dialog.SearchScope = SearchReplace.Scope.Document;
            Ui.AnswerMessage("OK", said);
            Ui.Click(dialog, "btnReplaceAll");
            Assert.Equal("[&Assign LF01=LF01]\r\n[&Assign LF01=\"x\"]\r\n[&Assign LF01=\"y\"]\r\n", editor.Text);
            // The document-wide pass counts only the two TF01s left on line one. said.Last() is
            // used because the list still holds the first message.
            Assert.Equal("2 instances of 'TF01' replaced with 'LF01'.", said.Last());
        });

        [Fact]
        public void TheScrollBarShowsAfterReplaceAllAndItsMessage() => Ui.Run(() =>
        {
            var window = Window(Ui.LongScript());
            var box = Ui.Editor(window).ActiveTextAreaControl.TextArea;
            Ui.Click(window, "miEditReplace");
            var dialog = Ui.Field<SearchReplace>(window, "srdSearchReplace");
            dialog.SearchScope = SearchReplace.Scope.Document;
            dialog.FindWhat = "TF01";
            dialog.ReplaceWith = "LF01";
            // The message stays up past the colouring timer, as it does for a user.
            var wait = new Timer { Interval = 500 };
            // A Forms timer ticks on this thread's message loop, which keeps running under the
            // modal message box, so Tick answers it while the Replace All click is still waiting.
            // Disposing the timer in Tick makes it answer only once.
            wait.Tick += (sender, e) => { wait.Dispose(); Ui.AnswerMessage("OK"); };
            wait.Start();
            Ui.Click(dialog, "btnReplaceAll");
            Ui.Click(dialog, "btnClose");
            Assert.StartsWith("*** block 0\r\n[&If IF01=\"N\"]\r\n\t[&Assign LF01", Ui.Editor(window).Text);
            // The scroll bar is reached through a private instance field named vscroll on
            // TextBoxBase, read by reflection.
            var scrollBar = (ScrollBar)typeof(TextBoxBase).GetField("vscroll", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
            Assert.True(scrollBar.Visible);
        });

        [Fact]
        public void ReplaceChangesTheFoundTextAndFindsTheNext() => Ui.Run(() =>
        {
            var window = Window("[&Assign TF01=TF01]");
            var editor = Ui.Editor(window);
            Ui.Click(window, "miEditReplace");
            var dialog = Ui.Field<SearchReplace>(window, "srdSearchReplace");
            dialog.FindWhat = "TF01";
            dialog.ReplaceWith = "LF02";
            Ui.Select(editor, 0, 0);
            Ui.Click(dialog, "btnFindNext");
            Ui.Click(dialog, "btnReplace");
            Assert.Equal("[&Assign LF02=TF01]", editor.Text);
            // After "LF02" replaces the first match at 9, the next "TF01" is found at 14, just
            // after "=".
            Assert.Equal(14, editor.ActiveTextAreaControl.SelectionManager.SelectionCollection[0].Offset);
        });

        [Fact]
        public void ShowWhitespaceToggles() => Ui.Run(() =>
        {
            var window = Window("[&Quit]");
            var editor = Ui.Editor(window);
            Assert.False(editor.ShowSpaces);
            Ui.Click(window, "miEditWhiteSpace");
            // One toggle switches spaces, tabs and end-of-line markers together, and it checks the
            // toolbar button as well.
            Assert.True(editor.ShowSpaces && editor.ShowTabs && editor.ShowEOLMarkers);
            Assert.True(Ui.Field<ToolStripButton>(window, "tbbWhitespace").Checked);
            Ui.Click(window, "tbbWhitespace");
            // The toolbar button switches all three off again, so the menu item and the button act
            // on the same setting.
            Assert.False(editor.ShowSpaces || editor.ShowTabs || editor.ShowEOLMarkers);
        });
    }
}
