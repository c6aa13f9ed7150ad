// Stand-in for the settings helpers of the maker's shared library (GalroRo.Interior.DesktopApp):
// the Find and Replace dialog's texts and options and the page settings, kept under a path.
using System.Drawing.Printing;
using GalroRo.Interior.Forms.Dialogs;
using WelmeLio.Core.Settings;

namespace GalroRo.Interior.DesktopApp
{
    public static class CommonStorage
    {
        public static void SearchReplace_LoadSettings(SettingStore store, string path, SearchReplace dialog, bool withTexts)
        {
            var block = store.AddPath(path);
            if (withTexts)
            {
                dialog.FindWhat = block.GetValue("FindWhat", dialog.FindWhat);
                dialog.ReplaceWith = block.GetValue("ReplaceWith", dialog.ReplaceWith);
            }
            dialog.MatchCase = block.GetValue("MatchCase", dialog.MatchCase);
            dialog.WholeWord = block.GetValue("WholeWord", dialog.WholeWord);
            dialog.UseRegex = block.GetValue("UseRegex", dialog.UseRegex);
            dialog.SearchDirection = block.GetValue("Direction", dialog.SearchDirection);
        }

        public static void SearchReplace_SaveSettings(SettingStore store, string path, SearchReplace dialog, bool withTexts)
        {
            var block = store.AddPath(path);
            if (withTexts)
            {
                block["FindWhat"] = dialog.FindWhat;
                block["ReplaceWith"] = dialog.ReplaceWith;
            }
            block["MatchCase"] = dialog.MatchCase;
            block["WholeWord"] = dialog.WholeWord;
            block["UseRegex"] = dialog.UseRegex;
            block["Direction"] = dialog.SearchDirection;
            store.Save();
        }

        /// <summary>Puts the stored margins, orientation and paper into the document's page settings.</summary>
        public static void Printing_LoadSettings(SettingStore store, string path, PrintDocument document)
        {
            var block = store.AddPath(path);
            if (block.Children.Count == 0) return;
            var page = document.DefaultPageSettings;
            page.Margins = new Margins(block.GetValue("Margins\\Left", page.Margins.Left), block.GetValue("Margins\\Right", page.Margins.Right),
                block.GetValue("Margins\\Top", page.Margins.Top), block.GetValue("Margins\\Bottom", page.Margins.Bottom));
            page.Landscape = block.GetValue("Landscape", page.Landscape);
            var paper = block.GetValue("Paper", string.Empty);
            foreach (PaperSize size in document.PrinterSettings.PaperSizes)
            {
                if (size.PaperName == paper) page.PaperSize = size;
            }
        }

        public static void Printing_SaveSettings(SettingStore store, string path, PrintDocument document)
        {
            var block = store.AddPath(path);
            var page = document.DefaultPageSettings;
            block["Margins\\Left"] = page.Margins.Left;
            block["Margins\\Right"] = page.Margins.Right;
            block["Margins\\Top"] = page.Margins.Top;
            block["Margins\\Bottom"] = page.Margins.Bottom;
            block["Landscape"] = page.Landscape;
            block["Paper"] = page.PaperSize.PaperName;
            store.Save();
        }
    }
}
