/*
 * Checks the Insert menu's text and field commands. Each test opens a script with the caret at a
 * chosen offset, clicks commands, and compares the whole editor text. This pins both how each
 * insertion is wrapped and where the caret ends up afterwards.
 */
using System;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor;
using Xunit;
using ExecutionContext = GalroRo.Utility.VisualFiles.ScriptEditor.ExecutionContext;

namespace ScriptEditor.Tests
{
    public class InsertTests
    {
        /// <summary>
        /// Opens the script and puts the caret at offset caret with nothing selected.
        /// </summary>
        private static Form_Main Window(string text, int caret)
        {
            var window = Ui.NewWindow(Ui.Script("insert.vfs", text));
            Ui.Select(Ui.Editor(window), caret, 0);
            return window;
        }

        [Fact]
        public void UserNameGoesInAsTextOrQuotedInsideAnInstruction() => Ui.Run(() =>
        {
            var window = Window("* By \r\n[&Assign TF01=]", 5);
            Ui.Click(window, "miInsertTextUser");
            // Offset 21 plus the name's length is just after "=" on the second line: 5 for "* By
            // ", then the name, 2 for the line break and 14 for "[&Assign TF01=". There the name
            // goes in quoted, while on the comment line it went in bare.
            Ui.Select(Ui.Editor(window), 21 + Environment.UserName.Length, 0);
            Ui.Click(window, "cmDocumentInsertTextUser");
            Assert.Equal("* By " + Environment.UserName + "\r\n[&Assign TF01=\"" + Environment.UserName + "\"]", Ui.Editor(window).Text);
        });

        [Fact]
        public void FieldsAreWrappedByWhereTheCaretIs() => Ui.Run(() =>
        {
            // Offset 18 is inside the quotes, just before the closing one. So Date is joined as "
            // + Date + ", and a new empty string takes the closing quote.
            var window = Window("[&Assign TF01=\"On \"]\r\n", 18);
            Ui.Click(window, "miInsertFieldDate");
            Assert.Equal("[&Assign TF01=\"On \" + Date + \"\"]\r\n", Ui.Editor(window).Text);
            // Offset 14 is after "=" but outside the quotes, so Quote goes in bare.
            Ui.Select(Ui.Editor(window), 14, 0);
            Ui.Click(window, "miInsertFieldQuote");
            Assert.Equal("[&Assign TF01=Quote\"On \" + Date + \"\"]\r\n", Ui.Editor(window).Text);
            // At the end of the text, on an empty line outside any instruction, NewLine becomes
            // ["<NL>"] and the open bracket becomes [Obr].
            Ui.Select(Ui.Editor(window), Ui.Editor(window).Text.Length, 0);
            Ui.Click(window, "miInsertFieldNewLine");
            Ui.Click(window, "miInsertFieldOpenSB");
            Assert.EndsWith("]\r\n[\"<NL>\"][Obr]", Ui.Editor(window).Text);
        });

        [Fact]
        public void NextTempAndParameterAreOnePastTheHighest() => Ui.Run(() =>
        {
            // Offset 21 is the start of the second line. The highest LF is 07, TF is 01, PI is 02
            // and there is no PO, giving LF08, TF02, PI03 and PO01, each placed after the one
            // before.
            var window = Window("[&Assign LF03=LF07]\r\n[&Assign PI02=TF01]\r\n", 21);
            Ui.Click(window, "miInsertFieldNextLocalTemp");
            Ui.Click(window, "miInsertFieldNextSessionTemp");
            Ui.Click(window, "miInsertFieldNextInpParam");
            Ui.Click(window, "miInsertFieldNextOutParam");
            Assert.Equal("[&Assign LF03=LF07]\r\n[LF08][TF02][PI03][PO01][&Assign PI02=TF01]\r\n", Ui.Editor(window).Text);
        });

        [Fact]
        public void FieldBlockInsertsTheChosenKindsAndRemembersThem() => Ui.Run(() =>
        {
            var window = Window("[&Assign TF02=LF01]\r\n[&Assign PI01=TF01]\r\n", 0);
            Ui.OnDialog<Form_InsertFields>(dialog =>
            {
                Ui.Field<CheckBox>(dialog, "cbFieldLocalTemp").Checked = true;
                Ui.Field<ComboBox>(dialog, "cbOutputType").Text = "Comment";
                Ui.Field<Button>(dialog, "btnInsert").PerformClick();
            });
            Ui.Click(window, "miInsertFieldBlock");
            // At offset 0 the block heads the text: local temporaries, then session temporaries in
            // ascending order, each as a comment line followed by a tab and a dash.
            Assert.StartsWith("*\tLocal Temporary\r\n*\tLF01\t-\r\n*\tSession Temporary\r\n*\tTF01\t-\r\n*\tTF02\t-\r\n[&Assign TF02", Ui.Editor(window).Text);

            // Reopening the dialog with no changes previews Local Temporary first, and the user
            // setting InsertFields\LocalTemp confirms that the tick was stored.
            string preview = null;
            Ui.OnDialog<Form_InsertFields>(dialog =>
            {
                preview = dialog.Output;
                Ui.Field<Button>(dialog, "btnCancel").PerformClick();
            });
            Ui.Click(window, "miInsertFieldBlock");
            Assert.StartsWith("*\tLocal Temporary", preview);
            Assert.True(ExecutionContext.Current.UserSettings.GetValue("InsertFields\\LocalTemp", false));
        });
    }
}
