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
            Assert.Equal(new[] { 2, 9, 23, 35 }, markers.Select(m => m.Offset));
            Assert.Equal(new[] { Color.Yellow, Color.PaleGreen, Color.Yellow, Color.PaleGreen }.Select(c => c.ToArgb()), markers.Select(m => m.Color.ToArgb()));
            var box = editor.ActiveTextAreaControl.TextArea;
            box.Select(34, 1);
            Assert.Equal(Color.PaleGreen.ToArgb(), box.SelectionBackColor.ToArgb());

            Ui.Select(editor, 0, 0);
            Ui.Click(window, "tbbSPNext");
            Ui.Click(window, "tbbSPNext");
            Assert.Equal("TF01", editor.ActiveTextAreaControl.SelectionManager.SelectedText);
            Ui.Click(window, "tbbSPPrev");
            Assert.Equal("Assign", editor.ActiveTextAreaControl.SelectionManager.SelectedText);
        });

        [Fact]
        public void CopyListsThePartsAndClearEmptiesTheTree() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("parts.vfs", "[&Assign TF01=MT01]\r\n"));
            Ui.Click(window, "tbbSPCopy");
            Assert.Equal("Commands\r\n\tAssign\r\nReferences\r\nData Field\r\n\tMT01\r\nSession Temporary\r\n\tTF01", Clipboard.GetText());
            Ui.Click(window, "pmiClear");
            Assert.All(Ui.Field<TreeView>(window, "tvScriptParts").Nodes.Cast<TreeNode>(), n => Assert.Empty(n.Nodes));
        });
    }
}
