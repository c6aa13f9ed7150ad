using System;

namespace GalroRo.Utility.VisualFiles.ScriptEditor {
    public class Form_InsertFields : System.Windows.Forms.Form {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlPreview = new System.Windows.Forms.Panel();
            this.tecPreview = new ICSharpCode.TextEditor.TextEditorControl();
            this.lblPreview = new WelmeLio.Core.Forms.Controls.LabelRounded();
            this.spltVirtical = new System.Windows.Forms.Splitter();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.cbOutputType = new System.Windows.Forms.ComboBox();
            this.cbFieldParamOut = new System.Windows.Forms.CheckBox();
            this.cbFieldParamInp = new System.Windows.Forms.CheckBox();
            this.cbFieldGlobTemp = new System.Windows.Forms.CheckBox();
            this.cbFieldSessTemp = new System.Windows.Forms.CheckBox();
            this.cbFieldLocalTemp = new System.Windows.Forms.CheckBox();
            this.lvchSource = new System.Windows.Forms.ColumnHeader();
            this.lvchName = new System.Windows.Forms.ColumnHeader();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            this.pnlPreview.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnInsert
            // 
            this.btnInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInsert.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnInsert.Location = new System.Drawing.Point(300, 292);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(75, 30);
            this.btnInsert.TabIndex = 1;
            this.btnInsert.Text = "Insert";
            this.toolTip.SetToolTip(this.btnInsert, "Close this window and insert the field block");
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(381, 292);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 30);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlMain.Controls.Add(this.pnlPreview);
            this.pnlMain.Controls.Add(this.lblPreview);
            this.pnlMain.Controls.Add(this.spltVirtical);
            this.pnlMain.Controls.Add(this.pnlLeft);
            this.pnlMain.Location = new System.Drawing.Point(12, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(444, 274);
            this.pnlMain.TabIndex = 4;
            // 
            // pnlPreview
            // 
            this.pnlPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPreview.Controls.Add(this.tecPreview);
            this.pnlPreview.Location = new System.Drawing.Point(144, 26);
            this.pnlPreview.Name = "pnlPreview";
            this.pnlPreview.Size = new System.Drawing.Size(300, 248);
            this.pnlPreview.TabIndex = 6;
            // 
            // tecPreview
            // 
            this.tecPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecPreview.IsIconBarVisible = false;
            this.tecPreview.Location = new System.Drawing.Point(0, 0);
            this.tecPreview.Name = "tecPreview";
            this.tecPreview.ShowEOLMarkers = true;
            this.tecPreview.ShowInvalidLines = false;
            this.tecPreview.ShowLineNumbers = false;
            this.tecPreview.ShowSpaces = true;
            this.tecPreview.ShowTabs = true;
            this.tecPreview.ShowVRuler = true;
            this.tecPreview.Size = new System.Drawing.Size(298, 246);
            this.tecPreview.TabIndex = 0;
            this.toolTip.SetToolTip(this.tecPreview, "Preview of selected fields output code");
            // 
            // lblPreview
            // 
            this.lblPreview.Angle = 0.5F;
            this.lblPreview.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPreview.Contrast = 0.5F;
            this.lblPreview.Direction = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.lblPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPreview.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblPreview.Location = new System.Drawing.Point(144, 0);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(300, 23);
            this.lblPreview.TabIndex = 1;
            this.lblPreview.Text = "Code Preview";
            this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // spltVirtical
            // 
            this.spltVirtical.Location = new System.Drawing.Point(136, 0);
            this.spltVirtical.MinExtra = 50;
            this.spltVirtical.MinSize = 135;
            this.spltVirtical.Name = "spltVirtical";
            this.spltVirtical.Size = new System.Drawing.Size(8, 274);
            this.spltVirtical.TabIndex = 2;
            this.spltVirtical.TabStop = false;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.cbOutputType);
            this.pnlLeft.Controls.Add(this.cbFieldParamOut);
            this.pnlLeft.Controls.Add(this.cbFieldParamInp);
            this.pnlLeft.Controls.Add(this.cbFieldGlobTemp);
            this.pnlLeft.Controls.Add(this.cbFieldSessTemp);
            this.pnlLeft.Controls.Add(this.cbFieldLocalTemp);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(136, 274);
            this.pnlLeft.TabIndex = 1;
            this.toolTip.SetToolTip(this.pnlLeft, "The current list of available SolCase or VisualFiles editor windows");
            // 
            // cbOutputType
            // 
            this.cbOutputType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutputType.Items.AddRange(new object[] {
            "Assign",
            "Comment"});
            this.cbOutputType.Location = new System.Drawing.Point(8, 8);
            this.cbOutputType.Name = "cbOutputType";
            this.cbOutputType.Size = new System.Drawing.Size(122, 21);
            this.cbOutputType.TabIndex = 0;
            this.toolTip.SetToolTip(this.cbOutputType, "Select the type of block you wish to insert");
            this.cbOutputType.SelectedIndexChanged += new System.EventHandler(this.cbOutputType_SelectedIndexChanged);
            // 
            // cbFieldParamOut
            // 
            this.cbFieldParamOut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFieldParamOut.Location = new System.Drawing.Point(8, 128);
            this.cbFieldParamOut.Name = "cbFieldParamOut";
            this.cbFieldParamOut.Size = new System.Drawing.Size(124, 20);
            this.cbFieldParamOut.TabIndex = 5;
            this.cbFieldParamOut.Text = "Output Parameter";
            this.toolTip.SetToolTip(this.cbFieldParamOut, "Check if you wish to include Output Parameters");
            this.cbFieldParamOut.CheckedChanged += new System.EventHandler(this.cbFieldParamOut_CheckedChanged);
            // 
            // cbFieldParamInp
            // 
            this.cbFieldParamInp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFieldParamInp.Location = new System.Drawing.Point(8, 108);
            this.cbFieldParamInp.Name = "cbFieldParamInp";
            this.cbFieldParamInp.Size = new System.Drawing.Size(124, 20);
            this.cbFieldParamInp.TabIndex = 4;
            this.cbFieldParamInp.Text = "Input Parameter";
            this.toolTip.SetToolTip(this.cbFieldParamInp, "Check if you wish to include Input Parameters");
            this.cbFieldParamInp.CheckedChanged += new System.EventHandler(this.cbFieldParamInp_CheckedChanged);
            // 
            // cbFieldGlobTemp
            // 
            this.cbFieldGlobTemp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFieldGlobTemp.Location = new System.Drawing.Point(8, 80);
            this.cbFieldGlobTemp.Name = "cbFieldGlobTemp";
            this.cbFieldGlobTemp.Size = new System.Drawing.Size(124, 20);
            this.cbFieldGlobTemp.TabIndex = 3;
            this.cbFieldGlobTemp.Text = "Global Temp (GF)";
            this.toolTip.SetToolTip(this.cbFieldGlobTemp, "Check if you wish to include Global Temp fields");
            this.cbFieldGlobTemp.CheckedChanged += new System.EventHandler(this.cbFieldGlobTemp_CheckedChanged);
            // 
            // cbFieldSessTemp
            // 
            this.cbFieldSessTemp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFieldSessTemp.Checked = true;
            this.cbFieldSessTemp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFieldSessTemp.Location = new System.Drawing.Point(8, 60);
            this.cbFieldSessTemp.Name = "cbFieldSessTemp";
            this.cbFieldSessTemp.Size = new System.Drawing.Size(124, 20);
            this.cbFieldSessTemp.TabIndex = 2;
            this.cbFieldSessTemp.Text = "Session Temp (TF)";
            this.toolTip.SetToolTip(this.cbFieldSessTemp, "Check if you wish to include Session Temp fields");
            this.cbFieldSessTemp.CheckedChanged += new System.EventHandler(this.cbFieldSessTemp_CheckedChanged);
            // 
            // cbFieldLocalTemp
            // 
            this.cbFieldLocalTemp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbFieldLocalTemp.Location = new System.Drawing.Point(8, 40);
            this.cbFieldLocalTemp.Name = "cbFieldLocalTemp";
            this.cbFieldLocalTemp.Size = new System.Drawing.Size(124, 20);
            this.cbFieldLocalTemp.TabIndex = 1;
            this.cbFieldLocalTemp.Text = "Local Temp (LF)";
            this.toolTip.SetToolTip(this.cbFieldLocalTemp, "Check if you wish to include Local Temp fields");
            this.cbFieldLocalTemp.CheckedChanged += new System.EventHandler(this.cbFieldLocalTemp_CheckedChanged);
            // 
            // lvchSource
            // 
            this.lvchSource.Text = "Source";
            // 
            // lvchName
            // 
            this.lvchName.Text = "Name";
            this.lvchName.Width = 200;
            // 
            // Form_InsertFields
            // 
            this.AcceptButton = this.btnInsert;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(468, 334);
            this.ControlBox = false;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnInsert);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(376, 228);
            this.Name = "Form_InsertFields";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Insert Field Block";
            this.Load += new System.EventHandler(this.Form_InsertFields_Load);
            this.pnlMain.ResumeLayout(false);
            this.pnlPreview.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ICSharpCode.TextEditor.Document.IDocument docSource;
        private GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.ParseField.ScriptFieldFormater sffFormater;

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlLeft;
        private System.Windows.Forms.Splitter spltVirtical;
        private System.Windows.Forms.ColumnHeader lvchSource;
        private System.Windows.Forms.ColumnHeader lvchName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlPreview;
        private ICSharpCode.TextEditor.TextEditorControl tecPreview;
        private WelmeLio.Core.Forms.Controls.LabelRounded lblPreview;
        private System.Windows.Forms.ComboBox cbOutputType;
        private System.Windows.Forms.CheckBox cbFieldLocalTemp;
        private System.Windows.Forms.CheckBox cbFieldSessTemp;
        private System.Windows.Forms.CheckBox cbFieldGlobTemp;
        private System.Windows.Forms.CheckBox cbFieldParamInp;
        private System.Windows.Forms.CheckBox cbFieldParamOut;
        private System.Windows.Forms.Button btnInsert;

        internal Form_InsertFields(ICSharpCode.TextEditor.Document.IDocument docSource) {
            this.InitializeComponent();

            WelmeLio.Core.Forms.Windows.TabOrderManager tom = new WelmeLio.Core.Forms.Windows.TabOrderManager(this);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.EnableDoubleBuffering);
            tom.AddControlAction(WelmeLio.Core.Forms.Extensions.ControlExtensions.ReplaceDefaultFont);
            tom.SetTabOrder(WelmeLio.Core.Forms.Windows.TabOrderManager.TabScheme.LeftToRight_TopToBottom);

            this.tecPreview.SetHighlighting("VisualFiles Script");
            this.docSource = docSource;
            this.sffFormater = new ScriptProcess.ParseField.ScriptFieldFormater();
        }

        public string Output {
            get {
                return this.tecPreview.Text;
            }
        }

        private void Form_InsertFields_Load(object sender, EventArgs e) {
            this.cbOutputType.SelectedIndex = 0;
            this.Settings_Load();
        }
        private void cbOutputType_SelectedIndexChanged(object sender, EventArgs e) {
            this.UpdatePreview();
        }
        private void cbFieldLocalTemp_CheckedChanged(object sender, EventArgs e) {
            this.UpdatePreview();
        }
        private void cbFieldSessTemp_CheckedChanged(object sender, EventArgs e) {
            this.UpdatePreview();
        }
        private void cbFieldGlobTemp_CheckedChanged(object sender, EventArgs e) {
            this.UpdatePreview();
        }
        private void cbFieldParamInp_CheckedChanged(object sender, EventArgs e) {
            this.UpdatePreview();
        }
        private void cbFieldParamOut_CheckedChanged(object sender, EventArgs e) {
            this.UpdatePreview();
        }

        private void btnInsert_Click(object sender, EventArgs e) {
            this.Settings_Save();
        }
        private void btnCancel_Click(object sender, EventArgs e) {
        }

        private void UpdatePreview() {
            sffFormater.Filter = GetSelectedFields();
            sffFormater.ProcessScript(docSource.TextContent);

            switch (cbOutputType.Text) {
                case "Assign":
                    tecPreview.Text = sffFormater.MakeAssignBlock();
                    break;
                case "Comment":
                    tecPreview.Text = sffFormater.MakeCommentBlock();
                    break;
                default:
                    break;
            }
        }
        private ScriptProcess.ScriptField.Orientation GetSelectedFields() {
            return 0 |
                (cbFieldLocalTemp.Checked ? ScriptProcess.ScriptField.Orientation.TemporaryLocal : 0) |
                (cbFieldSessTemp.Checked ? ScriptProcess.ScriptField.Orientation.TemporarySession : 0) |
                (cbFieldGlobTemp.Checked ? ScriptProcess.ScriptField.Orientation.TemporaryGlobal : 0) |
                (cbFieldParamInp.Checked ? ScriptProcess.ScriptField.Orientation.ParamInput : 0) |
                (cbFieldParamOut.Checked ? ScriptProcess.ScriptField.Orientation.ParamOutput : 0);
        }

        private void Settings_Load() {
            WelmeLio.Core.Settings.Setting settings = ExecutionContext.Current.UserSettings.AddPath("InsertFields");

            cbOutputType.Text = settings.GetValue("OutputType", "Assign");

            cbFieldLocalTemp.Checked = settings.GetValue("LocalTemp", false);
            cbFieldSessTemp.Checked = settings.GetValue("SessionTemp", true);
            cbFieldGlobTemp.Checked = settings.GetValue("GlobalTemp", false);
            cbFieldParamInp.Checked = settings.GetValue("ParamInput", false);
            cbFieldParamOut.Checked = settings.GetValue("ParamOutput", false);
        }
        private void Settings_Save() {
            WelmeLio.Core.Settings.Setting settings = ExecutionContext.Current.UserSettings.AddPath("InsertFields");

            settings["OutputType"] = cbOutputType.Text;

            settings["LocalTemp"] = cbFieldLocalTemp.Checked;
            settings["SessionTemp"] = cbFieldSessTemp.Checked;
            settings["GlobalTemp"] = cbFieldGlobTemp.Checked;
            settings["ParamInput"] = cbFieldParamInp.Checked;
            settings["ParamOutput"] = cbFieldParamOut.Checked;

            ExecutionContext.Current.UserSettings.Save();
        }
    }
}
