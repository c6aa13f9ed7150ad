/*
 * Sets up a dialog for choosing where to save a snippet: a folder picked in the snippet tree plus
 * a typed name. Both the tree's Navigated event and each edit of the name recompute whether Save
 * is enabled. Save is enabled only while both parts are present. After OK the caller reads
 * FileName for the path, and SnippetLocations for the tree's locations.
 */
using System;
using System.IO;

namespace GalroRo.Utility.VisualFiles.ScriptEditor {
    public class Form_SaveSnippet : System.Windows.Forms.Form {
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
            this.cntrlSnippets = new GalroRo.Utility.VisualFiles.ScriptEditor.Control_Snippets();
            this.lblName = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // cntrlSnippets
            // 
            this.cntrlSnippets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cntrlSnippets.BackColor = System.Drawing.Color.SeaShell;
            this.cntrlSnippets.Location = new System.Drawing.Point(8, 8);
            this.cntrlSnippets.Name = "cntrlSnippets";
            this.cntrlSnippets.Size = new System.Drawing.Size(292, 232);
            this.cntrlSnippets.TabIndex = 0;
            this.toolTip.SetToolTip(this.cntrlSnippets, "Select the folder to save the snippet in");
            this.cntrlSnippets.Navigated += new GalroRo.Utility.VisualFiles.ScriptEditor.Control_Snippets.SnippetEventDelegate(this.cntrlSnippets_Navigated);
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblName.Location = new System.Drawing.Point(8, 251);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(48, 20);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Name";
            // 
            // tbName
            // 
            this.tbName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbName.Location = new System.Drawing.Point(60, 248);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(240, 20);
            this.tbName.TabIndex = 2;
            this.toolTip.SetToolTip(this.tbName, "The name of the snippet");
            this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(144, 280);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 30);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.toolTip.SetToolTip(this.btnSave, "Close this window and save the snippet");
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(225, 280);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // Form_SaveSnippet
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(308, 318);
            this.ControlBox = false;
            this.Controls.Add(this.cntrlSnippets);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_SaveSnippet";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Snippet";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GalroRo.Utility.VisualFiles.ScriptEditor.Control_Snippets cntrlSnippets;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip;

        public Form_SaveSnippet() {
            this.InitializeComponent();

            WelmeLio.Core.Forms.Windows.TabOrderManager tom = new WelmeLio.Core.Forms.Windows.TabOrderManager(this);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.EnableDoubleBuffering);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.ReplaceDefaultFont);
            tom.SetTabOrder(WelmeLio.Core.Forms.Windows.TabOrderManager.TabScheme.AcrossFirst);
        }

        /// <summary>
        /// Passes the tree control's own collection straight through.
        /// </summary>
        public Snippet.SnippetLocationCollection SnippetLocations {
            get {
                return this.cntrlSnippets.SnippetLocations;
            }
        }

        /// <summary>
        /// The .vfs file to write: the folder chosen in the tree and the name typed, or empty
        /// while either is missing.
        /// </summary>
        public string FileName {
            get {
                string strFolder = this.cntrlSnippets.CurrentLocation;
                // Trimmed so a name of only spaces counts as missing.
                string strName = this.tbName.Text.Trim();

                if (strFolder.Length == 0 || strName.Length == 0) {
                    return string.Empty;
                }
                // Folder "Snips" and name " loop " give "Snips\loop.vfs" on Windows.
                return Path.Combine(strFolder, strName + ".vfs");
            }
        }

        private void cntrlSnippets_Navigated(Control_Snippets.SnippetEventArgs saeaArguments) {
            this.UpdateButtons();
        }
        private void tbName_TextChanged(object sender, EventArgs e) {
            this.UpdateButtons();
        }

        /// <summary>
        /// Uses the same rule as FileName, so Save is enabled exactly when a path would be
        /// returned. The button starts disabled in the designer until the first event fires.
        /// </summary>
        private void UpdateButtons() {
            this.btnSave.Enabled = this.FileName.Length > 0;
        }
    }
}
