/*
 * Lets the user edit integration options, editor font and anti-aliasing, highlight colours and a
 * list of named snippet folders. On Load the stored settings are read into the controls, the
 * hcColors object and the preview editor itself, and the Done button writes them all back. The
 * snippet list view is only a mirror of slcSnippets, rebuilt row by row from its ArrayChanged
 * notifications. The bHoldEdit and bHoldSelect flags stop those notifications and the list view's
 * selection events from triggering each other. Every colour change re-marks tokens in a fixed
 * sample script shown in the preview.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelmeLio.Core.Forms.Extensions;
using WelmeLio.Core.Forms.Windows;
using GalroRo.Utility.VisualFiles.ScriptEditor.Snippet;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	public class Form_Settings : System.Windows.Forms.Form
	{
		#region Fields (15) 

		/// <summary>
		/// Set while Up or Down removes and reinserts an entry, so selection events raised during
		/// the move neither save the edit boxes back into the collection nor reload them.
		/// </summary>
		private bool bHoldEdit;
		/// <summary>
		/// Set while a selection change saves the edit boxes, so the Added or Changed notification
		/// that save raises does not select a row in the middle of the selection change.
		/// </summary>
		private bool bHoldSelect;

		private ColorDialog colorDialog;

		/// <summary>
		/// Working copy of the highlight colours; the colour links edit it, the preview reads it
		/// and Settings_Save stores it.
		/// </summary>
		private HighlightColors hcColors;
		/// <summary>
		/// The snippet data itself; lvSnippets only mirrors it, so snippet edits must go through
		/// this collection to reach the list view.
		/// </summary>
		private SnippetLocationCollection slcSnippets;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnDone;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.TabPage tpIntegration;
		private System.Windows.Forms.TabPage tpAppearance;
		private System.Windows.Forms.GroupBox gbHelpFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox tbHelpFile;
		private System.Windows.Forms.GroupBox gbAutoLink;
		private System.Windows.Forms.CheckBox cbAutoOpen;
		private System.Windows.Forms.CheckBox cbAutoSave;
		private System.Windows.Forms.CheckBox cbHelpKeywordPrefix;
		private System.Windows.Forms.TabPage tpSnippets;
		private System.Windows.Forms.ListView lvSnippets;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.Windows.Forms.Button btnSnippetBrowse;
		private System.Windows.Forms.Button btnSnippetAdd;
		private System.Windows.Forms.Button btnSnippetRemove;
		private System.Windows.Forms.Button btnSnippetUp;
		private System.Windows.Forms.Button btnSnippetDown;
		private System.Windows.Forms.TextBox tbSnippetLocation;
		private System.Windows.Forms.TextBox tbSnippetName;
		private System.Windows.Forms.ColumnHeader lvchName;
		private System.Windows.Forms.ColumnHeader lvchLocation;
		private System.Windows.Forms.LinkLabel llblTempFieldsColour;
		private System.Windows.Forms.LinkLabel llblParamFieldsColour;
		private System.Windows.Forms.LinkLabel llblDataFieldsColour;
		private System.Windows.Forms.LinkLabel llblCommandsColour;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.LinkLabel llblEditorFont;
		private System.Windows.Forms.FontDialog fontDialog;
		private System.Windows.Forms.CheckBox cbAntiAlias;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.GroupBox gbPreview;
		/// <summary>
		/// Also serves as the holder of the editor style: the Style_Load/Save calls read and write
		/// this control directly, so its font and anti-alias flag are what get saved.
		/// </summary>
		private ICSharpCode.TextEditor.TextEditorControl tecPreview;

		#endregion Fields 

		#region Constructors (1) 

		public Form_Settings()
		{
			// Must run first so the controls exist before TabOrderManager is given the form and
			// before Initialize writes the sample text into tecPreview.
			InitializeComponent();

			TabOrderManager tomMgr = new TabOrderManager(this);

			tomMgr.AddControlAction(ControlExtensions.EnableDoubleBuffering);
			tomMgr.AddControlAction(ControlExtensions.ReplaceDefaultFont);
			tomMgr.SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);

			// Attaches the snippet handler before Load runs, so entries added while settings load
			// are mirrored into the list view.
			this.Initialize();
		}

		#endregion Constructors 

		#region Methods (14) 

		// Protected Methods (1) 

		protected override void Dispose(bool disposing)
		{
            // components owns the tooltip, so disposing it releases that too.
            if (disposing && this.components != null)
            { this.components.Dispose(); }
            
            base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.btnDone = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnBrowse = new System.Windows.Forms.Button();
            this.tbHelpFile = new System.Windows.Forms.TextBox();
            this.cbHelpKeywordPrefix = new System.Windows.Forms.CheckBox();
            this.llblTempFieldsColour = new System.Windows.Forms.LinkLabel();
            this.llblParamFieldsColour = new System.Windows.Forms.LinkLabel();
            this.llblDataFieldsColour = new System.Windows.Forms.LinkLabel();
            this.llblCommandsColour = new System.Windows.Forms.LinkLabel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.tpIntegration = new System.Windows.Forms.TabPage();
            this.gbAutoLink = new System.Windows.Forms.GroupBox();
            this.cbAutoSave = new System.Windows.Forms.CheckBox();
            this.cbAutoOpen = new System.Windows.Forms.CheckBox();
            this.gbHelpFile = new System.Windows.Forms.GroupBox();
            this.tpAppearance = new System.Windows.Forms.TabPage();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.tecPreview = new ICSharpCode.TextEditor.TextEditorControl();
            this.btnReset = new System.Windows.Forms.Button();
            this.cbAntiAlias = new System.Windows.Forms.CheckBox();
            this.llblEditorFont = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tpSnippets = new System.Windows.Forms.TabPage();
            this.btnSnippetDown = new System.Windows.Forms.Button();
            this.btnSnippetUp = new System.Windows.Forms.Button();
            this.btnSnippetRemove = new System.Windows.Forms.Button();
            this.btnSnippetAdd = new System.Windows.Forms.Button();
            this.btnSnippetBrowse = new System.Windows.Forms.Button();
            this.tbSnippetLocation = new System.Windows.Forms.TextBox();
            this.tbSnippetName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lvSnippets = new System.Windows.Forms.ListView();
            this.lvchName = new System.Windows.Forms.ColumnHeader();
            this.lvchLocation = new System.Windows.Forms.ColumnHeader();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.tcMain.SuspendLayout();
            this.tpIntegration.SuspendLayout();
            this.gbAutoLink.SuspendLayout();
            this.gbHelpFile.SuspendLayout();
            this.tpAppearance.SuspendLayout();
            this.gbPreview.SuspendLayout();
            this.tpSnippets.SuspendLayout();
            this.SuspendLayout();
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            // 
            // btnDone
            // 
            this.btnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDone.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnDone.Location = new System.Drawing.Point(347, 269);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(75, 30);
            this.btnDone.TabIndex = 1;
            this.btnDone.Text = "Done";
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(361, 20);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(24, 20);
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "...";
            this.toolTip.SetToolTip(this.btnBrowse, "Browse for the VisualFiles help file");
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // tbHelpFile
            // 
            this.tbHelpFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbHelpFile.Location = new System.Drawing.Point(8, 20);
            this.tbHelpFile.Name = "tbHelpFile";
            this.tbHelpFile.Size = new System.Drawing.Size(347, 20);
            this.tbHelpFile.TabIndex = 0;
            this.toolTip.SetToolTip(this.tbHelpFile, "Path to the VisualFiles help file, for context sensitive help (F1)");
            this.tbHelpFile.Enter += new System.EventHandler(this.tbHelpFile_Enter);
            // 
            // cbHelpKeywordPrefix
            // 
            this.cbHelpKeywordPrefix.Location = new System.Drawing.Point(8, 48);
            this.cbHelpKeywordPrefix.Name = "cbHelpKeywordPrefix";
            this.cbHelpKeywordPrefix.Size = new System.Drawing.Size(240, 16);
            this.cbHelpKeywordPrefix.TabIndex = 2;
            this.cbHelpKeywordPrefix.Text = "Use Keyword prefix in help lookup";
            this.toolTip.SetToolTip(this.cbHelpKeywordPrefix, "Add prefix to keyword when looking up in help, for example &&& or :");
            // 
            // llblTempFieldsColour
            // 
            this.llblTempFieldsColour.Location = new System.Drawing.Point(20, 148);
            this.llblTempFieldsColour.Name = "llblTempFieldsColour";
            this.llblTempFieldsColour.Size = new System.Drawing.Size(92, 16);
            this.llblTempFieldsColour.TabIndex = 9;
            this.llblTempFieldsColour.TabStop = true;
            this.llblTempFieldsColour.Text = "Temparary Fields";
            this.llblTempFieldsColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.llblTempFieldsColour, "Click to change the temperary highlight colour");
            this.llblTempFieldsColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblTempFieldsColour_LinkClicked);
            // 
            // llblParamFieldsColour
            // 
            this.llblParamFieldsColour.Location = new System.Drawing.Point(20, 108);
            this.llblParamFieldsColour.Name = "llblParamFieldsColour";
            this.llblParamFieldsColour.Size = new System.Drawing.Size(92, 16);
            this.llblParamFieldsColour.TabIndex = 8;
            this.llblParamFieldsColour.TabStop = true;
            this.llblParamFieldsColour.Text = "Param Fields";
            this.llblParamFieldsColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.llblParamFieldsColour, "Click to change the parameter highlight colour");
            this.llblParamFieldsColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblParamFieldsColour_LinkClicked);
            // 
            // llblDataFieldsColour
            // 
            this.llblDataFieldsColour.Location = new System.Drawing.Point(20, 128);
            this.llblDataFieldsColour.Name = "llblDataFieldsColour";
            this.llblDataFieldsColour.Size = new System.Drawing.Size(92, 16);
            this.llblDataFieldsColour.TabIndex = 7;
            this.llblDataFieldsColour.TabStop = true;
            this.llblDataFieldsColour.Text = "Data Fields";
            this.llblDataFieldsColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.llblDataFieldsColour, "Click to change the database field highlight colour");
            this.llblDataFieldsColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblDataFieldsColour_LinkClicked);
            // 
            // llblCommandsColour
            // 
            this.llblCommandsColour.Location = new System.Drawing.Point(20, 88);
            this.llblCommandsColour.Name = "llblCommandsColour";
            this.llblCommandsColour.Size = new System.Drawing.Size(92, 16);
            this.llblCommandsColour.TabIndex = 6;
            this.llblCommandsColour.TabStop = true;
            this.llblCommandsColour.Text = "Commands";
            this.llblCommandsColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.llblCommandsColour, "Click to change the command highlight colour");
            this.llblCommandsColour.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblCommandsColour_LinkClicked);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "*.chm";
            this.openFileDialog.Filter = "Compiled Help Files (*.chm)|*.chm|Help Files (*.hlp)|*.hlp|All Files (*.*)|*.*";
            this.openFileDialog.Title = "Find Help File";
            // 
            // tcMain
            // 
            this.tcMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tcMain.Controls.Add(this.tpIntegration);
            this.tcMain.Controls.Add(this.tpAppearance);
            this.tcMain.Controls.Add(this.tpSnippets);
            this.tcMain.Location = new System.Drawing.Point(12, 12);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(410, 251);
            this.tcMain.TabIndex = 0;
            // 
            // tpIntegration
            // 
            this.tpIntegration.Controls.Add(this.gbAutoLink);
            this.tpIntegration.Controls.Add(this.gbHelpFile);
            this.tpIntegration.Location = new System.Drawing.Point(4, 22);
            this.tpIntegration.Name = "tpIntegration";
            this.tpIntegration.Size = new System.Drawing.Size(402, 225);
            this.tpIntegration.TabIndex = 0;
            this.tpIntegration.Text = "Integration";
            // 
            // gbAutoLink
            // 
            this.gbAutoLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAutoLink.Controls.Add(this.cbAutoSave);
            this.gbAutoLink.Controls.Add(this.cbAutoOpen);
            this.gbAutoLink.Location = new System.Drawing.Point(8, 8);
            this.gbAutoLink.Name = "gbAutoLink";
            this.gbAutoLink.Size = new System.Drawing.Size(391, 64);
            this.gbAutoLink.TabIndex = 0;
            this.gbAutoLink.TabStop = false;
            this.gbAutoLink.Text = "Automatic Link";
            // 
            // cbAutoSave
            // 
            this.cbAutoSave.Location = new System.Drawing.Point(8, 40);
            this.cbAutoSave.Name = "cbAutoSave";
            this.cbAutoSave.Size = new System.Drawing.Size(240, 16);
            this.cbAutoSave.TabIndex = 1;
            this.cbAutoSave.Text = "Save to editor window on exit";
            // 
            // cbAutoOpen
            // 
            this.cbAutoOpen.Location = new System.Drawing.Point(8, 20);
            this.cbAutoOpen.Name = "cbAutoOpen";
            this.cbAutoOpen.Size = new System.Drawing.Size(240, 16);
            this.cbAutoOpen.TabIndex = 0;
            this.cbAutoOpen.Text = "Open if editor windows available";
            // 
            // gbHelpFile
            // 
            this.gbHelpFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbHelpFile.Controls.Add(this.cbHelpKeywordPrefix);
            this.gbHelpFile.Controls.Add(this.btnBrowse);
            this.gbHelpFile.Controls.Add(this.tbHelpFile);
            this.gbHelpFile.Location = new System.Drawing.Point(8, 80);
            this.gbHelpFile.Name = "gbHelpFile";
            this.gbHelpFile.Size = new System.Drawing.Size(391, 72);
            this.gbHelpFile.TabIndex = 1;
            this.gbHelpFile.TabStop = false;
            this.gbHelpFile.Text = "Help File";
            // 
            // tpAppearance
            // 
            this.tpAppearance.Controls.Add(this.gbPreview);
            this.tpAppearance.Controls.Add(this.btnReset);
            this.tpAppearance.Controls.Add(this.cbAntiAlias);
            this.tpAppearance.Controls.Add(this.llblEditorFont);
            this.tpAppearance.Controls.Add(this.label4);
            this.tpAppearance.Controls.Add(this.label3);
            this.tpAppearance.Controls.Add(this.llblTempFieldsColour);
            this.tpAppearance.Controls.Add(this.llblParamFieldsColour);
            this.tpAppearance.Controls.Add(this.llblDataFieldsColour);
            this.tpAppearance.Controls.Add(this.llblCommandsColour);
            this.tpAppearance.Location = new System.Drawing.Point(4, 22);
            this.tpAppearance.Name = "tpAppearance";
            this.tpAppearance.Size = new System.Drawing.Size(383, 224);
            this.tpAppearance.TabIndex = 1;
            this.tpAppearance.Text = "Appearance";
            // 
            // gbPreview
            // 
            this.gbPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbPreview.Controls.Add(this.tecPreview);
            this.gbPreview.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbPreview.Location = new System.Drawing.Point(118, 8);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(262, 213);
            this.gbPreview.TabIndex = 16;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            // 
            // tecPreview
            // 
            this.tecPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecPreview.IsIconBarVisible = false;
            this.tecPreview.Location = new System.Drawing.Point(3, 16);
            this.tecPreview.Name = "tecPreview";
            this.tecPreview.ShowEOLMarkers = true;
            this.tecPreview.ShowInvalidLines = false;
            this.tecPreview.ShowLineNumbers = false;
            this.tecPreview.ShowSpaces = true;
            this.tecPreview.ShowTabs = true;
            this.tecPreview.ShowVRuler = true;
            this.tecPreview.Size = new System.Drawing.Size(256, 194);
            this.tecPreview.TabIndex = 11;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnReset.Location = new System.Drawing.Point(3, 195);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(75, 23);
            this.btnReset.TabIndex = 15;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // cbAntiAlias
            // 
            this.cbAntiAlias.Location = new System.Drawing.Point(40, 44);
            this.cbAntiAlias.Name = "cbAntiAlias";
            this.cbAntiAlias.Size = new System.Drawing.Size(72, 20);
            this.cbAntiAlias.TabIndex = 14;
            this.cbAntiAlias.Text = "Anti Alias";
            this.cbAntiAlias.CheckedChanged += new System.EventHandler(this.cbAntiAlias_CheckedChanged);
            // 
            // llblEditorFont
            // 
            this.llblEditorFont.Location = new System.Drawing.Point(20, 28);
            this.llblEditorFont.Name = "llblEditorFont";
            this.llblEditorFont.Size = new System.Drawing.Size(92, 16);
            this.llblEditorFont.TabIndex = 13;
            this.llblEditorFont.TabStop = true;
            this.llblEditorFont.Text = "Typeface";
            this.llblEditorFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llblEditorFont_LinkClicked);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 16);
            this.label4.TabIndex = 12;
            this.label4.Text = "Editor Font";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 11;
            this.label3.Text = "Highlight Colours";
            // 
            // tpSnippets
            // 
            this.tpSnippets.Controls.Add(this.btnSnippetDown);
            this.tpSnippets.Controls.Add(this.btnSnippetUp);
            this.tpSnippets.Controls.Add(this.btnSnippetRemove);
            this.tpSnippets.Controls.Add(this.btnSnippetAdd);
            this.tpSnippets.Controls.Add(this.btnSnippetBrowse);
            this.tpSnippets.Controls.Add(this.tbSnippetLocation);
            this.tpSnippets.Controls.Add(this.tbSnippetName);
            this.tpSnippets.Controls.Add(this.label2);
            this.tpSnippets.Controls.Add(this.label1);
            this.tpSnippets.Controls.Add(this.lvSnippets);
            this.tpSnippets.Location = new System.Drawing.Point(4, 22);
            this.tpSnippets.Name = "tpSnippets";
            this.tpSnippets.Size = new System.Drawing.Size(383, 224);
            this.tpSnippets.TabIndex = 3;
            this.tpSnippets.Text = "Snippets";
            // 
            // btnSnippetDown
            // 
            this.btnSnippetDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnippetDown.Location = new System.Drawing.Point(319, 184);
            this.btnSnippetDown.Name = "btnSnippetDown";
            this.btnSnippetDown.Size = new System.Drawing.Size(60, 23);
            this.btnSnippetDown.TabIndex = 9;
            this.btnSnippetDown.Text = "Down";
            this.btnSnippetDown.Click += new System.EventHandler(this.btnSnippetDown_Click);
            // 
            // btnSnippetUp
            // 
            this.btnSnippetUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnippetUp.Location = new System.Drawing.Point(319, 156);
            this.btnSnippetUp.Name = "btnSnippetUp";
            this.btnSnippetUp.Size = new System.Drawing.Size(60, 23);
            this.btnSnippetUp.TabIndex = 8;
            this.btnSnippetUp.Text = "Up";
            this.btnSnippetUp.Click += new System.EventHandler(this.btnSnippetUp_Click);
            // 
            // btnSnippetRemove
            // 
            this.btnSnippetRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnippetRemove.Location = new System.Drawing.Point(319, 100);
            this.btnSnippetRemove.Name = "btnSnippetRemove";
            this.btnSnippetRemove.Size = new System.Drawing.Size(60, 23);
            this.btnSnippetRemove.TabIndex = 7;
            this.btnSnippetRemove.Text = "Remove";
            this.btnSnippetRemove.Click += new System.EventHandler(this.btnSnippetRemove_Click);
            // 
            // btnSnippetAdd
            // 
            this.btnSnippetAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnippetAdd.Location = new System.Drawing.Point(319, 72);
            this.btnSnippetAdd.Name = "btnSnippetAdd";
            this.btnSnippetAdd.Size = new System.Drawing.Size(60, 23);
            this.btnSnippetAdd.TabIndex = 6;
            this.btnSnippetAdd.Text = "Add";
            this.btnSnippetAdd.Click += new System.EventHandler(this.btnSnippetAdd_Click);
            // 
            // btnSnippetBrowse
            // 
            this.btnSnippetBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnippetBrowse.Location = new System.Drawing.Point(356, 32);
            this.btnSnippetBrowse.Name = "btnSnippetBrowse";
            this.btnSnippetBrowse.Size = new System.Drawing.Size(24, 20);
            this.btnSnippetBrowse.TabIndex = 5;
            this.btnSnippetBrowse.Text = "...";
            this.btnSnippetBrowse.Click += new System.EventHandler(this.btnSnippetBrowse_Click);
            // 
            // tbSnippetLocation
            // 
            this.tbSnippetLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSnippetLocation.Location = new System.Drawing.Point(56, 32);
            this.tbSnippetLocation.Name = "tbSnippetLocation";
            this.tbSnippetLocation.Size = new System.Drawing.Size(294, 20);
            this.tbSnippetLocation.TabIndex = 4;
            // 
            // tbSnippetName
            // 
            this.tbSnippetName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbSnippetName.Location = new System.Drawing.Point(56, 8);
            this.tbSnippetName.Name = "tbSnippetName";
            this.tbSnippetName.Size = new System.Drawing.Size(294, 20);
            this.tbSnippetName.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Location";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name";
            // 
            // lvSnippets
            // 
            this.lvSnippets.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lvSnippets.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvchName,
            this.lvchLocation});
            this.lvSnippets.FullRowSelect = true;
            this.lvSnippets.HideSelection = false;
            this.lvSnippets.Location = new System.Drawing.Point(7, 60);
            this.lvSnippets.MultiSelect = false;
            this.lvSnippets.Name = "lvSnippets";
            this.lvSnippets.Size = new System.Drawing.Size(306, 161);
            this.lvSnippets.TabIndex = 0;
            this.lvSnippets.UseCompatibleStateImageBehavior = false;
            this.lvSnippets.View = System.Windows.Forms.View.Details;
            this.lvSnippets.SelectedIndexChanged += new System.EventHandler(this.lvSnippets_SelectedIndexChanged);
            // 
            // lvchName
            // 
            this.lvchName.Text = "Name";
            this.lvchName.Width = 100;
            // 
            // lvchLocation
            // 
            this.lvchLocation.Text = "Location";
            this.lvchLocation.Width = 200;
            // 
            // Form_Settings
            // 
            this.AcceptButton = this.btnDone;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(434, 311);
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.btnDone);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 320);
            this.Name = "Form_Settings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Settings_Closing);
            this.Load += new System.EventHandler(this.Form_Settings_Load);
            this.tcMain.ResumeLayout(false);
            this.tpIntegration.ResumeLayout(false);
            this.gbAutoLink.ResumeLayout(false);
            this.gbHelpFile.ResumeLayout(false);
            this.gbHelpFile.PerformLayout();
            this.tpAppearance.ResumeLayout(false);
            this.gbPreview.ResumeLayout(false);
            this.tpSnippets.ResumeLayout(false);
            this.tpSnippets.PerformLayout();
            this.ResumeLayout(false);
        }

		#endregion
		private void Form_Settings_Load(object sender, System.EventArgs e)
		{
			// Settings load before highlighting so the preview markers use the stored colours
			// rather than those of a fresh HighlightColors.
			this.Settings_Load();
			this.Preview_UpdateHighlight();
		}

		/// <summary>
		/// Nothing is saved here; only the Done button calls Settings_Save, so closing the form any
		/// other way discards the edits.
		/// </summary>
		private void Form_Settings_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void tbHelpFile_Enter(object sender, System.EventArgs e)
		{
			tbHelpFile.SelectAll();
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Seeds the dialog with the current path; on cancel the text box keeps its value.
			openFileDialog.FileName = tbHelpFile.Text;
			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				tbHelpFile.Text = openFileDialog.FileName;
			}
		}

		private void llblEditorFont_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Starts the dialog from the preview's font; the chosen font stays on tecPreview and
			// is saved from there.
			fontDialog.Font = tecPreview.Font;
			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				tecPreview.Font = fontDialog.Font;
			}
		}

		private void cbAntiAlias_CheckedChanged(object sender, System.EventArgs e)
		{
			// Applies the choice to the preview at once; tecPreview carries it to Settings_Save.
			tecPreview.UseAntiAliasFont = cbAntiAlias.Checked;
		}

		private void llblCommandsColour_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Each colour link follows this pattern: seed the dialog with the current colour, and
			// only on OK store it and redraw the markers. Cancel leaves both the colour and the
			// preview unchanged.
			colorDialog.Color = hcColors.Commands;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				hcColors.Commands = colorDialog.Color;
				Preview_UpdateHighlight();
			}
		}

		private void llblParamFieldsColour_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			colorDialog.Color = hcColors.ParamFields;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				hcColors.ParamFields = colorDialog.Color;
				Preview_UpdateHighlight();
			}
		}

		private void llblDataFieldsColour_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			colorDialog.Color = hcColors.DataFields;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				hcColors.DataFields = colorDialog.Color;
				Preview_UpdateHighlight();
			}
		}

		private void llblTempFieldsColour_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			colorDialog.Color = hcColors.TempFields;
			if (colorDialog.ShowDialog() == DialogResult.OK)
			{
				hcColors.TempFields = colorDialog.Color;
				Preview_UpdateHighlight();
			}
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			// Each reset is followed by a load from the same path, so hcColors and tecPreview pick
			// up whatever the reset left in the store.
			SettingStorage.Colors_ResetSettings(ExecutionContext.Current.UserSettings, "Appearance\\Colours");
			SettingStorage.Colors_LoadSettings(ExecutionContext.Current.UserSettings, "Appearance\\Colours", hcColors);

			SettingStorage.Style_ResetSettings(ExecutionContext.Current.UserSettings, "Appearance\\Editor");
			SettingStorage.Style_LoadSettings(ExecutionContext.Current.UserSettings, "Appearance\\Editor", tecPreview);
			// Resynced because the style load may have changed the preview's anti-alias flag.
			cbAntiAlias.Checked = tecPreview.UseAntiAliasFont;

			Preview_UpdateHighlight();
		}

		private void btnDone_Click(object sender, System.EventArgs e)
		{
			// Saves before closing; the button's DialogResult of OK is what the caller sees.
			Settings_Save();
			
			Close();
		}

		/// <summary>
		/// Adds through the same save path used on selection change, so a non-empty name box is all
		/// that is needed.
		/// </summary>
		private void btnSnippetAdd_Click(object sender, System.EventArgs e)
		{
			// Save current edit
			SnippetEdit_Save();
		}

		private void btnSnippetRemove_Click(object sender, System.EventArgs e)
		{
			// The boxes are cleared before removal. If removing the selected row raises a
			// selection change, SnippetEdit_Save then finds an empty name and adds nothing back.
			if (lvSnippets.SelectedIndices.Count > 0)
			{
				tbSnippetName.Text = string.Empty;
				tbSnippetLocation.Text = string.Empty;
				slcSnippets.RemoveAt(lvSnippets.SelectedIndices[0]);
			}
		}

		private void btnSnippetUp_Click(object sender, System.EventArgs e)
		{
			if (lvSnippets.SelectedIndices.Count > 0)
			{
				int iIndex = lvSnippets.SelectedIndices[0];
				
				// The top row cannot move up. For index 2, the entry is removed and reinserted at
				// 1, and the Added notification selects row 1, so the selection follows the entry.
				// bHoldEdit keeps the selection events raised during this from re-adding the edit
				// boxes' entry.
				if (iIndex > 0)
				{
					SnippetLocation slComp = slcSnippets[iIndex];
					bHoldEdit = true;
					slcSnippets.RemoveAt(iIndex);
					slcSnippets.Insert((iIndex - 1), slComp);
					bHoldEdit = false;
				}
			}
		}
		
		private void btnSnippetDown_Click(object sender, System.EventArgs e)
		{
			if (lvSnippets.SelectedIndices.Count > 0)
			{
				int iIndex = lvSnippets.SelectedIndices[0];

				// The last row (index Count - 1) cannot move down. With 3 entries, index 1 is
				// removed and reinserted at 2.
				if (iIndex < slcSnippets.Count - 1)
				{
					SnippetLocation slComp = slcSnippets[iIndex];
					bHoldEdit = true;
					slcSnippets.RemoveAt(iIndex);
					slcSnippets.Insert((iIndex + 1), slComp);
					bHoldEdit = false;
				}
			}
		}

		private void btnSnippetBrowse_Click(object sender, System.EventArgs e)
		{
			// Seeds the folder dialog with the typed location; on cancel the text box is
			// unchanged.
			folderBrowserDialog.SelectedPath = tbSnippetLocation.Text;
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				tbSnippetLocation.Text = folderBrowserDialog.SelectedPath;
			}
		}
		
		private void lvSnippets_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// When this runs, the boxes still hold the previously selected entry. Saving them
			// first keeps any edits before the newly selected row is loaded over them.
			if (! bHoldEdit)
			{
				bHoldSelect = true;
				SnippetEdit_Save();
				bHoldSelect = false;
				SnippetEdit_Load();
			}
		}

		/// <summary>
		/// Keeps lvSnippets in step with slcSnippets row for row, using the collection index as the
		/// list view index. Added and Changed select the affected row unless bHoldSelect is set.
		/// Removed and Cleared never change the selection, so e.Index is not used for them.
		/// </summary>
		private void slcSnippets_ArrayChanged(object sender, GalroRo.Interior.Collections.ArrayChangedEventArgs e)
		{
			bool bSelect = false;
			ListViewItem lviComp;
			
			switch (e.Change)
			{
				case GalroRo.Interior.Collections.ArrayChangeType.Added:
					lviComp = new ListViewItem(slcSnippets[e.Index].Name);
					lviComp.SubItems.Add(slcSnippets[e.Index].Directory);
					lvSnippets.Items.Insert(e.Index, lviComp);
					bSelect = true;
					break;
				case GalroRo.Interior.Collections.ArrayChangeType.Removed:
					lvSnippets.Items.RemoveAt(e.Index);
					break;
				case GalroRo.Interior.Collections.ArrayChangeType.Changed:
					lviComp = lvSnippets.Items[e.Index];
					lviComp.SubItems[0].Text = slcSnippets[e.Index].Name;
					lviComp.SubItems[1].Text = slcSnippets[e.Index].Directory;
					bSelect = true;
					break;
				case GalroRo.Interior.Collections.ArrayChangeType.Cleared:
					lvSnippets.Items.Clear();
					// Rebuilds the whole list from whatever the collection holds when the
					// notification arrives; for an empty collection the list is just emptied.
					for (int iCount = 0; iCount < slcSnippets.Count; iCount++)
					{
						lviComp = new ListViewItem(slcSnippets[iCount].Name);
						lviComp.SubItems.Add(slcSnippets[iCount].Directory);
						lvSnippets.Items.Add(lviComp);
					}
					break;
			}
			
			// Selecting the row raises SelectedIndexChanged, which loads that entry into the edit
			// boxes unless bHoldEdit is set.
			if (! bHoldSelect & bSelect)
			{
				lvSnippets.Items[e.Index].Selected = true;
			}
		}
		#endregion Methods 

		#region Support Methods (5) 

		private void Initialize()
		{
			// Both objects must exist before Form_Settings_Load fills them.
			this.hcColors = new HighlightColors();

			this.slcSnippets = new SnippetLocationCollection();
			this.slcSnippets.ArrayChanged += new GalroRo.Interior.Collections.ArrayChangedEventHandler(this.slcSnippets_ArrayChanged);

			Preview_Initialise();
		}

		/// <summary>
		/// Adds the boxes' entry whenever the name box is not empty; a name already listed has
		/// its location updated instead. An empty location is accepted.
		/// </summary>
		private void SnippetEdit_Save()
		{
			// An empty name saves nothing; the location text is taken as typed.
			if (tbSnippetName.Text.Length > 0)
			{
				SnippetLocation slComp = new SnippetLocation(tbSnippetName.Text, tbSnippetLocation.Text);
				slcSnippets.Add(slComp);
			}
		}

		private void SnippetEdit_Load()
		{
			// With no selection the boxes are blanked, so they never show an entry that is no
			// longer selected.
			if (lvSnippets.SelectedIndices.Count > 0)
			{
				int iIndex = lvSnippets.SelectedIndices[0];
				tbSnippetName.Text = slcSnippets[iIndex].Name;
				tbSnippetLocation.Text = slcSnippets[iIndex].Directory;
			}
			else
			{
				tbSnippetName.Text = string.Empty;
				tbSnippetLocation.Text = string.Empty;
			}
		}

		private void Settings_Load()
		{
			WelmeLio.Core.Settings.Setting sstIntegration = ExecutionContext.Current.AppSettings.AddPath("Integration");
			// If a key is absent, auto-open and auto-save are off (as Form_Main reads them), the keyword
			// prefix is on and the help file is empty.
			cbAutoOpen.Checked = sstIntegration.GetValue<bool>("AutoOpen", false);
			cbAutoSave.Checked = sstIntegration.GetValue<bool>("AutoSave", false);
			tbHelpFile.Text = sstIntegration.GetValue<string>("HelpFile", string.Empty);
			cbHelpKeywordPrefix.Checked = sstIntegration.GetValue<bool>("HelpKeywordPrefix", true);

			// Appearance and snippets live in UserSettings, while the integration values live in
			// AppSettings. These paths must match those in Settings_Save and btnReset_Click, or
			// values will not round-trip.
			SettingStorage.Colors_LoadSettings(ExecutionContext.Current.UserSettings, "Appearance\\Colours", hcColors);
			SettingStorage.Style_LoadSettings(ExecutionContext.Current.UserSettings, "Appearance\\Editor", tecPreview);
			SettingStorage.SnippetLocations_Load(ExecutionContext.Current.UserSettings, "Snippets", slcSnippets);
			// Set after the style load so it shows the loaded flag. Its CheckedChanged handler
			// writes the same value back to tecPreview.
			cbAntiAlias.Checked = tecPreview.UseAntiAliasFont;
		}

		private void Settings_Save()
		{
			WelmeLio.Core.Settings.Setting sstIntegration = ExecutionContext.Current.AppSettings.AddPath("Integration");
			sstIntegration["AutoOpen"] = cbAutoOpen.Checked;
			sstIntegration["AutoSave"] = cbAutoSave.Checked;
			sstIntegration["HelpFile"] = tbHelpFile.Text;
			sstIntegration["HelpKeywordPrefix"] = cbHelpKeywordPrefix.Checked;

			// Only AppSettings is saved explicitly here; the user-setting values are written by
			// the SettingStorage calls below.
			ExecutionContext.Current.AppSettings.Save();

			SettingStorage.Colors_SaveSettings(ExecutionContext.Current.UserSettings, "Appearance\\Colours", hcColors);
			SettingStorage.Style_SaveSettings(ExecutionContext.Current.UserSettings, "Appearance\\Editor", tecPreview);
			SettingStorage.SnippetLocations_Save(ExecutionContext.Current.UserSettings, "Snippets", slcSnippets);
		}

		private void Preview_Initialise()
		{
			StringBuilder sbSnippet = new StringBuilder();
			tecPreview.SetHighlighting("VisualFiles Script");

			// The sample must keep containing every token that Preview_UpdateHighlight marks, or
			// those colours will show nothing in the preview.
			sbSnippet.Append("*** Assign temp field\r\n");
			sbSnippet.Append("[&Assign TF01=\"\"]\r\n");
			sbSnippet.Append("*** Show matter\r\n");
			sbSnippet.Append("[&Message MT01=\"\"]\r\n");
			sbSnippet.Append("*** If this is client X\r\n");
			sbSnippet.Append("[&If IF01=\"0000001\"]\r\n");
			sbSnippet.Append("\t*** Return Yes\r\n");
			sbSnippet.Append("\t[&Assign PO01=\"Yes\"]\r\n");
			sbSnippet.Append("[&EndIf]");
			tecPreview.Text = sbSnippet.ToString();
		}

		private void Preview_UpdateHighlight()
		{
			tecPreview.BeginUpdate();
			// Removes every marker, because the predicate always returns true, so repeated updates
			// do not stack markers. BeginUpdate/EndUpdate batch the changes and Refresh repaints.
			tecPreview.Document.MarkerStrategy.RemoveAll(delegate (ICSharpCode.TextEditor.Document.TextMarker tmComp) { return true; });
			this.Preview_SetMarker("Message", hcColors.Commands);
			this.Preview_SetMarker("TF01", hcColors.TempFields);
			this.Preview_SetMarker("MT01", hcColors.DataFields);
			this.Preview_SetMarker("IF01", hcColors.ParamFields);
			this.Preview_SetMarker("PO01", hcColors.ParamFields);

			tecPreview.EndUpdate();
			tecPreview.Refresh();
		}

		private void Preview_SetMarker(string strToken, Color colHighlight)
		{
			// Marks only the first occurrence. For example, "TF01" follows the 23-character first
			// line and the 9 characters "[&Assign ", so it gets a marker at offset 32 with length
			// 4. A token that is not found adds no marker.
			int iIndex = tecPreview.Text.IndexOf(strToken);
			if (iIndex != -1)
			{
				tecPreview.Document.MarkerStrategy.AddMarker(new ICSharpCode.TextEditor.Document.TextMarker(iIndex,
					strToken.Length, ICSharpCode.TextEditor.Document.TextMarkerType.SolidBlock, colHighlight));
			}
		}

		#endregion Support Methods 
	}
}
