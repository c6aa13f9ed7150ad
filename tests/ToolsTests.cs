/*
 * Tests the Tools menu of a document window: formatting, checking, removing comments, updating old
 * Select commands, renumbering temps and the options dialog. Each test opens a window on a script
 * file, sets up Ui answers for the modal dialog or message box before clicking, then checks the
 * editor text, the message, the parts tree or, for options, screen pixels. The parts tree's roots
 * are read by position: 0 errors, 1 commands, 2 lookup refs, then 3 MT, 4 PI and 5 TF names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;

namespace ScriptEditor.Tests
{
    public class ToolsTests
    {
        private static Form_Main Window(string text) => Ui.NewWindow(Ui.Script("tools.vfs", text));

        [Fact]
        public void FormatPutsInstructionsOnePerLineIndentedByBlock() => Ui.Run(() =>
        {
            var window = Window("[&If IF01=\"1\"][&Assign TF01=\"x\"][&EndIf]");
            Ui.Click(window, "miToolsFormat");
            Assert.Equal("[&If IF01=\"1\"]\r\n\t[&Assign TF01=\"x\"]\r\n[&EndIf]", Ui.Editor(window).Text);

            // The end of an inner loop closes the If left open in it, and not the outer loop.
            Ui.Editor(window).Text = "[&ForEach MT01][&ForEach MT02][&If IF01=\"1\"][&EndFor][&Quit][&EndFor]";
            Ui.Click(window, "miToolsFormat");
            // Worked: the MT01 loop sits at no tab, the MT02 loop at one and the If at two. The
            // first EndFor returns to one tab, so [&Quit] is still inside the outer loop and only
            // the last EndFor is back at the margin.
            Assert.Equal("[&ForEach MT01]\r\n\t[&ForEach MT02]\r\n\t\t[&If IF01=\"1\"]\r\n\t[&EndFor]\r\n\t[&Quit]\r\n[&EndFor]", Ui.Editor(window).Text);
        });

        [Fact]
        public void FormatKeepsTheCaretsLineAndColumnAndTheView() => Ui.Run(() =>
        {
            var window = Window(Ui.LongScript(false));
            var editor = Ui.Editor(window);
            var box = editor.ActiveTextAreaControl.TextArea;
            editor.ActiveTextAreaControl.Caret.Position = new System.Drawing.Point(3, 63);
            Ui.Pump();
            var top = Ui.FirstShownLine(box);
            Ui.Click(window, "miToolsFormat");
            Assert.Equal(Ui.LongScript(), editor.Text);
            Assert.Equal(new System.Drawing.Point(3, 63), editor.ActiveTextAreaControl.Caret.Position);
            Assert.Equal(top, Ui.FirstShownLine(box));
        });

        [Fact]
        public void CheckFillsTheScriptPartsTree() => Ui.Run(() =>
        {
            var window = Window("[&If IF01=\"1\"]\r\n[Assign TF01=MT02]\r\n[&Lookup Ref=\"Client\"]\r\n[&Bogus]");
            // The text is replaced after opening, so Check reads the editor and not the file,
            // where IF01 has become PI01.
            Ui.Editor(window).Text = "[&If PI01=\"1\"]\r\n[Assign TF01=MT02]\r\n[&Lookup Ref=\"Client\"]\r\n[&Bogus]";
            Ui.Click(window, "miToolsCheck");
            var parts = Ui.Field<TreeView>(window, "tvScriptParts").Nodes;
            // "[Assign" lacks its '&' yet still counts as an Assign command, "[&Bogus]" is
            // unknown, and the If is never closed. Commands come out as Assign, If, Lookup rather
            // than in script order.
            Assert.Equal(new[] { "Missing '&'", "Command is unknown", "Outstanding end block: If" }, parts[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Assign", "If", "Lookup" }, parts[1].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Client", parts[2].Nodes[0].Text);
            Assert.Equal("MT02", parts[3].Nodes[0].Text);
            Assert.Equal("PI01", parts[4].Nodes[0].Text);
            Assert.Equal("TF01", parts[5].Nodes[0].Text);
        });

        [Fact]
        public void RemoveCommentsFromTheSelectedLines() => Ui.Run(() =>
        {
            var window = Window("* one\r\n[&Quit]\r\n* two\r\n[&Quit]");
            // Offset 0 with length 18 runs from the first comment into "* two", which starts at
            // offset 16, so both comment lines are taken.
            Ui.Select(Ui.Editor(window), 0, 18);
            var said = new List<string>();
            Ui.AnswerMessage("OK", said);
            Ui.Click(window, "miToolsRemComments");
            Assert.Equal("2 comments removed.", said.Single());
            Assert.Equal("[&Quit]\r\n \r\n[&Quit]", Ui.Editor(window).Text);

            // Each line whose text goes counts, and lines with only instructions count for none.
            foreach (var (script, count) in new[] { ("[&A]\r\n* one\r\n[&B]\r\n* two\r\n* three\r\n[&C]", 3), ("[&A]\r\n[&B]", 0) })
            {
                Ui.Editor(window).Text = script;
                Ui.Select(Ui.Editor(window), 0, script.Length);
                Ui.AnswerMessage("OK", said);
                Ui.Click(window, "miToolsRemComments");
                Assert.Equal(count + " comments removed.", said.Last());
            }
        });

        [Fact]
        public void CheckSelectsRewritesOldSelectCommands() => Ui.Run(() =>
        {
            var window = Window("[&Select Entity, Client, Create]\r\n[&Select Role, Matter]\r\n[&If Status(Select)=\"0\"]\r\n[&EndIf]\r\n[&Select Thing, X]");
            var said = new List<string>();
            Ui.AnswerMessage("OK", said);
            Ui.Click(window, "miToolsCheckSelect");
            // Two Selects are rewritten, to CreateEntity and SelectRole. The Status(Select) after
            // the role Select follows it to SelectRole without being counted, and "Select Thing"
            // has no known type.
            Assert.Equal("2 commands updated.", said.Single());
            Assert.Equal("[&CreateEntity Client]\r\n[&SelectRole Matter]\r\n[&If Status(SelectRole)=\"0\"]\r\n[&EndIf]\r\n[&Select Thing, X]", Ui.Editor(window).Text);

            // A Select of no known type is left as written and not counted.
            Ui.AnswerMessage("OK", said);
            Ui.Click(window, "miToolsCheckSelect");
            Assert.Equal("0 commands updated.", said.Last());
        });

        [Fact]
        public void RenumberTempsRenumbersTheRangeAndRechecks() => Ui.Run(() =>
        {
            var window = Window("[&Assign TF03=TF05]\r\n[&Assign LF01=TF03]");
            Ui.OnDialog<Form_RenumberTemps>(dialog =>
            {
                // The source range defaults to the lowest and highest TF numbers used, 3 and 5.
                // From a start of 10 the preview maps only numbers in use, so TF03 becomes TF10
                // and TF05 becomes TF11, with TF04 skipped and LF01 left alone.
                Assert.Equal(3, Ui.Field<NumericUpDown>(dialog, "nudSourceStart").Value);
                Assert.Equal(5, Ui.Field<NumericUpDown>(dialog, "nudSourceEnd").Value);
                Ui.Field<NumericUpDown>(dialog, "nudDestStart").Value = 10;
                var preview = Ui.Field<ListView>(dialog, "lvPreview").Items;
                Assert.Equal("TF03 TF10|TF05 TF11", string.Join("|", preview.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text)));
                Ui.Field<Button>(dialog, "btnRenumber").PerformClick();
            });
            Ui.Click(window, "miToolsRenumTemps");
            Assert.Equal("[&Assign TF10=TF11]\r\n[&Assign LF01=TF10]", Ui.Editor(window).Text);
            // The temps root is rebuilt after renumbering, so TF10 is listed in it.
            Assert.Equal("TF10", Ui.Field<TreeView>(window, "tvScriptParts").Nodes[5].Nodes[1].Text);
        });

        [Fact]
        public void OptionsShowEachControlInsideItsPageAndThePreviewInItsColours() => Ui.Run(() =>
        {
            var window = Window("[&Quit]");
            Ui.OnDialog<Form_Settings>(dialog =>
            {
                var tabs = Ui.Field<TabControl>(dialog, "tcMain");
                // The checkbox keeps the default control font size, not the editor's font.
                Assert.Equal(Control.DefaultFont.Size, Ui.Field<CheckBox>(dialog, "cbAutoOpen").Font.Size);
                for (var page = 0; page < tabs.TabCount; page++)
                {
                    tabs.SelectedIndex = page;
                    Ui.Pump();
                    // Every nested control on each page must lie within its parent's client area,
                    // checked after the page has been selected and laid out.
                    foreach (var control in All(dialog))
                        Assert.True(control.Parent.ClientRectangle.Contains(control.Bounds), control.Name + " lies outside " + control.Parent.Name);
                }
                tabs.SelectedIndex = 1;
                var preview = Ui.Field<ICSharpCode.TextEditor.TextEditorControl>(dialog, "tecPreview").ActiveTextAreaControl.TextArea;
                // Coloured once the page has first shown and the editor's colouring timer has ticked: the comment in green.
                Ui.Pump(20);
                Assert.True(Ui.Share(preview, 0, preview.Text.IndexOf('\n'), System.Drawing.Color.Green) > 0, "comment in green");
                var message = preview.Text.IndexOf("Message");
                // More than half of the pixels behind the seven letters of "Message" must show the
                // command colour of a fresh HighlightColors.
                Assert.True(Ui.Share(preview, message, message + 7, new HighlightColors().Commands) > 0.5);
                Ui.Field<Button>(dialog, "btnDone").PerformClick();
            });
            Ui.Click(window, "miToolsOptions");
        });

        [Fact]
        public void AfterAFontChangeATabIndentedLineShowsItsHighlightBehindItsWordAndNoGap() => Ui.Run(() =>
        {
            var window = Window("[&If IF01=\"1\"]\r\n\t[&Assign PO01=\"Yes\"]\r\n[&EndIf]\r\n");
            Ui.Click(window, "miToolsCheck");
            // The commands root is checked before the font change, so the line carries the yellow
            // highlight that the pixel scan looks for.
            Ui.Field<TreeView>(window, "tvScriptParts").Nodes[1].Checked = true;
            Ui.OnDialog<Form_Settings>(dialog =>
            {
                Ui.Field<ICSharpCode.TextEditor.TextEditorControl>(dialog, "tecPreview").Font = new System.Drawing.Font("Consolas", 14f, System.Drawing.FontStyle.Bold);
                Ui.Field<Button>(dialog, "btnDone").PerformClick();
            });
            Ui.Click(window, "miToolsOptions");
            var box = Ui.Editor(window).ActiveTextAreaControl.TextArea;
            // top is the screen row of the tab-indented line, and charWidth the width of one
            // character, taken from the first two characters' positions.
            var top = box.GetPositionFromCharIndex(box.Text.IndexOf('\t')).Y;
            var charWidth = box.GetPositionFromCharIndex(1).X - box.GetPositionFromCharIndex(0).X;
            // The tab-indented line as the screen shows it: the columns with ink, and the first with yellow.
            var ink = new List<int>();
            var yellow = -1;
            using (var shot = Ui.Shot(box))
                for (var x = 0; x < shot.Width; x++)
                    for (var y = top; y < top + box.Font.Height; y++)
                    {
                        var pixel = shot.GetPixel(x, y);
                        if (pixel.ToArgb() == System.Drawing.Color.Yellow.ToArgb() && yellow < 0) yellow = x;
                        if (pixel.R + pixel.G + pixel.B < 384) { ink.Add(x); break; }
                    }
            // No gap between inked columns may exceed two characters, and the yellow must begin
            // one to three characters after the first ink.
            Assert.InRange(ink.Zip(ink.Skip(1), (left, right) => right - left).Max(), 1, 2 * charWidth);
            Assert.InRange(yellow - ink[0], charWidth, 3 * charWidth);
        });

        /// <summary>
        /// Yields each control and then, depth first, all controls inside it.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        [Fact]
        public void OptionsAreAppliedWhenTheyClose() => Ui.Run(() =>
        {
            var window = Window("[&Quit]");
            var folder = Directory.CreateDirectory(Path.Combine(Ui.DataFolder, "Shared")).FullName;
            Ui.OnDialog<Form_Settings>(dialog =>
            {
                // With nothing stored, auto-open and auto-save are off, as the editor reads them.
                Assert.False(Ui.Field<CheckBox>(dialog, "cbAutoOpen").Checked);
                Assert.False(Ui.Field<CheckBox>(dialog, "cbAutoSave").Checked);
                var tabs = Ui.Field<TabControl>(dialog, "tcMain");
                tabs.SelectedIndex = 1;
                Ui.Field<CheckBox>(dialog, "cbAntiAlias").Checked = true;
                Ui.Field<ICSharpCode.TextEditor.TextEditorControl>(dialog, "tecPreview").Font = new System.Drawing.Font("Courier New", 14f);
                tabs.SelectedIndex = 2;
                Ui.Field<TextBox>(dialog, "tbSnippetName").Text = "Shared";
                Ui.Field<TextBox>(dialog, "tbSnippetLocation").Text = folder;
                Ui.Field<Button>(dialog, "btnSnippetAdd").PerformClick();
                Assert.Equal("Shared", Ui.Field<ListView>(dialog, "lvSnippets").Items.Cast<ListViewItem>().Single().Text);
                Ui.Field<Button>(dialog, "btnDone").PerformClick();
            });
            Ui.Click(window, "miToolsOptions");
            // The settings reach the open window once the dialog closes.
            Assert.True(Ui.Editor(window).UseAntiAliasFont);
            Assert.Equal(14f, Ui.Editor(window).Font.Size);
            // Reading AutoOpen with a default of true gives false, so an off value was stored
            // rather than nothing.
            Assert.False(GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext.Current.AppSettings.GetValue("Integration\\AutoOpen", true));
            var roots = Ui.Field<TreeView>(Ui.Field<Control_Snippets>(window, "cntrlSnippets"), "tvBrowser").Nodes;
            Assert.Equal(new[] { "My Snippets", "Shared" }, roots.Cast<TreeNode>().Select(n => n.Text));

            // A new context on the same data folder, which NewWindow keeps, shows that the font
            // settings come back from what was stored.
            new GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext();
            var next = Ui.NewWindow();
            Assert.True(Ui.Editor(next).UseAntiAliasFont);
            Assert.Equal(14f, Ui.Editor(next).Font.Size);
        });
    }
}
