/*
 * Sets up a dialog that renumbers script fields: the user picks which kinds of field to include, a
 * range of numbers, and a new kind, first number and step, and sees a preview of old and new
 * names. Ticking a kind box calls UpdateFields, which rebuilds the filter, processes the document
 * text, resets the range spinners to the first and last number found, then refreshes the preview.
 * Changing any range or destination setting only calls UpdatePreview. That method copies every
 * setting into the one shared ScriptFieldRenumber and scans the text again. The caller reads
 * Renumber after the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.ParseField;

namespace GalroRo.Utility.VisualFiles.ScriptEditor {
    public class Form_RenumberTemps : System.Windows.Forms.Form {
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
            this.gbFields = new System.Windows.Forms.GroupBox();
            this.cbFieldLocalTemp = new System.Windows.Forms.CheckBox();
            this.cbFieldSessTemp = new System.Windows.Forms.CheckBox();
            this.cbFieldGlobTemp = new System.Windows.Forms.CheckBox();
            this.cbFieldParamInp = new System.Windows.Forms.CheckBox();
            this.cbFieldParamOut = new System.Windows.Forms.CheckBox();
            this.gbSource = new System.Windows.Forms.GroupBox();
            this.lblSourceStart = new System.Windows.Forms.Label();
            this.nudSourceStart = new System.Windows.Forms.NumericUpDown();
            this.lblSourceEnd = new System.Windows.Forms.Label();
            this.nudSourceEnd = new System.Windows.Forms.NumericUpDown();
            this.gbDest = new System.Windows.Forms.GroupBox();
            this.cbDestType = new System.Windows.Forms.ComboBox();
            this.lblDestStart = new System.Windows.Forms.Label();
            this.nudDestStart = new System.Windows.Forms.NumericUpDown();
            this.lblDestStep = new System.Windows.Forms.Label();
            this.nudDestStep = new System.Windows.Forms.NumericUpDown();
            this.lvPreview = new System.Windows.Forms.ListView();
            this.lvchOld = new System.Windows.Forms.ColumnHeader();
            this.lvchNew = new System.Windows.Forms.ColumnHeader();
            this.btnRenumber = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbFields.SuspendLayout();
            this.gbSource.SuspendLayout();
            this.gbDest.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSourceStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSourceEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDestStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDestStep)).BeginInit();
            this.SuspendLayout();
            // 
            // gbFields
            // 
            this.gbFields.Controls.Add(this.cbFieldLocalTemp);
            this.gbFields.Controls.Add(this.cbFieldSessTemp);
            this.gbFields.Controls.Add(this.cbFieldGlobTemp);
            this.gbFields.Controls.Add(this.cbFieldParamInp);
            this.gbFields.Controls.Add(this.cbFieldParamOut);
            this.gbFields.Location = new System.Drawing.Point(8, 8);
            this.gbFields.Name = "gbFields";
            this.gbFields.Size = new System.Drawing.Size(160, 144);
            this.gbFields.TabIndex = 0;
            this.gbFields.TabStop = false;
            this.gbFields.Text = "Fields";
            this.toolTip.SetToolTip(this.gbFields, "The kinds of field to renumber");
            // 
            // cbFieldLocalTemp
            // 
            this.cbFieldLocalTemp.Location = new System.Drawing.Point(8, 16);
            this.cbFieldLocalTemp.Name = "cbFieldLocalTemp";
            this.cbFieldLocalTemp.Size = new System.Drawing.Size(144, 24);
            this.cbFieldLocalTemp.TabIndex = 0;
            this.cbFieldLocalTemp.Text = "Local Temp (LF)";
            this.cbFieldLocalTemp.CheckedChanged += new System.EventHandler(this.cbField_CheckedChanged);
            // 
            // cbFieldSessTemp
            // 
            this.cbFieldSessTemp.Checked = true;
            this.cbFieldSessTemp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFieldSessTemp.Location = new System.Drawing.Point(8, 40);
            this.cbFieldSessTemp.Name = "cbFieldSessTemp";
            this.cbFieldSessTemp.Size = new System.Drawing.Size(144, 24);
            this.cbFieldSessTemp.TabIndex = 1;
            this.cbFieldSessTemp.Text = "Session Temp (TF)";
            this.cbFieldSessTemp.CheckedChanged += new System.EventHandler(this.cbField_CheckedChanged);
            // 
            // cbFieldGlobTemp
            // 
            this.cbFieldGlobTemp.Location = new System.Drawing.Point(8, 64);
            this.cbFieldGlobTemp.Name = "cbFieldGlobTemp";
            this.cbFieldGlobTemp.Size = new System.Drawing.Size(144, 24);
            this.cbFieldGlobTemp.TabIndex = 2;
            this.cbFieldGlobTemp.Text = "Global Temp (GF)";
            this.cbFieldGlobTemp.CheckedChanged += new System.EventHandler(this.cbField_CheckedChanged);
            // 
            // cbFieldParamInp
            // 
            this.cbFieldParamInp.Location = new System.Drawing.Point(8, 88);
            this.cbFieldParamInp.Name = "cbFieldParamInp";
            this.cbFieldParamInp.Size = new System.Drawing.Size(144, 24);
            this.cbFieldParamInp.TabIndex = 3;
            this.cbFieldParamInp.Text = "Input Parameter";
            this.cbFieldParamInp.CheckedChanged += new System.EventHandler(this.cbField_CheckedChanged);
            // 
            // cbFieldParamOut
            // 
            this.cbFieldParamOut.Location = new System.Drawing.Point(8, 112);
            this.cbFieldParamOut.Name = "cbFieldParamOut";
            this.cbFieldParamOut.Size = new System.Drawing.Size(144, 24);
            this.cbFieldParamOut.TabIndex = 4;
            this.cbFieldParamOut.Text = "Output Parameter";
            this.cbFieldParamOut.CheckedChanged += new System.EventHandler(this.cbField_CheckedChanged);
            // 
            // gbSource
            // 
            this.gbSource.Controls.Add(this.lblSourceStart);
            this.gbSource.Controls.Add(this.nudSourceStart);
            this.gbSource.Controls.Add(this.lblSourceEnd);
            this.gbSource.Controls.Add(this.nudSourceEnd);
            this.gbSource.Location = new System.Drawing.Point(8, 160);
            this.gbSource.Name = "gbSource";
            this.gbSource.Size = new System.Drawing.Size(160, 72);
            this.gbSource.TabIndex = 1;
            this.gbSource.TabStop = false;
            this.gbSource.Text = "Renumber";
            this.toolTip.SetToolTip(this.gbSource, "The range of field numbers to renumber");
            // 
            // lblSourceStart
            // 
            this.lblSourceStart.Location = new System.Drawing.Point(8, 20);
            this.lblSourceStart.Name = "lblSourceStart";
            this.lblSourceStart.Size = new System.Drawing.Size(64, 20);
            this.lblSourceStart.TabIndex = 0;
            this.lblSourceStart.Text = "From";
            // 
            // nudSourceStart
            // 
            this.nudSourceStart.Location = new System.Drawing.Point(80, 18);
            this.nudSourceStart.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudSourceStart.Name = "nudSourceStart";
            this.nudSourceStart.Size = new System.Drawing.Size(72, 20);
            this.nudSourceStart.TabIndex = 1;
            this.nudSourceStart.ValueChanged += new System.EventHandler(this.Setting_Changed);
            // 
            // lblSourceEnd
            // 
            this.lblSourceEnd.Location = new System.Drawing.Point(8, 44);
            this.lblSourceEnd.Name = "lblSourceEnd";
            this.lblSourceEnd.Size = new System.Drawing.Size(64, 20);
            this.lblSourceEnd.TabIndex = 2;
            this.lblSourceEnd.Text = "To";
            // 
            // nudSourceEnd
            // 
            this.nudSourceEnd.Location = new System.Drawing.Point(80, 42);
            this.nudSourceEnd.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudSourceEnd.Name = "nudSourceEnd";
            this.nudSourceEnd.Size = new System.Drawing.Size(72, 20);
            this.nudSourceEnd.TabIndex = 3;
            this.nudSourceEnd.ValueChanged += new System.EventHandler(this.Setting_Changed);
            // 
            // gbDest
            // 
            this.gbDest.Controls.Add(this.cbDestType);
            this.gbDest.Controls.Add(this.lblDestStart);
            this.gbDest.Controls.Add(this.nudDestStart);
            this.gbDest.Controls.Add(this.lblDestStep);
            this.gbDest.Controls.Add(this.nudDestStep);
            this.gbDest.Location = new System.Drawing.Point(8, 240);
            this.gbDest.Name = "gbDest";
            this.gbDest.Size = new System.Drawing.Size(160, 100);
            this.gbDest.TabIndex = 2;
            this.gbDest.TabStop = false;
            this.gbDest.Text = "As";
            this.toolTip.SetToolTip(this.gbDest, "The kind, first number and step of the new fields");
            // 
            // cbDestType
            // 
            this.cbDestType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDestType.Items.AddRange(new object[] {
            "Local Temporary",
            "Session Temporary",
            "Global Temporary",
            "Input Parameter",
            "Output Parameter"});
            this.cbDestType.Location = new System.Drawing.Point(8, 18);
            this.cbDestType.Name = "cbDestType";
            this.cbDestType.Size = new System.Drawing.Size(144, 21);
            this.cbDestType.TabIndex = 0;
            this.cbDestType.SelectedIndexChanged += new System.EventHandler(this.Setting_Changed);
            // 
            // lblDestStart
            // 
            this.lblDestStart.Location = new System.Drawing.Point(8, 48);
            this.lblDestStart.Name = "lblDestStart";
            this.lblDestStart.Size = new System.Drawing.Size(64, 20);
            this.lblDestStart.TabIndex = 1;
            this.lblDestStart.Text = "Start";
            // 
            // nudDestStart
            // 
            this.nudDestStart.Location = new System.Drawing.Point(80, 46);
            this.nudDestStart.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.nudDestStart.Name = "nudDestStart";
            this.nudDestStart.Size = new System.Drawing.Size(72, 20);
            this.nudDestStart.TabIndex = 2;
            this.nudDestStart.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDestStart.ValueChanged += new System.EventHandler(this.Setting_Changed);
            // 
            // lblDestStep
            // 
            this.lblDestStep.Location = new System.Drawing.Point(8, 72);
            this.lblDestStep.Name = "lblDestStep";
            this.lblDestStep.Size = new System.Drawing.Size(64, 20);
            this.lblDestStep.TabIndex = 3;
            this.lblDestStep.Text = "Step";
            // 
            // nudDestStep
            // 
            this.nudDestStep.Location = new System.Drawing.Point(80, 70);
            this.nudDestStep.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.nudDestStep.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDestStep.Name = "nudDestStep";
            this.nudDestStep.Size = new System.Drawing.Size(72, 20);
            this.nudDestStep.TabIndex = 4;
            this.nudDestStep.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudDestStep.ValueChanged += new System.EventHandler(this.Setting_Changed);
            // 
            // lvPreview
            // 
            this.lvPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvPreview.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchOld,
            this.lvchNew});
            this.lvPreview.FullRowSelect = true;
            this.lvPreview.HideSelection = false;
            this.lvPreview.Location = new System.Drawing.Point(176, 12);
            this.lvPreview.Name = "lvPreview";
            this.lvPreview.Size = new System.Drawing.Size(200, 328);
            this.lvPreview.TabIndex = 3;
            this.lvPreview.View = System.Windows.Forms.View.Details;
            this.toolTip.SetToolTip(this.lvPreview, "Preview of the fields and their new names");
            // 
            // lvchOld
            // 
            this.lvchOld.Text = "Field";
            this.lvchOld.Width = 90;
            // 
            // lvchNew
            // 
            this.lvchNew.Text = "New Name";
            this.lvchNew.Width = 90;
            // 
            // btnRenumber
            // 
            this.btnRenumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRenumber.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnRenumber.Location = new System.Drawing.Point(220, 350);
            this.btnRenumber.Name = "btnRenumber";
            this.btnRenumber.Size = new System.Drawing.Size(75, 30);
            this.btnRenumber.TabIndex = 4;
            this.btnRenumber.Text = "Renumber";
            this.toolTip.SetToolTip(this.btnRenumber, "Close this window and renumber the fields");
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(301, 350);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // Form_RenumberTemps
            // 
            this.AcceptButton = this.btnRenumber;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 388);
            this.ControlBox = false;
            this.Controls.Add(this.gbFields);
            this.Controls.Add(this.gbSource);
            this.Controls.Add(this.gbDest);
            this.Controls.Add(this.lvPreview);
            this.Controls.Add(this.btnRenumber);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_RenumberTemps";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Renumber Temps";
            this.Load += new System.EventHandler(this.Form_RenumberTemps_Load);
            this.gbFields.ResumeLayout(false);
            this.gbSource.ResumeLayout(false);
            this.gbDest.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSourceStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSourceEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDestStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDestStep)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The destination kinds, in the order of cbDestType's items.
        /// </summary>
        private static readonly ScriptField.Orientation[] aoDestTypes = {
            ScriptField.Orientation.TemporaryLocal,
            ScriptField.Orientation.TemporarySession,
            ScriptField.Orientation.TemporaryGlobal,
            ScriptField.Orientation.ParamInput,
            ScriptField.Orientation.ParamOutput };

        /// <summary>
        /// Only read here: its TextContent is processed or scanned each time a setting changes.
        /// </summary>
        private ICSharpCode.TextEditor.Document.IDocument docSource;
        /// <summary>
        /// Created once and kept for the form's life, so each refresh overwrites the same object's
        /// settings. Renumber hands out this instance.
        /// </summary>
        private ScriptFieldRenumber sfrRenumber;
        /// <summary>
        /// True while code sets controls whose change events call UpdatePreview, so no preview is
        /// built from half-updated settings.
        /// </summary>
        private bool bHoldPreview;

        private System.Windows.Forms.GroupBox gbFields;
        private System.Windows.Forms.CheckBox cbFieldLocalTemp;
        private System.Windows.Forms.CheckBox cbFieldSessTemp;
        private System.Windows.Forms.CheckBox cbFieldGlobTemp;
        private System.Windows.Forms.CheckBox cbFieldParamInp;
        private System.Windows.Forms.CheckBox cbFieldParamOut;
        private System.Windows.Forms.GroupBox gbSource;
        private System.Windows.Forms.Label lblSourceStart;
        private System.Windows.Forms.NumericUpDown nudSourceStart;
        private System.Windows.Forms.Label lblSourceEnd;
        private System.Windows.Forms.NumericUpDown nudSourceEnd;
        private System.Windows.Forms.GroupBox gbDest;
        private System.Windows.Forms.ComboBox cbDestType;
        private System.Windows.Forms.Label lblDestStart;
        private System.Windows.Forms.NumericUpDown nudDestStart;
        private System.Windows.Forms.Label lblDestStep;
        private System.Windows.Forms.NumericUpDown nudDestStep;
        private System.Windows.Forms.ListView lvPreview;
        private System.Windows.Forms.ColumnHeader lvchOld;
        private System.Windows.Forms.ColumnHeader lvchNew;
        private System.Windows.Forms.Button btnRenumber;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// InitializeComponent runs first so the controls exist before TabOrderManager works over
        /// the form.
        /// </summary>
        internal Form_RenumberTemps(ICSharpCode.TextEditor.Document.IDocument docSource) {
            this.InitializeComponent();

            WelmeLio.Core.Forms.Windows.TabOrderManager tom = new WelmeLio.Core.Forms.Windows.TabOrderManager(this);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.EnableDoubleBuffering);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.ReplaceDefaultFont);
            tom.SetTabOrder(WelmeLio.Core.Forms.Windows.TabOrderManager.TabScheme.LeftToRight_TopToBottom);

            this.docSource = docSource;
            this.sfrRenumber = new ScriptFieldRenumber();
        }

        /// <summary>
        /// The renumbering set up from the form, ready for RenumberFields.
        /// </summary>
        public ScriptFieldRenumber Renumber {
            get {
                return this.sfrRenumber;
            }
        }

        private void Form_RenumberTemps_Load(object sender, EventArgs e) {
            // Selecting index 1 (Session Temporary, matching the one box ticked by default) raises
            // SelectedIndexChanged. The hold skips that preview, because UpdateFields builds one
            // straight after.
            this.bHoldPreview = true;
            this.cbDestType.SelectedIndex = 1;
            this.bHoldPreview = false;
            this.UpdateFields();
        }
        private void cbField_CheckedChanged(object sender, EventArgs e) {
            this.UpdateFields();
        }
        private void Setting_Changed(object sender, EventArgs e) {
            this.UpdatePreview();
        }

        /// <summary>
        /// Collects the chosen kinds of field and shows their range as the one to renumber.
        /// </summary>
        private void UpdateFields() {
            // Each unticked box contributes 0, which C# converts to the enum, so ticking Local and
            // Global gives TemporaryLocal | TemporaryGlobal, and no ticks gives 0.
            this.sfrRenumber.Filter = 0 |
                (cbFieldLocalTemp.Checked ? ScriptField.Orientation.TemporaryLocal : 0) |
                (cbFieldSessTemp.Checked ? ScriptField.Orientation.TemporarySession : 0) |
                (cbFieldGlobTemp.Checked ? ScriptField.Orientation.TemporaryGlobal : 0) |
                (cbFieldParamInp.Checked ? ScriptField.Orientation.ParamInput : 0) |
                (cbFieldParamOut.Checked ? ScriptField.Orientation.ParamOutput : 0);
            // Runs after Filter is set and before GetFirstTemp and GetLastTemp are read below.
            this.sfrRenumber.ProcessScript(this.docSource.TextContent);

            // Without the hold, each spinner's ValueChanged would preview a range with only one
            // end updated. A value outside the spinners' 0–999 range makes the setter throw
            // ArgumentOutOfRangeException.
            this.bHoldPreview = true;
            this.nudSourceStart.Value = this.sfrRenumber.GetFirstTemp();
            this.nudSourceEnd.Value = this.sfrRenumber.GetLastTemp();
            this.bHoldPreview = false;
            this.UpdatePreview();
        }

        private void UpdatePreview() {
            // SelectedIndex is -1 until Load picks an item, and aoDestTypes cannot be indexed with
            // it.
            if (this.bHoldPreview || this.cbDestType.SelectedIndex < 0) {
                return;
            }

            // The spinners are capped at 999 (step at 99), so each decimal fits in a short.
            this.sfrRenumber.SourceStart = (short)this.nudSourceStart.Value;
            this.sfrRenumber.SourceEnd = (short)this.nudSourceEnd.Value;
            // The array follows the combo's item order, so index 3 gives ParamInput.
            this.sfrRenumber.DestType = aoDestTypes[this.cbDestType.SelectedIndex];
            this.sfrRenumber.DestStart = (short)this.nudDestStart.Value;
            this.sfrRenumber.DestStep = (short)this.nudDestStep.Value;
            this.sfrRenumber.ScanFields(this.docSource.TextContent);

            this.lvPreview.BeginUpdate();
            this.lvPreview.Items.Clear();
            // DestFields is read at the same index, so each row pairs the i-th old field with its
            // i-th new name.
            for (int i = 0; i < this.sfrRenumber.SourceFields.Count; i++) {
                ListViewItem lviField = new ListViewItem(this.sfrRenumber.SourceFields[i].ToString());
                lviField.SubItems.Add(this.sfrRenumber.DestFields[i].ToString());
                this.lvPreview.Items.Add(lviField);
            }
            this.lvPreview.EndUpdate();

            // With no field in range, OK is disabled so the dialog cannot return an empty
            // renumbering.
            this.btnRenumber.Enabled = this.sfrRenumber.SourceFields.Count > 0;
        }
    }
}
