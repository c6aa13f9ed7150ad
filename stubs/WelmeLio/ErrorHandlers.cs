// Stand-in for the framework's error reporting (WelmeLio.ApplicationCore.*.ErrorHandlers): each
// handler adds to, or shows, the report of an unhandled exception.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace WelmeLio.ApplicationCore.Common.ErrorHandlers
{
    public class ErrorReport
    {
        public ErrorReport(Exception exception)
        {
            Exception = exception;
            Text.AppendLine(exception.ToString());
        }

        public Exception Exception { get; }
        public StringBuilder Text { get; } = new StringBuilder();
        public List<Image> Pictures { get; } = new List<Image>();
    }

    public abstract class ErrorHandler
    {
        public abstract void Handle(ErrorReport report);
    }

    /// <summary>Adds the machine and program details.</summary>
    public class EnvironmentCapture : ErrorHandler
    {
        public override void Handle(ErrorReport report)
        {
            var program = Assembly.GetEntryAssembly()?.GetName();
            report.Text.AppendLine();
            report.Text.AppendLine("Program: " + program?.Name + " " + program?.Version);
            report.Text.AppendLine("Command line: " + Environment.CommandLine);
            report.Text.AppendLine("Machine: " + Environment.MachineName);
            report.Text.AppendLine("Operating system: " + Environment.OSVersion);
            report.Text.AppendLine("Runtime: " + Environment.Version);
            report.Text.AppendLine("Time: " + DateTime.Now.ToString("u"));
        }
    }
}

namespace WelmeLio.ApplicationCore.Forms.ErrorHandlers
{
    using WelmeLio.ApplicationCore.Common.ErrorHandlers;

    /// <summary>Adds a picture of each open window.</summary>
    public class ScreenCapture : ErrorHandler
    {
        public override void Handle(ErrorReport report)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (!form.Visible || form.Width <= 0 || form.Height <= 0) continue;
                var picture = new Bitmap(form.Width, form.Height);
                form.DrawToBitmap(picture, new Rectangle(Point.Empty, form.Size));
                report.Pictures.Add(picture);
            }
        }
    }

    /// <summary>Shows the report to the user.</summary>
    public class ErrorDialog : ErrorHandler
    {
        public override void Handle(ErrorReport report)
        {
            using (var dialog = new Form { Text = "Error", Width = 640, Height = 480, StartPosition = FormStartPosition.CenterScreen })
            {
                var text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = report.Text.ToString().Replace("\n", "\r\n").Replace("\r\r", "\r") };
                dialog.Controls.Add(text);
                if (report.Pictures.Count > 0)
                {
                    dialog.Controls.Add(new PictureBox { Image = report.Pictures[0], SizeMode = PictureBoxSizeMode.Zoom, Dock = DockStyle.Bottom, Height = 180 });
                }
                var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                dialog.Controls.Add(close);
                dialog.AcceptButton = close;
                dialog.ShowDialog();
            }
        }
    }
}
