// Stand-in for the framework's About and update-check dialogs (WelmeLio.ApplicationCore.Forms.Dialogs).
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WelmeLio.ApplicationCore.Forms.Dialogs
{
    /// <summary>The running program's name, company, version and web address, from its assembly.</summary>
    internal static class ProgramInfo
    {
        private static Assembly Program => Common.ExecutionContextCommon.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly();

        public static string Product => Program.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        public static string Company => Program.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
        public static string Version => Program.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        public static string Website => Program.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "Website")?.Value ?? Company;
    }

    /// <summary>Shows HTMLMessage as readable text beside AboutLogo, its anchors filled from the
    /// program's product name, company and web address.</summary>
    public class AboutDialog : Form
    {
        private readonly PictureBox logo = new PictureBox { Dock = DockStyle.Left, Width = 80, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Label message = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };

        public AboutDialog()
        {
            Text = "About " + ProgramInfo.Product;
            ClientSize = new Size(460, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(message);
            Controls.Add(logo);
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }

        public Image AboutLogo { get => logo.Image; set => logo.Image = value; }

        public string HTMLMessage
        {
            get => message.Text;
            set
            {
                var text = value.Replace("<%ProductAnchor%>", ProgramInfo.Product)
                    .Replace("<%CompanyAnchor%>", ProgramInfo.Company + " (" + ProgramInfo.Website + ")");
                text = Regex.Replace(text, @"<%MakeFeedbackURL\('([^']*)'\)%>", m => m.Groups[1].Value + " " + ProgramInfo.Website);
                text = Regex.Replace(text, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
                message.Text = Regex.Replace(text, "<[^>]*>", string.Empty).Trim();
            }
        }
    }

    /// <summary>Plain stand-in for the maker's update service: shows the running version and that no
    /// update service can be reached.</summary>
    public class VersionCheck : Form
    {
        public VersionCheck()
        {
            Text = "Check for Updates";
            ClientSize = new Size(380, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(8),
                Text = ProgramInfo.Product + " version " + ProgramInfo.Version + " is running.\n\nNo update service can be reached from here."
            });
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }
    }
}
