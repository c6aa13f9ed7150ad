/*
 * Checks the script parts tree. Ticking nodes highlights their occurrences in the editor with text
 * markers, and the toolbar's Previous and Next buttons move the selection between highlights. Copy
 * puts the tree on the clipboard as indented text, and Clear empties it. Top-level nodes are
 * reached by position.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;

namespace ScriptEditor.Tests
{
    public class PartsTests
    {
        [Fact]
        public void TickedPartsAreHighlightedAndPreviousNextJumpBetweenThem() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("parts.vfs", "[&Assign TF01=MT01]\r\n[&Assign TF02=TF01]\r\n"));
            var editor = Ui.Editor(window);
            var parts = Ui.Field<TreeView>(window, "tvScriptParts").Nodes;
            parts[5].Nodes.Cast<TreeNode>().First(n => n.Text == "TF01").Checked = true;
            parts[1].Checked = true;
            var markers = editor.Document.MarkerStrategy.TextMarker;
            // In "[&Assign TF01=MT01]\r\n[&Assign TF02=TF01]", the commands at 2 and 23 take the
            // yellow of node 1, and TF01 at 9 and 35 takes the pale green of its field node. MT01
            // and TF02 get no marker.
            Assert.Equal(new[] { 2, 9, 23, 35 }, markers.Select(m => m.Offset));
            Assert.Equal(new[] { Color.Yellow, Color.PaleGreen, Color.Yellow, Color.PaleGreen }.Select(c => c.ToArgb()), markers.Select(m => m.Color.ToArgb()));
            var box = editor.ActiveTextAreaControl.TextArea;
            // Besides the stored markers, the screen itself is checked over each range; the "[&"
            // before offset 2 must carry no yellow.
            Assert.True(Ui.Share(box, 2, 8, Color.Yellow) > 0.5, "Assign in yellow");
            Assert.True(Ui.Share(box, 35, 39, Color.PaleGreen) > 0.5, "TF01 in pale green");
            Assert.Equal(0, Ui.Share(box, 0, 2, Color.Yellow));

            // From offset 0, Next selects Assign at 2 and then TF01 at 9; Previous goes back to
            // Assign.
            Ui.Select(editor, 0, 0);
            Ui.Click(window, "tbbSPNext");
            Ui.Click(window, "tbbSPNext");
            Assert.Equal("TF01", editor.ActiveTextAreaControl.SelectionManager.SelectedText);
            Ui.Click(window, "tbbSPPrev");
            Assert.Equal("Assign", editor.ActiveTextAreaControl.SelectionManager.SelectedText);

            // Unticking node 1 removes its yellow from the screen.
            parts[1].Checked = false;
            Assert.Equal(0, Ui.Share(box, 2, 8, Color.Yellow));

            // Previous gets back to a highlight that starts one character before the selected one.
            editor.Text = "[&Assign ,TF01=\"x\"]";
            // miToolsCheck is clicked after the text is replaced and before any ticking, so the
            // nodes ticked below belong to the new text.
            Ui.Click(window, "miToolsCheck");
            parts[0].Nodes[0].Checked = true;
            parts[1].Checked = true;
            Ui.Select(editor, 0, 0);
            Ui.Click(window, "tbbSPNext");
            var first = editor.ActiveTextAreaControl.SelectionManager.SelectedText;
            Ui.Click(window, "tbbSPNext");
            Ui.Click(window, "tbbSPPrev");
            Assert.Equal(first, editor.ActiveTextAreaControl.SelectionManager.SelectedText);
        });

        [Fact]
        public void CopyListsThePartsAndClearEmptiesTheTree() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("parts.vfs", "[&Assign TF01=MT01]\r\n"));
            // Copy writes each heading on its own line, with its items indented by a tab.
            Ui.Click(window, "tbbSPCopy");
            Assert.Equal("Commands\r\n\tAssign\r\nReferences\r\nData Field\r\n\tMT01\r\nSession Temporary\r\n\tTF01", Clipboard.GetText());
            // Fields are listed by kind, data fields first, each kind under one heading.
            Ui.Editor(window).Text = "[&Assign PI01=LF01]\r\n[&Assign MT01=RT01]";
            Ui.Click(window, "miToolsCheck");
            Ui.Click(window, "tbbSPCopy");
            Assert.EndsWith("Data Field\r\n\tMT01\r\n\tRT01\r\nInput Parameter\r\n\tPI01\r\nLocal Temporary\r\n\tLF01", Clipboard.GetText());
            // Clear leaves every top-level node without children.
            Ui.Click(window, "pmiClear");
            Assert.All(Ui.Field<TreeView>(window, "tvScriptParts").Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
        });
    }
}
