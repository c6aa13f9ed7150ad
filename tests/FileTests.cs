/*
 * Exercises the main window's File menu end to end. Each test builds windows from script files,
 * clicks menu items by name, and checks the editor text, the window title, files on disk and the
 * open forms in ExecutionContext.Current.Forms. Answers to message boxes and dialogs are queued
 * before the click that raises them. The title carries the file name and gains a trailing " *"
 * while there are unsaved changes, which several tests read as the change mark. The exit test also
 * checks that the window layout outlives its ExecutionContext and reappears in a fresh one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;
using ExecutionContext = GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext;

namespace ScriptEditor.Tests
{
    public class FileTests
    {
        /// <summary>
        /// New leaves the first window as it is and adds a second form whose editor is empty.
        /// </summary>
        [Fact]
        public void NewOpensAnotherBlankWindow() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("a.vfs", "[&Quit]"));
            Ui.Click(window, "miFileNew");
            Assert.Equal(2, ExecutionContext.Current.Forms.Count);
            Assert.Equal(string.Empty, Ui.Editor((Form_Main)ExecutionContext.Current.Forms[1]).Text);
        });

        /// <summary>
        /// The script is written with a bare "\n" and read back with "\r\n", so loading turns line
        /// endings into CR LF; the title then names the opened file.
        /// </summary>
        [Fact]
        public void OpenLoadsTheChosenScript() => Ui.Run(() =>
        {
            var window = Ui.NewWindow();
            var path = Ui.Script("open.vfs", "[&Assign TF01=\"1\"]\n");
            Ui.AnswerFileDialog(path);
            Ui.Click(window, "miFileOpen");
            Assert.Equal("[&Assign TF01=\"1\"]\r\n", Ui.Editor(window).Text);
            Assert.Equal("VisualFiles Script Editor - open.vfs", window.Text);
        });

        /// <summary>
        /// Typing "x" marks the script changed, so Open must prompt first. Answering Cancel stops
        /// the open, and the typed text stays in front of the original "[&amp;Quit]".
        /// </summary>
        [Fact]
        public void OpenAsksAboutUnsavedChangesAndCancelKeepsTheScript() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("kept.vfs", "[&Quit]"));
            Ui.Type(Ui.Editor(window), "x");
            var said = new List<string>();
            Ui.AnswerMessage("Cancel", said);
            Ui.Click(window, "miFileOpen");
            Assert.Equal("The current script has been changed. Would you like to save the changes ?", said.Single());
            Assert.Equal("x[&Quit]", Ui.Editor(window).Text);
        });

        [Fact]
        public void SaveWritesTheFileAndClearsTheChangeMark() => Ui.Run(() =>
        {
            var path = Ui.Script("save.vfs", "[&Quit]");
            var window = Ui.NewWindow(path);
            Ui.Type(Ui.Editor(window), "* note\n");
            // Typing adds " *" to the title, and saving removes it.
            Assert.Equal("VisualFiles Script Editor - save.vfs *", window.Text);
            Ui.Click(window, "miFileSave");
            // The typed "\n" reaches the disk as "\r\n", ahead of the original text.
            Assert.Equal("* note\r\n[&Quit]", File.ReadAllText(path));
            Assert.Equal("VisualFiles Script Editor - save.vfs", window.Text);
        });

        /// <summary>
        /// With no file behind the window, Save behaves as Save As: the queued file dialog answer
        /// becomes both the path written and the name in the title.
        /// </summary>
        [Fact]
        public void SaveWithNoFileGoesToSaveAs() => Ui.Run(() =>
        {
            var window = Ui.NewWindow();
            Ui.Type(Ui.Editor(window), "[&Quit]");
            var path = Path.Combine(Ui.DataFolder, "new.vfs");
            Ui.AnswerFileDialog(path);
            Ui.Click(window, "miFileSave");
            Assert.Equal("[&Quit]", File.ReadAllText(path));
            Assert.Equal("VisualFiles Script Editor - new.vfs", window.Text);
        });

        /// <summary>
        /// Saving as a snippet offers two roots, "My Snippets" and the shared folder set up just
        /// before. Save stays disabled until a folder node is selected and a name is typed.
        /// </summary>
        [Fact]
        public void SaveAsSnippetWritesTheSnippetAndOpensItInSnippetMode() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("doc.vfs", "[&Assign TF01=\"<~Selection~>\"]"));
            // The shared snippets folder is read from user settings, so it is created and stored
            // before the dialog opens.
            ExecutionContext.Current.UserSettings["Snippets\\Shared"] = Directory.CreateDirectory(Path.Combine(Ui.DataFolder, "Shared")).FullName;
            Ui.OnDialog<Form_SaveSnippet>(dialog =>
            {
                var save = Ui.Field<Button>(dialog, "btnSave");
                Assert.False(save.Enabled);
                var tree = Ui.Field<TreeView>(Ui.Field<Control_Snippets>(dialog, "cntrlSnippets"), "tvBrowser");
                Assert.Equal(new[] { "My Snippets", "Shared" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                tree.SelectedNode = tree.Nodes[0];
                Ui.Field<TextBox>(dialog, "tbName").Text = "Assign";
                Assert.True(save.Enabled);
                save.PerformClick();
            });
            Ui.Click(window, "miFileSaveAsSnippet");
            // Choosing "My Snippets" with the name "Assign" puts the file at
            // UserDataPath\Snippets\Assign.vfs, with the text unchanged and the placeholder kept.
            var snippet = Path.Combine(ExecutionContext.Current.UserDataPath, "Snippets", "Assign.vfs");
            Assert.Equal("[&Assign TF01=\"<~Selection~>\"]", File.ReadAllText(snippet));
            // The snippet opens as a second form that is not in document mode: its parts tree
            // turns light yellow, and Open and the snippet menu are hidden.
            var snippetWindow = (Form_Main)ExecutionContext.Current.Forms[1];
            Assert.False(snippetWindow.DocumentEditMode);
            Assert.Equal(Color.LightYellow, Ui.Field<TreeView>(snippetWindow, "tvScriptParts").BackColor);
            Assert.False(Ui.Field<ToolStripMenuItem>(snippetWindow, "miFileOpen").Visible);
            Assert.False(Ui.Field<ToolStripMenuItem>(snippetWindow, "tmiSnippet").Visible);

            // In snippet mode, Save As shows the snippet dialog again; asked proves it appeared,
            // and Cancel closes it.
            var asked = false;
            Ui.OnDialog<Form_SaveSnippet>(dialog => { asked = true; Ui.Field<Button>(dialog, "btnCancel").PerformClick(); });
            Ui.Click(snippetWindow, "miFileSaveAs");
            Assert.True(asked);
        });

        [Fact]
        public void ExitAsksToSaveAndKeepsTheWindowSettings() => Ui.Run(() =>
        {
            var path = Ui.Script("exit.vfs", "[&Quit]");
            var window = Ui.NewWindow(path);
            // Bounds, splitter positions and the whitespace toggle are changed here, so the fresh
            // window at the end can prove each one was stored on exit.
            window.SetBounds(40, 50, 700, 600);
            Ui.Field<Splitter>(window, "spltrVirtical").SplitPosition = 220;
            Ui.Field<Splitter>(window, "spltrHorizontal").SplitPosition = 120;
            Ui.Pump();
            // The tree height is read after the splitters move, so the later window is compared
            // with this value rather than a fixed number.
            var partsHeight = Ui.Field<TreeView>(window, "tvScriptParts").Height;
            Ui.Click(window, "miEditWhiteSpace");
            Ui.Type(Ui.Editor(window), "*");
            // A save that fails leaves the window open with its changes.
            var said = new List<string>();
            // Holding the file open with FileShare.None makes the save fail. Yes asks to save, and
            // the queued OK dismisses the error message that follows.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Ui.AnswerMessage("Yes", said, () => Ui.AnswerMessage("OK", said));
                Ui.Click(window, "miFileExit");
            }
            Assert.StartsWith("The following error occurred saving the script:", said.Last());
            // After the failed save, one form is still open and the title still shows " *".
            Assert.Single(ExecutionContext.Current.Forms);
            Assert.Equal("VisualFiles Script Editor - exit.vfs *", window.Text);
            // With the lock released, Yes saves "*" ahead of the text and the window closes,
            // leaving no forms.
            Ui.AnswerMessage("Yes");
            Ui.Click(window, "miFileExit");
            Assert.Equal("*[&Quit]", File.ReadAllText(path));
            Assert.Empty(ExecutionContext.Current.Forms);

            // A fresh ExecutionContext stands for the next run. Its new window must show bounds
            // (40, 50, 700, 600), a parts tree 220 wide from the vertical splitter, the same tree
            // height, and end-of-line markers with the menu item ticked.
            new ExecutionContext();
            var next = Ui.NewWindow();
            Assert.Equal(new Rectangle(40, 50, 700, 600), next.Bounds);
            Assert.Equal(220, Ui.Field<TreeView>(next, "tvScriptParts").Width);
            Assert.Equal(partsHeight, Ui.Field<TreeView>(next, "tvScriptParts").Height);
            Assert.True(Ui.Editor(next).ShowEOLMarkers);
            Assert.True(Ui.Field<ToolStripMenuItem>(next, "miEditWhiteSpace").Checked);
        });

        [Fact]
        public void DroppedFileLoadsIntoAnEmptyEditorElseAnotherWindow() => Ui.Run(() =>
        {
            var window = Ui.NewWindow();
            var first = Ui.Script("drop1.vfs", "[&Quit]");
            var second = Ui.Script("drop2.vfs", "* two");
            var editor = Ui.Editor(window);
            // OnDragDrop is protected on Control, so it is called by reflection with a FileDrop of
            // two paths, as a drop onto the editor would raise it.
            var drop = typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic);
            var data = new DataObject(DataFormats.FileDrop, new[] { first, second });
            drop.Invoke(editor, new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
            Ui.Pump();
            // The first file fills the empty editor, and the second opens in a second window.
            Assert.Equal("[&Quit]", editor.Text);
            Assert.Equal(2, ExecutionContext.Current.Forms.Count);
            Assert.Equal("* two", Ui.Editor((Form_Main)ExecutionContext.Current.Forms[1]).Text);
        });
    }
}
