/*
 * Starts the program through its private static Main, found by reflection, on the Ui test thread.
 * Start arms a Windows Forms timer before calling Main, so the checks run as ticks inside Main's
 * own message loop. Closing every window lets Main return, and only then is a failure from the
 * checks thrown back to the test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;

namespace ScriptEditor.Tests
{
    public class StartTests
    {
        /// <summary>Starts the program as its entry point does; once its windows are up, inspects them, closes them all and waits for it to end.</summary>
        private static void Start(string[] args, Action<ExecutionContext> inspect, Func<bool> ready = null)
        {
            var timer = new Timer { Interval = 100 };
            // After 30 seconds the checks run even if some window is still hidden or not ready, so
            // a stalled start fails on its asserts instead of waiting on.
            var deadline = DateTime.Now.AddSeconds(30);
            Exception failure = null;
            timer.Tick += (sender, e) =>
            {
                var context = ExecutionContext.Current;
                if (context == null || context.Forms.Count == 0) return;
                // The ready callback is only reached once every window is visible, because the ||
                // stops at its first true part.
                if (DateTime.Now < deadline && (!context.Forms.All(f => f.Visible) || (ready != null && !ready()))) return;
                timer.Stop();
                // Exceptions are caught rather than left to escape the tick into the message loop.
                // The forms are copied to a list before closing because closing removes them from
                // Forms, as the empty list after Main shows.
                try { inspect(context); }
                catch (Exception ex) { failure = ex; }
                finally { foreach (var form in context.Forms.ToList()) form.Close(); }
            };
            timer.Start();
            typeof(ExecutionContext).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
            timer.Dispose();
            // ExceptionDispatchInfo rethrows the failure with its original stack trace.
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        [Fact]
        public void StartWithNoArgumentsShowsOneBlankEditor() => Ui.Run(() =>
        {
            Start(new string[0], context =>
            {
                Assert.Single(context.Forms);
                Assert.Equal("VisualFiles Script Editor", context.Forms[0].Text);
                Assert.Equal(string.Empty, Ui.Editor((Form_Main)context.Forms[0]).Text);
            });
            Assert.Empty(ExecutionContext.Current.Forms);
        });

        [Fact]
        public void StartWithPathsOpensEachExistingScriptAndSkipsMissingOnes() => Ui.Run(() =>
        {
            var first = Ui.Script("first.vfs", "[&Assign TF01=\"a\"]\r\n");
            var second = Ui.Script("second.vfs", "* second\r\n");
            // The missing path in the middle is skipped, leaving two windows in argument order.
            Start(new[] { first, Path.Combine(Ui.DataFolder, "missing.vfs"), second }, context =>
            {
                Assert.Equal(2, context.Forms.Count);
                var window = (Form_Main)context.Forms[0];
                Assert.Equal("VisualFiles Script Editor - first.vfs", window.Text);
                Assert.Equal("[&Assign TF01=\"a\"]\r\n", Ui.Editor(window).Text);
                // The script opened before its window came is coloured.
                var box = Ui.Editor(window).ActiveTextAreaControl.TextArea;
                // Index 1 is the '&' of "[&Assign"; its blue shows the text was coloured even
                // though it was loaded before the window was shown.
                box.Select(1, 1);
                Assert.Equal(System.Drawing.Color.Blue.ToArgb(), box.SelectionColor.ToArgb());
                var parts = Ui.Field<TreeView>(window, "tvScriptParts");
                Assert.Equal("Assign", parts.Nodes[1].Nodes[0].Text);
                Assert.Equal("TF01", parts.Nodes[5].Nodes[0].Text);
                Assert.Equal("* second\r\n", Ui.Editor((Form_Main)context.Forms[1]).Text);
            });
        });

        [Fact]
        public void StartWithOnlyMissingPathsShowsBlankEditor() => Ui.Run(() =>
        {
            Start(new[] { Path.Combine(Ui.DataFolder, "missing.vfs") }, context =>
            {
                Assert.Single(context.Forms);
                Assert.Equal(string.Empty, Ui.Editor((Form_Main)context.Forms[0]).Text);
            });
        });

        [Fact]
        public void SecondStartHandsItsScriptsToTheRunningProgram() => Ui.Run(() =>
        {
            var script = Ui.Script("handed.vfs", "[&Quit]\r\n");
            Process second = null;
            Start(new string[0], context =>
            {
                Assert.True(second.HasExited, "running");
                Assert.Equal(0, second.ExitCode);
                Assert.Single(context.Forms);
                Assert.Equal("[&Quit]\r\n", Ui.Editor((Form_Main)context.Forms[0]).Text);
            }, () =>
            {
                // The second program is started only once, the first time the first program's
                // window is up, as its own process under mono with the same config folder. The
                // checks wait until it has ended and its script has reached the running window.
                if (second == null)
                {
                    var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScriptEditor.exe");
                    var start = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + script + "\"") { UseShellExecute = false };
                    start.EnvironmentVariables["XDG_CONFIG_HOME"] = Ui.DataFolder;
                    second = Process.Start(start);
                }
                return second.HasExited && Ui.Editor((Form_Main)ExecutionContext.Current.Forms[0]).Text.Length > 0;
            });
        });
    }
}
