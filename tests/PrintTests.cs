/*
 * Checks printing through the editor's print document. The preview is rendered into page images
 * and scanned for dark pixels in the header, footer and text areas. A real print is read back from
 * a PDF with word positions. Page Setup changes must be stored and applied to the next window's
 * print.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;
using ExecutionContext = GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext;

namespace ScriptEditor.Tests
{
    /// <summary>Printing needs a printer: .ci/run sets up CUPS with its PDF printer.</summary>
    public class PrintTests
    {
        /// <summary>
        /// Builds 120 lines of Assign instructions, enough to run past one page.
        /// </summary>
        private static string LongScript()
        {
            var text = new StringBuilder();
            for (var i = 1; i <= 120; i++) text.Append("[&Assign TF01=\"" + i + "\"]\r\n");
            return text.ToString();
        }

        /// <summary>
        /// Returns true if any pixel in the rectangle is darker than half brightness, stopping at
        /// the first one found.
        /// </summary>
        private static bool Inked(Bitmap page, Rectangle area)
        {
            for (var x = area.Left; x < area.Right; x++)
                for (var y = area.Top; y < area.Bottom; y++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.5f) return true;
            return false;
        }

        [Fact]
        public void PrintPreviewShowsPagesWithHeaderTextAndFooter() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("long.vfs", LongScript()));
            PreviewPageInfo[] pages = null;
            PageSettings settings = null;
            Ui.OnDialog<PrintPreviewDialog>(dialog =>
            {
                // Printing into a PreviewPrintController renders each page to an image. The page
                // settings are captured before the dialog closes.
                var controller = new PreviewPrintController();
                dialog.Document.PrintController = controller;
                dialog.Document.Print();
                pages = controller.GetPreviewPageInfo();
                settings = dialog.Document.DefaultPageSettings;
                dialog.Close();
            });
            Ui.Click(window, "miFilePrintPreview");
            Assert.True(pages.Length >= 2);
            var page = (Bitmap)pages[0].Image;
            // Areas in hundredths of an inch, from the margins: the bands lie 10 outside them and are 25 high.
            var scale = page.Width / (float)settings.PaperSize.Width;
            int left = settings.Margins.Left, right = settings.PaperSize.Width - settings.Margins.Right;
            int top = settings.Margins.Top, bottom = settings.PaperSize.Height - settings.Margins.Bottom;
            Rectangle Area(int x, int y, int width, int height) => new Rectangle((int)(x * scale), (int)(y * scale), (int)(width * scale), (int)(height * scale));
            // The user name and the company, right in their bands and clear of the bands' edges.
            Assert.True(Inked(page, Area(right - 150, top - 31, 153, 17)), "header");
            Assert.True(Inked(page, Area(right - 150, bottom + 14, 153, 17)), "footer");
            // The first script line below the header band.
            Assert.False(Inked(page, Area(left, top - 7, right - left, 6)), "between the header and the script");
            // Just inside the top margin, the first 12 hundredths of an inch hold ink from the
            // first script line.
            Assert.True(Inked(page, Area(left, top, 150, 12)), "script text");
        });

        [Fact]
        public void PrintAfterAPreviewWritesTheScriptAndItsHeaderToThePrinter() => Ui.Run(() =>
        {
            // The second line starts with a tab so its indent can be measured in the PDF.
            var window = Ui.NewWindow(Ui.Script("printed.vfs", "[&Quit]\r\n\t[&Quit]\r\n"));
            // The preview is opened and closed first, so the print below runs on a document that
            // has already been printed once.
            Ui.OnDialog<PrintPreviewDialog>(dialog => dialog.Close());
            Ui.Click(window, "miFilePrintPreview");
            // Output is looked for in PDF under the user profile; files already there are recorded
            // so that only a new one counts.
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            var before = Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
            Ui.AnswerCommonDialog("Print", "OK");
            Ui.Click(window, "miFilePrint");
            // The folder is polled every half second for up to 30 seconds, and a further second
            // passes before the new file is read.
            var deadline = DateTime.Now.AddSeconds(30);
            string pdf = null;
            while (pdf == null && DateTime.Now < deadline)
            {
                Thread.Sleep(500);
                pdf = Directory.Exists(folder) ? Directory.GetFiles(folder).Except(before).FirstOrDefault() : null;
            }
            Assert.True(pdf != null, "no PDF was written");
            Thread.Sleep(1000);
            string text;
            // pdftotext with -bbox writes each word with its box to standard output, which is read
            // to the end before waiting for exit.
            using (var reader = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-bbox \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                text = reader.StandardOutput.ReadToEnd();
                reader.WaitForExit();
            }
            // Each word on the page, with its top and bottom: the header's above the script, the footer's on the page.
            var words = System.Text.RegularExpressions.Regex.Matches(text, "xMin=\"([0-9.]+)\" yMin=\"([0-9.]+)\" xMax=\"[0-9.]+\" yMax=\"([0-9.]+)\">([^<]*)<")
                .Cast<System.Text.RegularExpressions.Match>().ToLookup(m => m.Groups[4].Value, m => (left: double.Parse(m.Groups[1].Value), top: double.Parse(m.Groups[2].Value), bottom: double.Parse(m.Groups[3].Value)));
            // The output escapes "&" as "&amp;", so this key matches both "[&Quit]" lines, in the
            // order they appear.
            var lines = words["[&amp;Quit]"].ToList();
            // Smaller y is higher on the page, so the file name's bottom must not fall below the
            // first line's top.
            Assert.True(words["printed.vfs"].Single().bottom <= lines[0].top, "the header's name is above the script");
            Assert.True(lines[1].left - lines[0].left > 15, "the tab indents the second line");
            Assert.Contains(Environment.UserName, words.Select(w => w.Key));
            Assert.Contains("www.welmelio.eu", words.Select(w => w.Key));
        });

        [Fact]
        public void PageSetupIsKeptForTheNextPrint() => Ui.Run(() =>
        {
            var window = Ui.NewWindow(Ui.Script("setup.vfs", "[&Quit]\r\n"));
            var editor = Ui.Editor(window);
            // Landscape is set on the first window's print document; answering OK in Page Setup
            // stores it as Printing\Landscape.
            editor.PrintDocument.DefaultPageSettings.Landscape = true;
            Ui.AnswerCommonDialog("Page Setup", "OK");
            Ui.Click(window, "miFilePageSetup");
            Assert.True(ExecutionContext.Current.AppSettings.GetValue("Printing\\Landscape", false));

            var next = Ui.NewWindow(Ui.Script("next.vfs", "[&Quit]\r\n"));
            // A new window starts in portrait and picks up the stored landscape only when its
            // preview opens.
            Assert.False(Ui.Editor(next).PrintDocument.DefaultPageSettings.Landscape);
            Ui.OnDialog<PrintPreviewDialog>(dialog => dialog.Close());
            Ui.Click(next, "miFilePrintPreview");
            Assert.True(Ui.Editor(next).PrintDocument.DefaultPageSettings.Landscape);
        });
    }
}
