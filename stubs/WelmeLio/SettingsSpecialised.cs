// Stand-in for the framework's typed settings helpers (WelmeLio.*.SettingsSpecialised): colours,
// fonts and a window's position kept in settings blocks.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelmeLio.Core.Settings;

namespace WelmeLio.Core.Forms.SettingsSpecialised
{
    public static class General
    {
        public static Color ColorRead(Setting setting, string name, Color defaultColor)
        {
            return Color.FromArgb(setting.GetValue<int>(name, defaultColor.ToArgb()));
        }

        public static void ColorWrite(Setting setting, string name, Color color)
        {
            setting[name] = color.ToArgb();
        }

        /// <summary>The stored font, or null when none is stored.</summary>
        public static Font FontRead(Setting setting, string name)
        {
            var text = setting.GetValue<string>(name, null);
            return string.IsNullOrEmpty(text) ? null : (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(text);
        }

        public static void FontWrite(Setting setting, string name, Font font)
        {
            setting[name] = TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(font);
        }
    }
}

namespace WelmeLio.ApplicationCore.Forms.SettingsSpecialised
{
    /// <summary>Puts back the Top, Left, Width and Height stored under a block.</summary>
    public class FormPosition
    {
        private readonly Setting setting;

        public FormPosition(Setting setting) { this.setting = setting; }

        public void SettingsToForm(Form form)
        {
            if (setting.Children.Count == 0) return;
            form.StartPosition = FormStartPosition.Manual;
            form.SetBounds(setting.GetValue("Left", form.Left), setting.GetValue("Top", form.Top),
                setting.GetValue("Width", form.Width), setting.GetValue("Height", form.Height));
        }
    }
}
