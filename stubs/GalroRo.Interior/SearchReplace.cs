// Stand-in for the modeless Find and Replace dialog of the maker's shared library
// (GalroRo.Interior.Forms.Dialogs).
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GalroRo.Interior.Forms.Dialogs
{
    public class SearchReplace : Form
    {
        public enum Scope { Document, Selection }
        public enum Direction { Forward, Backward }

        public class SearchActionEventArgs : EventArgs
        {
            public enum Action { Find, Replace, Replace_All }

            public SearchActionEventArgs(Action action) { SearchAction = action; }

            public Action SearchAction { get; }
        }

        public delegate void SearchActionDelegate(object sender, SearchActionEventArgs e);

        public event SearchActionDelegate SearchAction;
        public event EventHandler DialogOpened;
        public event EventHandler DialogClosed;

        private readonly TextBox tbFind = new TextBox();
        private readonly TextBox tbReplace = new TextBox();
        private readonly Label lblReplace = new Label { Text = "Replace with:" };
        private readonly CheckBox cbMatchCase = new CheckBox { Text = "Match case" };
        private readonly CheckBox cbWholeWord = new CheckBox { Text = "Whole word" };
        private readonly CheckBox cbRegex = new CheckBox { Text = "Regular expression" };
        private readonly RadioButton rbDocument = new RadioButton { Text = "Document", Checked = true };
        private readonly RadioButton rbSelection = new RadioButton { Text = "Selection" };
        private readonly RadioButton rbForward = new RadioButton { Text = "Forward", Checked = true };
        private readonly RadioButton rbBackward = new RadioButton { Text = "Backward" };
        private readonly Button btnFindNext = new Button { Text = "Find Next" };
        private readonly Button btnReplace = new Button { Text = "Replace" };
        private readonly Button btnReplaceAll = new Button { Text = "Replace All" };
        private readonly Button btnClose = new Button { Text = "Close" };
        private bool bReplaceEnabled;

        public SearchReplace()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(440, 200);

            var lblFind = new Label { Text = "Find what:" };
            var gbScope = new GroupBox { Text = "Scope" };
            var gbDirection = new GroupBox { Text = "Direction" };
            Place(lblFind, 8, 12, 90); Place(tbFind, 100, 8, 230);
            Place(lblReplace, 8, 40, 90); Place(tbReplace, 100, 36, 230);
            Place(cbMatchCase, 8, 66, 160); Place(cbWholeWord, 8, 90, 160); Place(cbRegex, 8, 114, 160);
            gbScope.SetBounds(176, 64, 150, 60); gbDirection.SetBounds(176, 128, 150, 60);
            rbDocument.SetBounds(8, 16, 130, 20); rbSelection.SetBounds(8, 36, 130, 20);
            rbForward.SetBounds(8, 16, 130, 20); rbBackward.SetBounds(8, 36, 130, 20);
            gbScope.Controls.AddRange(new Control[] { rbDocument, rbSelection });
            gbDirection.Controls.AddRange(new Control[] { rbForward, rbBackward });
            Controls.AddRange(new Control[] { gbScope, gbDirection });
            Place(btnFindNext, 340, 8, 92); Place(btnReplace, 340, 36, 92); Place(btnReplaceAll, 340, 64, 92); Place(btnClose, 340, 92, 92);

            AcceptButton = btnFindNext;
            CancelButton = btnClose;
            btnFindNext.Click += (s, e) => FireFindNext();
            btnReplace.Click += (s, e) => { Raise(SearchActionEventArgs.Action.Replace); FireFindNext(); };
            btnReplaceAll.Click += (s, e) => Raise(SearchActionEventArgs.Action.Replace_All);
            btnClose.Click += (s, e) => Close();
            ReplaceEnabled = false;
        }

        private void Place(Control control, int x, int y, int width)
        {
            control.SetBounds(x, y, width, 22);
            Controls.Add(control);
        }

        public bool ReplaceEnabled
        {
            get => bReplaceEnabled;
            set
            {
                bReplaceEnabled = value;
                Text = value ? "Replace" : "Find";
                tbReplace.Visible = lblReplace.Visible = btnReplace.Visible = btnReplaceAll.Visible = value;
            }
        }

        public string FindWhat { get => tbFind.Text; set => tbFind.Text = value; }
        public string ReplaceWith { get => tbReplace.Text; set => tbReplace.Text = value; }

        /// <summary>The replacement text, with escapes such as \t and \n expanded when searching by regular expression.</summary>
        public string ReplaceWithExp => UseRegex ? Regex.Unescape(ReplaceWith) : ReplaceWith;

        public bool MatchCase { get => cbMatchCase.Checked; set => cbMatchCase.Checked = value; }
        public bool WholeWord { get => cbWholeWord.Checked; set => cbWholeWord.Checked = value; }
        public bool UseRegex { get => cbRegex.Checked; set => cbRegex.Checked = value; }

        public Scope SearchScope
        {
            get => rbSelection.Checked ? Scope.Selection : Scope.Document;
            set { rbSelection.Checked = value == Scope.Selection; rbDocument.Checked = value == Scope.Document; }
        }

        public Direction SearchDirection
        {
            get => rbBackward.Checked ? Direction.Backward : Direction.Forward;
            set { rbBackward.Checked = value == Direction.Backward; rbForward.Checked = value == Direction.Forward; }
        }

        /// <summary>The search built from the text and options; a backward search matches from the end.</summary>
        public Regex GetSearchRegex()
        {
            var pattern = UseRegex ? FindWhat : Regex.Escape(FindWhat);
            if (WholeWord) pattern = @"\b(?:" + pattern + @")\b";
            var options = RegexOptions.Multiline;
            if (!MatchCase) options |= RegexOptions.IgnoreCase;
            if (SearchDirection == Direction.Backward) options |= RegexOptions.RightToLeft;
            return new Regex(pattern, options);
        }

        public void FireFindNext()
        {
            if (FindWhat.Length > 0) Raise(SearchActionEventArgs.Action.Find);
        }

        public bool IsDialogVisible() => Visible;

        public new void Show(IWin32Window owner)
        {
            if (Visible)
            {
                Activate();
                return;
            }
            base.Show(owner);
            DialogOpened?.Invoke(this, EventArgs.Empty);
            tbFind.Focus();
            tbFind.SelectAll();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // The dialog is kept for the next Find: closing only hides it.
                e.Cancel = true;
                Hide();
            }
            DialogClosed?.Invoke(this, EventArgs.Empty);
        }

        private void Raise(SearchActionEventArgs.Action action) => SearchAction?.Invoke(this, new SearchActionEventArgs(action));
    }
}
