using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using ICSharpCode.TextEditor;
using Xunit;
using ExecutionContext = GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScriptEditor.Tests
{
    /// <summary>Runs a test on its own UI thread with its own data folder, and drives the windows.</summary>
    public static class Ui
    {
        public static string DataFolder { get; private set; }

        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Work = new System.Collections.Concurrent.BlockingCollection<Action>();
        private static Thread uiThread;
        private static bool stuck;

        /// <summary>Runs the body on the one window thread (Mono's windows want a single one), with a
        /// new data folder and no host windows.</summary>
        public static void Run(Action body)
        {
            if (stuck) throw new TimeoutException("The window thread is still held by an earlier test.");
            if (uiThread == null)
            {
                uiThread = new Thread(() => { foreach (var work in Work.GetConsumingEnumerable()) work(); }) { IsBackground = true };
                uiThread.SetApartmentState(ApartmentState.STA);
                uiThread.Start();
            }
            DataFolder = Path.Combine(Path.GetTempPath(), "se-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataFolder);
            Environment.SetEnvironmentVariable("SCRIPT_HOST_WINDOWS", null);
            Exception failure = null;
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try { body(); }
                catch (Exception e) { failure = e; }
                finally
                {
                    // An answer left over (its window never came) must not answer the next test's windows.
                    foreach (var timer in Answers) timer.Dispose();
                    Answers.Clear();
                    foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                    done.Set();
                }
            });
            if (!done.Wait(TimeSpan.FromSeconds(90)))
            {
                stuck = true;
                throw new TimeoutException("The test's window thread did not finish.");
            }
            if (failure != null) throw new Exception(failure.Message, failure);
        }

        /// <summary>A new execution context and one shown document window, as the program makes them.</summary>
        public static Form_Main NewWindow(string path = null)
        {
            if (ExecutionContext.Current == null || ExecutionContext.Current.UserDataPath.IndexOf(DataFolder, StringComparison.Ordinal) < 0)
            {
                new ExecutionContext();
            }
            var form = new Form_Main();
            ExecutionContext.Current.Forms.Add(form);
            if (path != null) form.DocumentPath = path;
            form.Show();
            Pump();
            return form;
        }

        public static void Pump(int times = 3)
        {
            for (var i = 0; i < times; i++) { Application.DoEvents(); Thread.Sleep(20); }
        }

        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        public static TextEditorControl Editor(Form_Main form) => Field<TextEditorControl>(form, "tecSource");

        public static void Click(object form, string item)
        {
            var control = Field<object>(form, item);
            if (control is ToolStripItem menu) menu.PerformClick();
            else ((Button)control).PerformClick();
            Pump();
        }

        public static void Select(TextEditorControl editor, int offset, int length)
        {
            var document = editor.Document;
            editor.ActiveTextAreaControl.SelectionManager.SetSelection(document.OffsetToPosition(offset), document.OffsetToPosition(offset + length));
        }

        /// <summary>Once a shown window that fits appears (a timer looks while a modal loop runs), answers it.</summary>
        private static readonly List<System.Windows.Forms.Timer> Answers = new List<System.Windows.Forms.Timer>();

        private static void WhenShown(Func<Form, bool> fits, Action<Form> answer)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            Answers.Add(timer);
            timer.Tick += (sender, e) =>
            {
                var window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f));
                if (window == null) return;
                timer.Stop();
                timer.Dispose();
                answer(window);
            };
            timer.Start();
        }

        /// <summary>Answers the next modal window of type T with the action.</summary>
        public static void OnDialog<T>(Action<T> answer) where T : Form =>
            WhenShown(f => f is T && f.Modal, f => answer((T)f));

        /// <summary>Answers the next message box that has a button of that text with it, records what it said, then does what is next.</summary>
        public static void AnswerMessage(string button, List<string> said = null, Action next = null) =>
            WhenShown(f => f.GetType().Name == "MessageBoxForm" && f.Controls.OfType<Button>().Any(b => b.Text.Replace("&", "") == button), box =>
            {
                said?.Add(Field<string>(box, "msgbox_text"));
                box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
                next?.Invoke();
            });

        /// <summary>Answers the next file dialog with a path and its Open or Save button.</summary>
        public static void AnswerFileDialog(string path) =>
            WhenShown(f => f.GetType().Name == "DialogForm" && f.Controls.OfType<ComboBox>().Any(), dialog =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            });

        /// <summary>Answers the next common dialog of that title (Print, Page Setup) with the button of that text.</summary>
        public static void AnswerCommonDialog(string title, string button) =>
            WhenShown(f => f.GetType().Name == "DialogForm" && f.Text == title,
                dialog => dialog.Controls.OfType<Button>().First(b => b.Text == button).PerformClick());

        /// <summary>Types text at the caret, as the keyboard would through the editor's text box.</summary>
        public static void Type(TextEditorControl editor, string text)
        {
            var box = editor.ActiveTextAreaControl.TextArea;
            box.SelectedText = text;
            Pump(1);
        }

        /// <summary>Sends the X display a user's input through xdotool, and lets the window take it.</summary>
        public static void X(string command)
        {
            using (var tool = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", command) { UseShellExecute = false }))
                tool.WaitForExit();
            Pump(10);
        }

        /// <summary>A script of 600 lines: 150 blocks of a comment, an If, an Assign (tab-indented when formatted) and an EndIf.</summary>
        public static string LongScript(bool formatted = true) => string.Join("\r\n", Enumerable.Range(0, 150)
            .Select(n => "*** block " + n + "\r\n[&If IF01=\"N\"]\r\n" + (formatted ? "\t" : "") + "[&Assign TF01=\"x\"]\r\n[&EndIf]"));

        /// <summary>The first line the text area shows whole.</summary>
        public static int FirstShownLine(ICSharpCode.TextEditor.TextArea box) =>
            Enumerable.Range(0, box.Lines.Length).First(line => box.GetPositionFromCharIndex(box.GetFirstCharIndexFromLine(line)).Y >= 0);

        /// <summary>Clicks the X display's mouse this many pixels right of a character of the text area.</summary>
        public static void ClickRightOf(ICSharpCode.TextEditor.TextArea box, int index, int pixels)
        {
            var point = box.PointToScreen(box.GetPositionFromCharIndex(index));
            X("mousemove " + (point.X + pixels) + " " + (point.Y + 4) + " click 1");
        }

        /// <summary>What the screen shows of a control.</summary>
        public static Bitmap Shot(Control control)
        {
            Pump();
            var shot = new Bitmap(control.Width, control.Height);
            using (var graphics = Graphics.FromImage(shot)) graphics.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, shot.Size);
            return shot;
        }

        /// <summary>The share of the screen behind a span of text that shows the colour.</summary>
        public static double Share(ICSharpCode.TextEditor.TextArea box, int start, int end, Color colour)
        {
            Point left = box.GetPositionFromCharIndex(start), right = box.GetPositionFromCharIndex(end);
            var area = new Rectangle(left.X, left.Y, right.X - left.X, box.Font.Height);
            var count = 0;
            using (var shot = Shot(box))
                for (var x = area.Left; x < area.Right; x++)
                    for (var y = area.Top; y < area.Bottom; y++)
                        if (shot.GetPixel(x, y).ToArgb() == colour.ToArgb()) count++;
            return (double)count / (area.Width * area.Height);
        }

        public static string Script(string name, string text)
        {
            var path = Path.Combine(DataFolder, name);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
