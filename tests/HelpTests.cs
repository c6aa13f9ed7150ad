/*
 * Checks F1 help and the Help menu. F1 is sent through the editor's text area and counts as
 * handled only once a help file is set in the application settings. About and Check for Updates
 * must show the program's text and version.
 */
using System.Reflection;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using WelmeLio.ApplicationCore.Forms.Dialogs;
using Xunit;
using ExecutionContext = GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext;

namespace ScriptEditor.Tests
{
    public class HelpTests
    {
        /// <summary>
        /// Calls the protected RichTextBox.ProcessCmdKey on the text area with F1 by reflection. It
        /// returns the Handled value that HelpRequested carried, and stays false if the event never
        /// fires.
        /// </summary>
        private static bool PressF1(Form_Main window)
        {
            var editor = Ui.Editor(window);
            var handled = false;
            editor.HelpRequested += (sender, e) => handled = e.Handled;
            var box = editor.ActiveTextAreaControl.TextArea;
            var message = new Message();
            typeof(RichTextBox).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { message, Keys.F1 });
            return handled;
        }

        [Fact]
        public void F1IsHandledByTheHelpFileFromOptions() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("help.vfs", "[&Assign TF01=\"\"]"));
            // The caret at offset 4 sits inside the word "Assign", so F1 has a word under it.
            Ui.Select(Ui.Editor(window), 4, 0);
            Assert.False(PressF1(window));
            // Pointing Integration\HelpFile at a file is what turns F1 from unhandled to handled.
            ExecutionContext.Current.AppSettings["Integration\\HelpFile"] = Ui.Script("script.chm", "help");
            Assert.True(PressF1(window));
        });

        [Fact]
        public void AboutAndCheckForUpdatesShowTheProgramAndItsVersion() => Ui.Run(() =>
        {
            var window = Ui.NewWindow();
            string about = null, version = null;
            Ui.OnDialog<AboutDialog>(dialog => { about = dialog.HTMLMessage; dialog.Close(); });
            Ui.Click(window, "miHelpAbout");
            Assert.StartsWith("Thank you for using VisualFiles Script Editor.", about);
            Assert.Contains("visiting the website www.welmelio.eu", about);
            Ui.OnDialog<VersionCheck>(dialog => { version = dialog.Controls[0].Text; dialog.Close(); });
            Ui.Click(window, "miHelpCheckUpdates");
            Assert.StartsWith("VisualFiles Script Editor version 1.0.0", version);
        });
    }
}
