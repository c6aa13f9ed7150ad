// Stand-in for the framework's Windows Forms helpers (WelmeLio.Core.Forms.*,
// WelmeLio.ApplicationCore.Forms.Extensions): tab order, control tweaks, a gradient label and
// bringing a window forward.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WelmeLio.Core.Forms.Windows
{
    public class TabOrderManager
    {
        public enum TabScheme { AcrossFirst, LeftToRight_TopToBottom }

        private readonly Control container;

        public TabOrderManager(Control container) { this.container = container; }

        /// <summary>Runs the action on every control inside the container.</summary>
        public void AddControlAction(Action<Control> action)
        {
            foreach (var control in AllControls(container)) action(control);
        }

        /// <summary>Numbers each container's children: across a row first, or down a column first.</summary>
        public void SetTabOrder(TabScheme scheme)
        {
            foreach (var parent in new[] { container }.Concat(AllControls(container)))
            {
                var children = parent.Controls.Cast<Control>();
                children = scheme == TabScheme.AcrossFirst
                    ? children.OrderBy(c => c.Top).ThenBy(c => c.Left)
                    : children.OrderBy(c => c.Left).ThenBy(c => c.Top);
                var index = 0;
                foreach (var child in children.ToList()) child.TabIndex = index++;
            }
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in AllControls(child)) yield return grandChild;
            }
        }
    }
}

namespace WelmeLio.Core.Forms.Extensions
{
    public static class ControlExtensions
    {
        public static void EnableDoubleBuffering(this Control control)
        {
            typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, true, null);
        }

        /// <summary>Gives a control still on the old default font the face of the system's dialog font,
        /// at the size the form was laid out for.</summary>
        public static void ReplaceDefaultFont(this Control control)
        {
            if (control.Font.Name == Control.DefaultFont.Name && control.Font.Size == Control.DefaultFont.Size && control.Font.Style == FontStyle.Regular)
            {
                control.Font = new Font(SystemFonts.MessageBoxFont.FontFamily, control.Font.Size, control.Font.Style, control.Font.Unit);
            }
        }
    }
}

namespace WelmeLio.Core.Forms.Controls
{
    /// <summary>A label on a gradient of its back colour: Contrast sets how far the colour is lightened
    /// and darkened, Direction the way it runs and Angle where along it the light part peaks.</summary>
    public class LabelRounded : Label
    {
        public float Angle { get; set; } = 0.5f;
        public float Contrast { get; set; } = 0.5f;
        public LinearGradientMode Direction { get; set; } = LinearGradientMode.Vertical;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Width <= 0 || Height <= 0) return;
            using (var brush = new LinearGradientBrush(ClientRectangle, ControlPaint.Light(BackColor, Contrast), ControlPaint.Dark(BackColor, Contrast), Direction))
            {
                brush.SetBlendTriangularShape(Angle);
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }
    }
}

namespace WelmeLio.ApplicationCore.Forms.Extensions
{
    public static class FormExtensions
    {
        public static void MakeFormVisible(this Form form)
        {
            form.Show();
            if (form.WindowState == FormWindowState.Minimized) form.WindowState = FormWindowState.Normal;
            form.BringToFront();
            form.Activate();
        }
    }
}
