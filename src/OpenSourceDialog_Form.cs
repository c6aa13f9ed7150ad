/*
 * Sets up one dialog for both opening a script from a window and saving one to it: the constructor
 * words the title, button and tooltip from osdDialog.Open. _UpdateList fills the list from the
 * dialog's Available windows, one row each for source and name. Refresh only asks osdDialog to
 * refresh. OK writes the chosen row's index back to osdDialog._Selected before the form closes
 * with DialogResult.OK. A double-click acts as OK whenever OK is enabled.
 */
using System;
using System.Windows.Forms;

namespace GalroRo.Utility.VisualFiles.ScriptEditor {
    public class OpenSourceDialog_Form : System.Windows.Forms.Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lvAvailable = new System.Windows.Forms.ListView();
            this.lvchSource = new System.Windows.Forms.ColumnHeader();
            this.lvchName = new System.Windows.Forms.ColumnHeader();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lvAvailable
            // 
            this.lvAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchSource,
            this.lvchName});
            this.lvAvailable.FullRowSelect = true;
            this.lvAvailable.HideSelection = false;
            this.lvAvailable.Location = new System.Drawing.Point(8, 8);
            this.lvAvailable.MultiSelect = false;
            this.lvAvailable.Name = "lvAvailable";
            this.lvAvailable.Size = new System.Drawing.Size(372, 200);
            this.lvAvailable.TabIndex = 0;
            this.lvAvailable.View = System.Windows.Forms.View.Details;
            this.toolTip.SetToolTip(this.lvAvailable, "The current list of available SolCase or VisualFiles editor windows");
            this.lvAvailable.SelectedIndexChanged += new System.EventHandler(this.lvAvailable_SelectedIndexChanged);
            this.lvAvailable.DoubleClick += new System.EventHandler(this.lvAvailable_DoubleClick);
            // 
            // lvchSource
            // 
            this.lvchSource.Text = "Source";
            this.lvchSource.Width = 100;
            // 
            // lvchName
            // 
            this.lvchName.Text = "Name";
            this.lvchName.Width = 200;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRefresh.Location = new System.Drawing.Point(8, 216);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(75, 30);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Refresh";
            this.toolTip.SetToolTip(this.btnRefresh, "Look for the editor windows again");
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(224, 216);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 30);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 216);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // OpenSourceDialog_Form
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(388, 254);
            this.ControlBox = false;
            this.Controls.Add(this.lvAvailable);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpenSourceDialog_Form";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Both the source of the Available list and the receiver of the chosen index.
        /// </summary>
        private OpenSourceDialog osdDialog;

        private System.Windows.Forms.ListView lvAvailable;
        private System.Windows.Forms.ColumnHeader lvchSource;
        private System.Windows.Forms.ColumnHeader lvchName;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip;

        internal OpenSourceDialog_Form(OpenSourceDialog osdDialog) {
            this.InitializeComponent();

            WelmeLio.Core.Forms.Windows.TabOrderManager tom = new WelmeLio.Core.Forms.Windows.TabOrderManager(this);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.EnableDoubleBuffering);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.ReplaceDefaultFont);
            tom.SetTabOrder(WelmeLio.Core.Forms.Windows.TabOrderManager.TabScheme.AcrossFirst);

            this.osdDialog = osdDialog;
            // Open is read only here, so the wording is fixed for the form's life.
            this.Text = osdDialog.Open ? "Open from Source" : "Save to Source";
            this.btnOK.Text = osdDialog.Open ? "Open" : "Save";
            this.toolTip.SetToolTip(this.btnOK, osdDialog.Open ? "Close this window and load the chosen script" : "Close this window and write the script to the chosen window");
        }

        /// <summary>
        /// Shows the dialog's available windows, the first one chosen.
        /// </summary>
        internal void _UpdateList() {
            this.lvAvailable.BeginUpdate();
            this.lvAvailable.Items.Clear();
            // Rows follow Available's enumeration order, so row i stands for the i-th window. The
            // index passed in btnOK_Click relies on this.
            foreach (ScriptStorage.IScriptStorage ssWindow in this.osdDialog.Available) {
                ListViewItem lviWindow = new ListViewItem(ssWindow.Source);
                lviWindow.SubItems.Add(ssWindow.Name);
                this.lvAvailable.Items.Add(lviWindow);
            }
            // Preselecting the first row lets OK work at once; an empty list leaves OK disabled.
            if (this.lvAvailable.Items.Count > 0) {
                this.lvAvailable.Items[0].Selected = true;
            }
            this.lvAvailable.EndUpdate();
            // Recomputed after the rebuild so OK matches whether a row is selected now.
            this.UpdateButtons();
        }

        private void btnRefresh_Click(object sender, EventArgs e) {
            // The list itself changes only when _UpdateList runs.
            this.osdDialog.Refresh();
        }
        private void btnOK_Click(object sender, EventArgs e) {
            // Needs a selection: OK is enabled only when one exists, and MultiSelect is off, so
            // index 0 is the single chosen row. This Click handler runs before the DialogResult
            // closes the form.
            this.osdDialog._Selected = this.lvAvailable.SelectedIndices[0];
        }
        private void lvAvailable_SelectedIndexChanged(object sender, EventArgs e) {
            this.UpdateButtons();
        }
        private void lvAvailable_DoubleClick(object sender, EventArgs e) {
            // Guarded so a double-click on empty space with nothing selected does not reach
            // SelectedIndices[0].
            if (this.btnOK.Enabled) {
                this.btnOK.PerformClick();
            }
        }

        private void UpdateButtons() {
            this.btnOK.Enabled = this.lvAvailable.SelectedIndices.Count > 0;
        }
    }
}
