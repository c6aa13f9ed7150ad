/*
 * Checks how script text moves between the editor and the host's script windows, which the editor
 * finds as files in the folder named by the SCRIPT_HOST_WINDOWS variable. The tests cover listing
 * and opening those windows, saving back to them, opening and saving automatically when the
 * settings ask for it, and reloading on activation after the file changed. Ui.Run clears that
 * variable for each test, so only the folder Host makes is seen.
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
    /// <summary>The VisualFiles and Sol/Case script windows, through the host-window stand-in's folder.</summary>
    public class SourceTests
    {
        /// <summary>
        /// Takes file names and texts in pairs, so it needs an even number of arguments. The files
        /// go in a host folder under this test's data folder, which the variable then points at.
        /// </summary>
        private static string Host(params string[] windows)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Ui.DataFolder, "host")).FullName;
            for (var i = 0; i < windows.Length; i += 2) File.WriteAllText(Path.Combine(folder, windows[i]), windows[i + 1]);
            Environment.SetEnvironmentVariable("SCRIPT_HOST_WINDOWS", folder);
            return folder;
        }

        /// <summary>
        /// Calls Form's protected OnActivated by reflection, which runs the window's Activated
        /// handlers as if it had come to the front, then pumps so their work finishes.
        /// </summary>
        private static void Activate(Form form)
        {
            typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { EventArgs.Empty });
            Ui.Pump();
        }

        [Fact]
        public void OpenFromSourceListsTheScriptWindowsAndLoadsTheChosenOne() => Ui.Run(() =>
        {
            // Of these three files the dialog lists two: the .RichEdit20W one as VisualFiles and
            // "Script Case.Edit" as SolCase, with SolCase first. "Notes.Edit" is not listed.
            Host("Script Matter.RichEdit20W", "[&Assign TF01=\"vf\"]", "Script Case.Edit", "* solcase", "Notes.Edit", "not a script window");
            var window = Ui.NewWindow();
            Ui.OnDialog<OpenSourceDialog_Form>(dialog =>
            {
                Assert.Equal("Open from Source", dialog.Text);
                var rows = Ui.Field<ListView>(dialog, "lvAvailable").Items.Cast<ListViewItem>();
                Assert.Equal(new[] { "SolCase Script Case", "VisualFiles Script Matter" }, rows.Select(r => r.Text + " " + r.SubItems[1].Text));
                Ui.Field<ListView>(dialog, "lvAvailable").Items[1].Selected = true;
                Ui.Field<Button>(dialog, "btnOK").PerformClick();
            });
            Ui.Click(window, "miFileOpenSource");
            Assert.Equal("[&Assign TF01=\"vf\"]", Ui.Editor(window).Text);
            Assert.Equal("VisualFiles Script Editor - Script Matter", window.Text);
        });

        [Fact]
        public void SaveToSourceWritesTheScriptBack() => Ui.Run(() =>
        {
            var host = Host("Script Case.Edit", "* old");
            var window = Ui.NewWindow(Ui.Script("local.vfs", "[&Quit]"));
            Ui.OnDialog<OpenSourceDialog_Form>(dialog =>
            {
                Assert.Equal("Save to Source", dialog.Text);
                // OK is pressed with no row chosen; with only one window listed, the text goes to
                // that one.
                Ui.Field<Button>(dialog, "btnOK").PerformClick();
            });
            Ui.Click(window, "miFileSaveSource");
            Assert.Equal("[&Quit]", File.ReadAllText(Path.Combine(host, "Script Case.Edit")));
            Assert.Equal("VisualFiles Script Editor - Script Case", window.Text);
        });

        [Fact]
        public void AutoOpenAtStartAndAutoSaveAtClose() => Ui.Run(() =>
        {
            var host = Host("Script Matter.RichEdit20W", "[&Quit]");
            // The context is made first so the two settings can be set on it. NewWindow keeps that
            // context because its data path lies in this test's folder, and the window then opens
            // the source at start.
            new ExecutionContext();
            ExecutionContext.Current.AppSettings["Integration\\AutoOpen"] = true;
            ExecutionContext.Current.AppSettings["Integration\\AutoSave"] = true;
            var window = Ui.NewWindow();
            Assert.Equal("[&Quit]", Ui.Editor(window).Text);
            // Typing at caret offset 0 puts the words before [&Quit], and closing the window
            // writes the whole text back to the host file.
            Ui.Type(Ui.Editor(window), "* saved ");
            window.Close();
            Assert.Equal("* saved [&Quit]", File.ReadAllText(Path.Combine(host, "Script Matter.RichEdit20W")));
        });

        [Fact]
        public void WithoutAutoOpenNoSourceIsOpened() => Ui.Run(() =>
        {
            Host("Script Matter.RichEdit20W", "[&Quit]");
            var window = Ui.NewWindow();
            Assert.Equal(string.Empty, Ui.Editor(window).Text);
        });

        [Fact]
        public void AReloadShowsTheTopOfTheScript() => Ui.Run(() =>
        {
            var host = Host("Script Matter.RichEdit20W", Ui.LongScript());
            var window = Ui.NewWindow();
            Ui.OnDialog<OpenSourceDialog_Form>(dialog => Ui.Field<Button>(dialog, "btnOK").PerformClick());
            Ui.Click(window, "miFileOpenSource");
            var editor = Ui.Editor(window);
            editor.ActiveTextAreaControl.Caret.Position = new System.Drawing.Point(3, 300);
            Ui.Pump();
            Assert.True(Ui.FirstShownLine(editor.ActiveTextAreaControl.TextArea) > 250);
            File.WriteAllText(Path.Combine(host, "Script Matter.RichEdit20W"), "* changed\r\n" + Ui.LongScript());
            Activate(window);
            Assert.Equal(0, Ui.FirstShownLine(editor.ActiveTextAreaControl.TextArea));
        });

        [Fact]
        public void OutsideChangeReloadsSilentlyOrAsksWhenThereAreEdits() => Ui.Run(() =>
        {
            var host = Host("Script Matter.RichEdit20W", "[&Quit]");
            var file = Path.Combine(host, "Script Matter.RichEdit20W");
            var window = Ui.NewWindow();
            Ui.OnDialog<OpenSourceDialog_Form>(dialog => Ui.Field<Button>(dialog, "btnOK").PerformClick());
            Ui.Click(window, "miFileOpenSource");

            // Written with a bare line feed, yet the editor shows a CR LF pair; with no edits,
            // activation reloads without asking.
            File.WriteAllText(file, "* changed\n[&Quit]");
            Activate(window);
            Assert.Equal("* changed\r\n[&Quit]", Ui.Editor(window).Text);

            Ui.Type(Ui.Editor(window), "* mine ");
            File.WriteAllText(file, "* changed again");
            var said = new List<string>();
            Ui.AnswerMessage("No", said);
            Activate(window);
            Assert.Equal("The source script has been changed. Would you like to load the changes ?", said.Single());
            Assert.Equal("* mine * changed\r\n[&Quit]", Ui.Editor(window).Text);
            // A second activation, with the file unchanged since the declined reload, asks nothing
            // more.
            Activate(window);
            Assert.Single(said);
        });
    }
}
