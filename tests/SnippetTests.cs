/*
 * Exercises the snippet browser of a document window. Each test opens a window through Ui and
 * writes .vfs snippet files under the Snippets folder of that test's own user data path. It then
 * expands and selects nodes in the browser tree, whose first root stands for that folder, clicks a
 * snippet menu item, and checks the editor text, the files on disk or the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;
using ExecutionContext = GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext;

namespace ScriptEditor.Tests
{
    public class SnippetTests
    {
        /// <summary>
        /// Read through ExecutionContext.Current, so it only points at this test's folder after
        /// NewWindow has made the context; each test here calls NewWindow before writing any
        /// snippet.
        /// </summary>
        private static string MySnippets => Path.Combine(ExecutionContext.Current.UserDataPath, "Snippets");

        /// <summary>
        /// Reaches the browser tree through the window's cntrlSnippets field and that control's
        /// tvBrowser field by reflection, so both field names must stay as written.
        /// </summary>
        private static TreeView Tree(Form_Main window) => Ui.Field<TreeView>(Ui.Field<Control_Snippets>(window, "cntrlSnippets"), "tvBrowser");

        [Fact]
        public void InsertPutsTheCompiledSnippetAtTheCaret() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("doc.vfs", "[&Quit]"));
            Directory.CreateDirectory(Path.Combine(MySnippets, "Util"));
            File.WriteAllText(Path.Combine(MySnippets, "Util", "Sign.vfs"), "* <~DocumentName~> by <~UserName~>\r\n");
            var tree = Tree(window);
            tree.Nodes[0].Expand();
            Assert.Equal("Util", tree.Nodes[0].Nodes[0].Text);
            tree.Nodes[0].Nodes[0].Expand();
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0];
            Ui.Click(window, "miSnippetInsert");
            // The placeholders are filled from the document name and the user's login. With the
            // caret at offset 0 the snippet lands before the existing text, and the snippet's own
            // trailing line break keeps [&Quit] on its own line.
            Assert.Equal("* doc.vfs by " + Environment.UserName + "\r\n[&Quit]", Ui.Editor(window).Text);
        });

        [Fact]
        public void ASelectionSnippetReplacesTheSelectedLines() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("doc.vfs", "* a\r\n[&Quit]\r\n* b"));
            File.WriteAllText(Path.Combine(MySnippets, "Wrap.vfs"), "[&If IF01=\"1\"]\r\n<~Selection~>\r\n[&EndIf]");
            var tree = Tree(window);
            tree.Nodes[0].Expand();
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            // Offset 6, length 2 covers only the "&Q" inside the second line "[&Quit]", which
            // starts at offset 5. The whole line is still wrapped, so the selection is taken as
            // whole lines.
            Ui.Select(Ui.Editor(window), 6, 2);
            Ui.Click(window, "miSnippetInsert");
            Assert.Equal("* a\r\n[&If IF01=\"1\"]\r\n[&Quit]\r\n[&EndIf]\r\n* b", Ui.Editor(window).Text);

            // A snippet that opens with the selection leaves the caret where the selection went in.
            File.WriteAllText(Path.Combine(MySnippets, "Note.vfs"), "<~Selection~>\r\n* noted");
            // Note.vfs was written after the tree was filled, so a refresh is needed before it can
            // be picked.
            Ui.Click(window, "miSnippetRefresh");
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Note");
            // Offset 0, length 2 is the "* " of the first line; the whole line "* a" goes in where
            // the selection marker stands, followed by the snippet's comment line.
            Ui.Select(Ui.Editor(window), 0, 2);
            Ui.Click(window, "miSnippetInsert");
            Assert.StartsWith("* a\r\n* noted\r\n", Ui.Editor(window).Text);
            Assert.Equal(0, Ui.Editor(window).ActiveTextAreaControl.Caret.Offset);
        });

        [Fact]
        public void NewFolderRenameRefreshAndDelete() => Ui.Run(() =>
        {
            var window = Ui.NewWindow();
            var tree = Tree(window);
            tree.Nodes[0].Expand();
            tree.SelectedNode = tree.Nodes[0];
            Ui.Click(window, "miSnippetNewFolder");
            Assert.True(Directory.Exists(Path.Combine(MySnippets, "New Folder")));

            var folder = tree.Nodes[0].Nodes[0];
            var snippets = Ui.Field<Control_Snippets>(window, "cntrlSnippets");
            var edited = new NodeLabelEditEventArgs(folder, "Blocks");
            // A label edit can't be typed here, so the private AfterLabelEdit handler is called by
            // reflection with the new name. Keeping the event args lets the test see that
            // CancelEdit stayed false, meaning the rename was taken and the folder now carries the
            // new name on disk.
            typeof(Control_Snippets).GetMethod("tvBrowser_AfterLabelEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(snippets, new object[] { tree, edited });
            Assert.False(edited.CancelEdit);
            Assert.True(Directory.Exists(Path.Combine(MySnippets, "Blocks")));

            File.WriteAllText(Path.Combine(MySnippets, "Later.vfs"), "*");
            tree.SelectedNode = tree.Nodes[0];
            Ui.Click(window, "miSnippetRefresh");
            Assert.Equal(new[] { "Blocks", "Later" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));

            tree.SelectedNode = tree.Nodes[0].Nodes[1];
            // The answer is set up before the click because the confirm box is modal and the click
            // returns only once it is answered.
            Ui.AnswerMessage("Yes");
            Ui.Click(window, "miSnippetDelete");
            Assert.False(File.Exists(Path.Combine(MySnippets, "Later.vfs")));
            Assert.Single(tree.Nodes[0].Nodes);

            // New Folder in a folder not yet expanded: the folder shows, with its name being edited.
            var said = new List<string>();
            Ui.AnswerMessage("OK", said);
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Ui.Click(window, "miSnippetNewFolder");
            Assert.Empty(said);
            Assert.True(Directory.Exists(Path.Combine(MySnippets, "Blocks", "New Folder")));
            var created = tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "New Folder");
            Assert.True(created.IsEditing);
            created.EndEdit(true);

            // Deleting a snippet whose file went outside the editor deletes nothing else.
            File.WriteAllText(Path.Combine(MySnippets, "Blocks", "Gone.vfs"), "*");
            Ui.Click(window, "miSnippetRefresh");
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Gone");
            File.Delete(Path.Combine(MySnippets, "Blocks", "Gone.vfs"));
            Ui.AnswerMessage("Yes");
            Ui.Click(window, "miSnippetDelete");
            Assert.True(Directory.Exists(Path.Combine(MySnippets, "Blocks", "New Folder")));
        });

        [Fact]
        public void NewAndEditOpenSnippetModeWindows() => Ui.Run(() =>
        {
            var window = Ui.NewWindow();
            File.WriteAllText(Path.Combine(MySnippets, "Edit me.vfs"), "[&Quit]");
            Ui.Click(window, "miSnippetNew");
            // The window that clicked New is Forms[0], so the snippet window it opens is Forms[1]
            // and the one Edit opens later is Forms[2].
            var created = (Form_Main)ExecutionContext.Current.Forms[1];
            Assert.False(created.DocumentEditMode);
            Assert.False(Ui.Field<Control_Snippets>(created, "cntrlSnippets").Visible);

            var tree = Tree(window);
            tree.Nodes[0].Expand();
            tree.SelectedNode = tree.Nodes[0].Nodes[0];
            Ui.Click(window, "miSnippetEdit");
            var edited = (Form_Main)ExecutionContext.Current.Forms[2];
            Assert.False(edited.DocumentEditMode);
            Assert.Equal("[&Quit]", Ui.Editor(edited).Text);
        });
    }
}
