/*
 * Main window of a desktop script editor that loads script text from a storage object, edits it in
 * an ICSharpCode text editor, and saves it back. Text arrives through Editor_LoadSource from an
 * IScriptStorage in ssCurrent, which comes from a file, a source picker, drag and drop or
 * DocumentPath, and leaves through Editor_SaveSource. The form tracks unsaved edits with
 * nChangeCount and spots outside changes by comparing MD5 digests each time the form is activated.
 * Editor_Check runs a ScriptChecker and fills a tree of errors, commands, references and fields.
 * Ticking nodes in that tree rebuilds two regexes, and Highlight_Update uses them to colour
 * matching text inside bracketed commands. A search/replace dialog, a snippet panel and a set of
 * insert helpers that read the script context around the caret all edit the same document through
 * a few Document_ helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using WelmeLio.Core.Settings;
using WelmeLio.Core.Forms.Windows;
using WelmeLio.Core.Forms.Extensions;
using WelmeLio.ApplicationCore.Forms.Dialogs;

using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptStorage;

using GalroRo.Interior.DesktopApp;
using GalroRo.Interior.Text.Common;
using GalroRo.Interior.Forms.Dialogs;

using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess;
using GalroRo.Utility.VisualFiles.ScriptEditor.Snippet;
using GalroRo.Utility.VisualFiles.ScriptEditor.ScriptProcess.Parse;

using ICSharpCode.TextEditor.Document;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	/// <summary>
	/// Main editor window; one instance works either on a script document or on a snippet, as
	/// chosen by bDocumentMode.
	/// </summary>
	public class Form_Main : System.Windows.Forms.Form
	{
		#region Variables

		// Processing related

		private IScriptStorage ssCurrent = null;
		/// <summary>
		/// MD5 digest of the text as last loaded or saved; Form_Main_Activated compares it with a
		/// fresh digest of the storage to notice changes made outside the editor.
		/// </summary>
		private string strSourceDigest = string.Empty;
		/// <summary>
		/// True while the reload question is on screen; closing that message box activates the form
		/// again, and this flag stops the re-entered Activated handler from asking a second time.
		/// </summary>
		private bool bInAskingUser = false;

		/// <summary>
		/// True for script documents, false for snippet editing; it picks the Save As dialog, which
		/// File menu entries are visible, and whether the snippet panel is shown.
		/// </summary>
		private bool bDocumentMode = true;
		/// <summary>
		/// Name shown in the window title and used as the print job name; only Window_SetName
		/// assigns it.
		/// </summary>
		private string strDocumentName = string.Empty;
		/// <summary>
		/// Count of edits since the last load or save; any nonzero value means unsaved changes.
		/// DocumentChanged adds one, each undo subtracts two, and Editor_LoadSource and
		/// Editor_SaveSource reset it to zero.
		/// </summary>
		private int nChangeCount = 0;

		// Keyword highlighting related

		private Regex reCommands;
		/// <summary>
		/// Built lazily by Highlight_CheckExpression from the ticked command nodes; setting it to
		/// null forces a rebuild on the next colouring pass.
		/// </summary>
		private Regex reHighlightCommands = null;
		/// <summary>
		/// Number of ticked commands compiled into reHighlightCommands. With zero the expression
		/// holds only an empty group, so callers skip it instead of producing empty matches.
		/// </summary>
		private int nCountCommands = 0;
		/// <summary>
		/// Built lazily from the ticked reference and field nodes, and nulled to force a rebuild,
		/// in the same way as the command expression.
		/// </summary>
		private Regex reHighlightFields = null;
		/// <summary>
		/// Number of ticked references and fields compiled into reHighlightFields; zero means the
		/// expression is not applied.
		/// </summary>
		private int nCountFields = 0;
		/// <summary>
		/// The six root nodes are created in the constructor and are never replaced; Editor_Check
		/// refills their children and Editor_Clear empties them. Error children keep their
		/// ScriptChecker.Error in Tag for Highlight_Update.
		/// </summary>
		private TreeNode tnErrors;
		private TreeNode tnCommands;
		private TreeNode tnReferences;
		private TreeNode tnFieldsData;
		private TreeNode tnFieldsParam;
		private TreeNode tnFieldsTemp;
		/// <summary>
		/// Marker colours for commands and for data, parameter and temporary fields; loaded from
		/// user settings on Load and again after the Options dialog closes.
		/// </summary>
		private HighlightColors hcColors = new HighlightColors();
		/// <summary>
		/// Set while a root node's tick is copied to its children, so the AfterCheck events raised
		/// for each child do not each rebuild the highlighting.
		/// </summary>
		private bool bInRootHighlight = false;

		// GUI related

		private SearchReplace srdSearchReplace = null;

		/// <summary>
		/// While true, selection changes made by the search code itself leave the stored selection
		/// scope alone.
		/// </summary>
		private bool bHoldScopeUpdate = false;
		/// <summary>
		/// Start offset of the text range that a Selection-scoped search is confined to; it is
		/// captured when the dialog opens, and updated when the user changes the selection while
		/// the dialog is visible.
		/// </summary>
		private int nSRScopeOffset = 0;
		/// <summary>
		/// Length of the search scope range; Replace adjusts it as replacements grow or shrink the
		/// text.
		/// </summary>
		private int nSRScopeLength = 0;
		/// <summary>
		/// Number of replacements made by ReplaceCallback during one Replace All; it is reset at
		/// the start of every search action.
		/// </summary>
		private int nReplaceCount = 0;

		#endregion

		#region Controls

		private System.Windows.Forms.ToolStrip tbMain;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolStripMenuItem tmiFile;
		private System.Windows.Forms.ToolStripMenuItem miFileExit;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.ToolStripStatusLabel sbpLines;
		private System.Windows.Forms.ToolStripStatusLabel sbpSize;
		private System.Windows.Forms.ToolStripStatusLabel sbpLine;
		private System.Windows.Forms.ToolStripMenuItem tmiEdit;
		private System.Windows.Forms.ToolStripStatusLabel sbpLabel1;
		private System.Windows.Forms.ToolStripStatusLabel sbpLabel2;
		private System.Windows.Forms.ToolStripStatusLabel sbpLabel3;
		private System.Windows.Forms.ToolStripStatusLabel sbpLabel4;
		private System.Windows.Forms.ToolStripStatusLabel sbpColumn;
		private ToolStripStatusLabel sbpStatus;
		private ToolStripMenuItem miFileOpen;
		private ToolStripMenuItem miFileSave;
		private ToolStripMenuItem miEditUndo;
		private ToolStripMenuItem miEditRedo;
		private ToolStripMenuItem miEditCut;
		private ToolStripMenuItem miEditCopy;
		private ToolStripMenuItem miEditPaste;
		private ToolStripMenuItem miEditSelectAll;
		private ToolStripMenuItem tmiTools;
		private ToolStripMenuItem tmiHelp;
		private ToolStripMenuItem miHelpAbout;
		private ToolStripMenuItem miFileSaveAs;
		private ToolStripMenuItem miFileOpenSource;
		private ToolStripMenuItem miFileSaveSource;
		private ToolStripMenuItem miFileNew;
		private ToolStripMenuItem miEditChangeCase;
		private ToolStripMenuItem miEditFind;
		private ToolStripMenuItem miEditReplace;
		private ToolStripMenuItem miEditComment;
		private ToolStripMenuItem miEditUnComment;
		private ToolStripMenuItem miToolsFormat;
		private ToolStripMenuItem miToolsRenumTemps;
		private ToolStripMenuItem tmiInsert;
		private ToolStripMenuItem miInsertTextDate;
		private ToolStripMenuItem miInsertTextTime;
		private ToolStripMenuItem miInsertTextUser;
		private ToolStripMenuItem miToolsRemComments;
		private ToolStripMenuItem miInsertField;
		private ToolStripMenuItem miInsertFieldDate;
		private ToolStripMenuItem miInsertFieldTime;
		private ToolStripMenuItem miToolsCheck;
		private ToolStripMenuItem miInsertFieldQuote;
		private ToolStripMenuItem miInsertFieldOpenSB;
		private ToolStripMenuItem miInsertFieldCloseSB;
		private ToolStripMenuItem miInsertText;
		private ToolStripMenuItem miEditAdvance;
		private ToolStripMenuItem miEditWhiteSpace;
		private ToolStripMenuItem miInsertFieldBlock;
		private ToolStripMenuItem miInsertFieldNextInpParam;
		private ToolStripMenuItem miInsertFieldNextOutParam;
		private ToolStripMenuItem miEditCaseUpper;
		private ToolStripMenuItem miEditCaseLower;
		private ToolStripMenuItem miEditCaseCapitalise;
		private ToolStripMenuItem miEditIndentInc;
		private ToolStripMenuItem miEditIndentDec;
		private System.Windows.Forms.Panel pnlMain;
		/// <summary>
		/// The text editor that holds the script; almost every method here reads or changes its
		/// Document.
		/// </summary>
		private ICSharpCode.TextEditor.TextEditorControl tecSource;
		private ToolStripButton tbbOpenFile;
		private ToolStripButton tbbSave;
		private ToolStripButton tbbCut;
		private ToolStripButton tbbCopy;
		private ToolStripButton tbbPaste;
		private ToolStripButton tbbIndent;
		private ToolStripButton tbbComment;
		private ToolStripButton tbbUnComment;
		private ToolStripButton tbbFormat;
		private ToolStripButton tbbUndo;
		private ToolStripButton tbbRedo;
		private ToolStripButton tbbWhitespace;
		private ToolStripButton tbbOutdent;
		private ToolStripMenuItem miToolsOptions;
		private ToolStripMenuItem miEditFindNext;
		private ToolStripMenuItem miToolsCheckSelect;
		private System.Windows.Forms.ToolTip toolTip;
		private ToolStripButton tbbOpenSource;
		private ToolStripMenuItem miInsertFieldTAB;
		private ToolStripMenuItem miInsertFieldNewLine;
		private ContextMenuStrip cmDocument;
		private ContextMenuStrip cmParts;
		private ToolStripMenuItem pmiRefresh;
		private ToolStripMenuItem pmiClear;
		private ToolStripMenuItem pmiCopy;
		private ToolStripMenuItem miInsertFieldNextSessionTemp;
		private ToolStripMenuItem miInsertFieldNextLocalTemp;
		private ToolStripMenuItem miFilePrint;
		private PrintDialog printDialog;
		private ToolStripMenuItem miFilePrintPreview;
		private PrintPreviewDialog printPreviewDialog;
		private PageSetupDialog pageSetupDialog;
		private ToolStripMenuItem miFilePageSetup;
		private ToolStripButton tbbPrint;
		private ToolStripMenuItem miSnippetNew;
		private ToolStripMenuItem miSnippetNewFolder;
		private ToolStripMenuItem miSnippetRename;
		private ToolStripMenuItem miSnippetDelete;
		private ToolStripMenuItem miSnippetEdit;
		private ToolStripMenuItem miFileSaveAsSnippet;
		private ToolStripMenuItem miFileSaveSelAsSnippet;
		private ToolStripMenuItem tmiSnippet;
		private ToolStripMenuItem miSnippetRefresh;
		private ToolStripSeparator ttbSeperator1;
		private ToolStripSeparator tbbSeperator2;
		private ToolStripSeparator tbbSeperator3;
		private ToolStripSeparator tbbSeperator4;
		private ToolStripSeparator tbbSeperator5;
		private ToolStripSeparator tbbSeperator6;
		private ToolStripSeparator tbbSeperator7;
		private ToolStripSeparator miFileSep1;
		private ToolStripSeparator miFileSep2;
		private ToolStripSeparator miFileSep3;
		private ToolStripSeparator miFileSep4;
		private ToolStripSeparator menuItem2;
		private ToolStripSeparator menuItem4;
		private ToolStripSeparator menuItem13;
		private ToolStripSeparator menuItem17;
		private ToolStripSeparator menuItem5;
		private ToolStripSeparator miToolsSep1;
		private ToolStripSeparator miToolsSep2;
		private ToolStripSeparator menuItem1;
		private ToolStripSeparator menuItem7;
		private ToolStripSeparator menuItem32;
		private ToolStripSeparator menuItem35;
		private ToolStripMenuItem cmDocumentCut;
		private ToolStripMenuItem cmDocumentCopy;
		private ToolStripMenuItem cmDocumentPaste;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripMenuItem cmDocumentChangeCase;
		private ToolStripMenuItem cmDocCaseUpper;
		private ToolStripMenuItem cmDocCaseLower;
		private ToolStripMenuItem cmDocCaseCapitalise;
		private ToolStripMenuItem miEditCopyOther;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem miEditCopyFormatted;
		private ToolStripMenuItem miEditCopyAll;
		private ToolStripMenuItem cmDocumentSelectAll;
		private ToolStripMenuItem cmDocumentCopyAll;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem cmDocumentInsertText;
		private ToolStripMenuItem cmDocumentInsertTextDate;
		private ToolStripMenuItem cmDocumentInsertTextTime;
		private ToolStripMenuItem cmDocumentInsertTextUser;
		private ToolStripMenuItem cmDocumentInsertField;
		private ToolStripMenuItem cmDocumentInsertFieldDate;
		private ToolStripMenuItem cmDocumentInsertFieldTime;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem cmDocumentInsertFieldNextLocTemp;
		private ToolStripMenuItem cmDocumentInsertFieldNextSessTemp;
		private ToolStripMenuItem cmDocumentInsertFieldNextInpParam;
		private ToolStripMenuItem cmDocumentInsertFieldNextOutParam;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem cmDocumentInsertFieldNewLine;
		private ToolStripMenuItem cmDocumentInsertFieldTab;
		private ToolStripMenuItem cmDocumentInsertFieldQuote;
		private ToolStripMenuItem cmDocumentInsertFieldOpenBrak;
		private ToolStripMenuItem cmDocumentInsertFieldCloseBrak;
		private ToolStripMenuItem miSnippetInsert;
		private System.Windows.Forms.Panel pnlRight;
		private Splitter spltrVirtical;
		private Panel pnlLeft;
		/// <summary>
		/// Tree of script parts with check boxes; ticking a node highlights its matches in the
		/// editor.
		/// </summary>
		private TreeView tvScriptParts;
		private ToolStrip tbUpdate;
		private ToolStripButton tbbSPCheck;
		private ToolStripButton tbbSPClear;
		private ToolStripSeparator tbbSPSep1;
		private ToolStripButton tbbSPCopy;
		private ToolStripSeparator tbbSPSep2;
		private ToolStripButton tbbSPPrev;
		private ToolStripButton tbbSPNext;
		private Splitter spltrHorizontal;
		/// <summary>
		/// Snippet browser; double-clicking or otherwise executing a snippet raises Executed, which
		/// inserts that snippet.
		/// </summary>
		private Control_Snippets cntrlSnippets;
		private ToolStripMenuItem miHelpCheckUpdates;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		#endregion

		#region Constructor / Destructor / InitializeComponent	

		/// <summary>
		/// InitializeComponent must run first because every later step uses the controls it
		/// creates. MakeAllDropable runs last so that it reaches the whole finished control tree.
		/// </summary>
		public Form_Main()
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();

			// The double-buffering and default-font actions are registered with the manager, and
			// then the tab order is set with the across-first scheme.
			TabOrderManager tomPageOrder = new TabOrderManager(this);
			tomPageOrder.AddControlAction(ControlExtensions.EnableDoubleBuffering);
			tomPageOrder.AddControlAction(ControlExtensions.ReplaceDefaultFont);
			tomPageOrder.SetTabOrder(TabOrderManager.TabScheme.AcrossFirst);

			// Create the regex
			this.reCommands = new Regex("\\[(&)?(?<command>[A-Z0-9]*)?((\\s*)?(?<params>[^\\]]*))?\\]",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

			// Roots are added in display order; Editor_Check places each checker result under one
			// of them.
			this.tnErrors   = this.tvScriptParts.Nodes.Add("Errors");
			this.tnCommands = this.tvScriptParts.Nodes.Add("Commands");
			this.tnReferences = this.tvScriptParts.Nodes.Add("References");
			this.tnFieldsData = this.tvScriptParts.Nodes.Add("Data Fields");
			this.tnFieldsParam = this.tvScriptParts.Nodes.Add("Parameter Fields");
			this.tnFieldsTemp = this.tvScriptParts.Nodes.Add("Temporary Fields");

			// Registers a provider that reads syntax-mode definition files from the executable's
			// folder; it has to be in place before SetHighlighting looks up the highlighting by
			// name.
			ICSharpCode.TextEditor.Document.HighlightingManager.Manager.AddSyntaxModeFileProvider(new ICSharpCode.TextEditor.Document.FileSyntaxModeProvider(ExecutionContext.Current.ExeDirectory)); // Attach to the text editor.

			this.tecSource.SetHighlighting("VisualFiles Script"); // Activate the highlighting, use the name from the SyntaxDefinition node.
			this.tecSource.Document.TextEditorProperties.MouseWheelTextZoom = true;
			// DocumentChanged drives the status bar sizes, the change count, the title star and
			// the enabled state of the menus.
			this.tecSource.Document.DocumentChanged += new ICSharpCode.TextEditor.Document.DocumentEventHandler(this.Document_DocumentChanged);
			this.tecSource.ActiveTextAreaControl.Caret.PositionChanged +=new EventHandler(Caret_PositionChanged);
			// Redo only refreshes the GUI, while undo also adjusts the change count; see
			// UndoStack_ActionUndone.
			this.tecSource.Document.UndoStack.ActionRedone += new EventHandler(UndoStack_ActionRedone);
			this.tecSource.Document.UndoStack.ActionUndone +=new EventHandler(UndoStack_ActionUndone);
			this.tecSource.ActiveTextAreaControl.TextArea.ClipboardHandler.CopyText +=new ICSharpCode.TextEditor.CopyTextEventHandler(this.ClipboardHandler_CopyText);
			this.tecSource.ActiveTextAreaControl.TextArea.SelectionManager.SelectionChanged +=new EventHandler(this.SelectionManager_SelectionChanged);

			// One search dialog is kept for the life of the form. It does no searching itself and
			// raises SearchAction, which runs against tecSource here.
			this.srdSearchReplace = new SearchReplace();
			this.srdSearchReplace.SearchAction += new SearchReplace.SearchActionDelegate(this.srdSearchReplace_SearchAction);
			this.srdSearchReplace.DialogOpened += new System.EventHandler(this.srdSearchReplace_DialogOpened);
			this.srdSearchReplace.DialogClosed += new System.EventHandler(this.srdSearchReplace_DialogClosed);

			// Gives the print preview dialog the form's icon.
			this.LoadImages();

			// Hooks file drag and drop on the form and on every control that exists at this point.
			this.MakeAllDropable(this);
		}

		/// <summary>
		/// Disposes the designer container, which holds the image list, context menus and tooltip,
		/// before the base form cleans up.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the designer layout. Docking is resolved from the last-added control backwards,
		/// so mainMenu and tbMain claim the top edge and statusBar the bottom before pnlMain fills
		/// the rest. Context-menu items reuse the Edit and Insert menu handlers, so each action has
		/// a single implementation.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_Main));
            this.tbMain = new System.Windows.Forms.ToolStrip();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tbbOpenSource = new System.Windows.Forms.ToolStripButton();
            this.tbbOpenFile = new System.Windows.Forms.ToolStripButton();
            this.ttbSeperator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbSave = new System.Windows.Forms.ToolStripButton();
            this.tbbSeperator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbPrint = new System.Windows.Forms.ToolStripButton();
            this.tbbSeperator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbCut = new System.Windows.Forms.ToolStripButton();
            this.tbbCopy = new System.Windows.Forms.ToolStripButton();
            this.tbbPaste = new System.Windows.Forms.ToolStripButton();
            this.tbbSeperator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbUndo = new System.Windows.Forms.ToolStripButton();
            this.tbbRedo = new System.Windows.Forms.ToolStripButton();
            this.tbbIndent = new System.Windows.Forms.ToolStripButton();
            this.tbbOutdent = new System.Windows.Forms.ToolStripButton();
            this.tbbSeperator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbComment = new System.Windows.Forms.ToolStripButton();
            this.tbbUnComment = new System.Windows.Forms.ToolStripButton();
            this.tbbSeperator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbWhitespace = new System.Windows.Forms.ToolStripButton();
            this.tbbSeperator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbFormat = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.tmiFile = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.miFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSaveAsSnippet = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSaveSelAsSnippet = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.miFileOpenSource = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSaveSource = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.miFilePrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.miFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.miFilePageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.miFileSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.miFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditCut = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditCopyOther = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCopyFormatted = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCopyAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditFind = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditFindNext = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditChangeCase = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCaseUpper = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCaseLower = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditCaseCapitalise = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditAdvance = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditComment = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditUnComment = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditIndentInc = new System.Windows.Forms.ToolStripMenuItem();
            this.miEditIndentDec = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.miEditWhiteSpace = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertText = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertTextDate = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertTextTime = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertTextUser = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertField = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldDate = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldTime = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem32 = new System.Windows.Forms.ToolStripSeparator();
            this.miInsertFieldNextLocalTemp = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldNextSessionTemp = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldNextInpParam = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldNextOutParam = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem35 = new System.Windows.Forms.ToolStripSeparator();
            this.miInsertFieldNewLine = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldTAB = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldQuote = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldOpenSB = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldCloseSB = new System.Windows.Forms.ToolStripMenuItem();
            this.miInsertFieldBlock = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiSnippet = new System.Windows.Forms.ToolStripMenuItem();
            this.miSnippetNew = new System.Windows.Forms.ToolStripMenuItem();
            this.miSnippetNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.miSnippetInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.miSnippetEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.miSnippetRename = new System.Windows.Forms.ToolStripMenuItem();
            this.miSnippetDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.miSnippetRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiTools = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsFormat = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.miToolsRemComments = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsCheckSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsRenumTemps = new System.Windows.Forms.ToolStripMenuItem();
            this.miToolsSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.miToolsOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.tmiHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpCheckUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.miHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.sbpStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpLines = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpSize = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpLine = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbpColumn = new System.Windows.Forms.ToolStripStatusLabel();
            this.cmParts = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pmiRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.pmiClear = new System.Windows.Forms.ToolStripMenuItem();
            this.pmiCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.tecSource = new ICSharpCode.TextEditor.TextEditorControl();
            this.cmDocument = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmDocumentCut = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.cmDocumentSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentCopyAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmDocumentChangeCase = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocCaseUpper = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocCaseLower = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocCaseCapitalise = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertText = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertTextDate = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertTextTime = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertTextUser = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertField = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldDate = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldTime = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmDocumentInsertFieldNextLocTemp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldNextSessTemp = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldNextInpParam = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldNextOutParam = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.cmDocumentInsertFieldNewLine = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldTab = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldQuote = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldOpenBrak = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDocumentInsertFieldCloseBrak = new System.Windows.Forms.ToolStripMenuItem();
            this.spltrVirtical = new System.Windows.Forms.Splitter();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.tvScriptParts = new System.Windows.Forms.TreeView();
            this.tbUpdate = new System.Windows.Forms.ToolStrip();
            this.tbbSPCheck = new System.Windows.Forms.ToolStripButton();
            this.tbbSPClear = new System.Windows.Forms.ToolStripButton();
            this.tbbSPSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbSPCopy = new System.Windows.Forms.ToolStripButton();
            this.tbbSPSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbSPPrev = new System.Windows.Forms.ToolStripButton();
            this.tbbSPNext = new System.Windows.Forms.ToolStripButton();
            this.spltrHorizontal = new System.Windows.Forms.Splitter();
            this.cntrlSnippets = new GalroRo.Utility.VisualFiles.ScriptEditor.Control_Snippets();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.tbMain.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.statusBar.SuspendLayout();
            this.cmParts.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.cmDocument.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.tbUpdate.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbMain
            // 
            this.tbMain.ImageList = this.imageList;
            this.tbMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbOpenSource,
            this.tbbOpenFile,
            this.ttbSeperator1,
            this.tbbSave,
            this.tbbSeperator2,
            this.tbbPrint,
            this.tbbSeperator3,
            this.tbbCut,
            this.tbbCopy,
            this.tbbPaste,
            this.tbbSeperator4,
            this.tbbUndo,
            this.tbbRedo,
            this.tbbIndent,
            this.tbbOutdent,
            this.tbbSeperator5,
            this.tbbComment,
            this.tbbUnComment,
            this.tbbSeperator6,
            this.tbbWhitespace,
            this.tbbSeperator7,
            this.tbbFormat});
            this.tbMain.Location = new System.Drawing.Point(0, 24);
            this.tbMain.Name = "tbMain";
            this.tbMain.Size = new System.Drawing.Size(688, 25);
            this.tbMain.TabIndex = 3;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // tbbOpenSource
            // 
            this.tbbOpenSource.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.OpenSelectedItemHS;
            this.tbbOpenSource.Name = "tbbOpenSource";
            this.tbbOpenSource.Size = new System.Drawing.Size(23, 22);
            this.tbbOpenSource.Tag = "OpenSource";
            this.tbbOpenSource.ToolTipText = "Open script from source application";
            this.tbbOpenSource.Click += new System.EventHandler(this.tbbOpenSource_Click);
            // 
            // tbbOpenFile
            // 
            this.tbbOpenFile.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.openHS;
            this.tbbOpenFile.Name = "tbbOpenFile";
            this.tbbOpenFile.Size = new System.Drawing.Size(23, 22);
            this.tbbOpenFile.Tag = "OpenFile";
            this.tbbOpenFile.ToolTipText = "Load script from file";
            this.tbbOpenFile.Click += new System.EventHandler(this.tbbOpenFile_Click);
            // 
            // ttbSeperator1
            // 
            this.ttbSeperator1.Name = "ttbSeperator1";
            this.ttbSeperator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbSave
            // 
            this.tbbSave.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.saveHS;
            this.tbbSave.Name = "tbbSave";
            this.tbbSave.Size = new System.Drawing.Size(23, 22);
            this.tbbSave.Tag = "Save";
            this.tbbSave.ToolTipText = "Save script";
            this.tbbSave.Click += new System.EventHandler(this.tbbSave_Click);
            // 
            // tbbSeperator2
            // 
            this.tbbSeperator2.Name = "tbbSeperator2";
            this.tbbSeperator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbPrint
            // 
            this.tbbPrint.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PrintHS;
            this.tbbPrint.Name = "tbbPrint";
            this.tbbPrint.Size = new System.Drawing.Size(23, 22);
            this.tbbPrint.Tag = "Print";
            this.tbbPrint.ToolTipText = "Print Script";
            this.tbbPrint.Click += new System.EventHandler(this.tbbPrint_Click);
            // 
            // tbbSeperator3
            // 
            this.tbbSeperator3.Name = "tbbSeperator3";
            this.tbbSeperator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbCut
            // 
            this.tbbCut.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CutHS;
            this.tbbCut.Name = "tbbCut";
            this.tbbCut.Size = new System.Drawing.Size(23, 22);
            this.tbbCut.Tag = "Cut";
            this.tbbCut.ToolTipText = "Cut selected text";
            this.tbbCut.Click += new System.EventHandler(this.tbbCut_Click);
            // 
            // tbbCopy
            // 
            this.tbbCopy.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CopyHS;
            this.tbbCopy.Name = "tbbCopy";
            this.tbbCopy.Size = new System.Drawing.Size(23, 22);
            this.tbbCopy.Tag = "Copy";
            this.tbbCopy.ToolTipText = "Copy selected text";
            this.tbbCopy.Click += new System.EventHandler(this.tbbCopy_Click);
            // 
            // tbbPaste
            // 
            this.tbbPaste.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PasteHS;
            this.tbbPaste.Name = "tbbPaste";
            this.tbbPaste.Size = new System.Drawing.Size(23, 22);
            this.tbbPaste.Tag = "Paste";
            this.tbbPaste.ToolTipText = "Paste clipboard contents";
            this.tbbPaste.Click += new System.EventHandler(this.tbbPaste_Click);
            // 
            // tbbSeperator4
            // 
            this.tbbSeperator4.Name = "tbbSeperator4";
            this.tbbSeperator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbUndo
            // 
            this.tbbUndo.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Edit_UndoHS;
            this.tbbUndo.Name = "tbbUndo";
            this.tbbUndo.Size = new System.Drawing.Size(23, 22);
            this.tbbUndo.Tag = "Undo";
            this.tbbUndo.ToolTipText = "Undo last action";
            this.tbbUndo.Click += new System.EventHandler(this.tbbUndo_Click);
            // 
            // tbbRedo
            // 
            this.tbbRedo.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Edit_RedoHS;
            this.tbbRedo.Name = "tbbRedo";
            this.tbbRedo.Size = new System.Drawing.Size(23, 22);
            this.tbbRedo.Tag = "Redo";
            this.tbbRedo.ToolTipText = "Redo last action";
            this.tbbRedo.Click += new System.EventHandler(this.tbbRedo_Click);
            // 
            // tbbIndent
            // 
            this.tbbIndent.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.IndentHS;
            this.tbbIndent.Name = "tbbIndent";
            this.tbbIndent.Size = new System.Drawing.Size(23, 22);
            this.tbbIndent.Tag = "Indent";
            this.tbbIndent.ToolTipText = "Indent selection";
            this.tbbIndent.Click += new System.EventHandler(this.tbbIndent_Click);
            // 
            // tbbOutdent
            // 
            this.tbbOutdent.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.OutdentHS;
            this.tbbOutdent.Name = "tbbOutdent";
            this.tbbOutdent.Size = new System.Drawing.Size(23, 22);
            this.tbbOutdent.Tag = "Outdent";
            this.tbbOutdent.ToolTipText = "Unindent selection";
            this.tbbOutdent.Click += new System.EventHandler(this.tbbOutdent_Click);
            // 
            // tbbSeperator5
            // 
            this.tbbSeperator5.Name = "tbbSeperator5";
            this.tbbSeperator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbComment
            // 
            this.tbbComment.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Comment;
            this.tbbComment.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tbbComment.Name = "tbbComment";
            this.tbbComment.Size = new System.Drawing.Size(23, 22);
            this.tbbComment.Tag = "Comment";
            this.tbbComment.ToolTipText = "Comment out selection";
            this.tbbComment.Click += new System.EventHandler(this.tbbComment_Click);
            // 
            // tbbUnComment
            // 
            this.tbbUnComment.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Uncomment;
            this.tbbUnComment.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tbbUnComment.Name = "tbbUnComment";
            this.tbbUnComment.Size = new System.Drawing.Size(23, 22);
            this.tbbUnComment.Tag = "UnComment";
            this.tbbUnComment.ToolTipText = "Uncomment selection";
            this.tbbUnComment.Click += new System.EventHandler(this.tbbUnComment_Click);
            // 
            // tbbSeperator6
            // 
            this.tbbSeperator6.Name = "tbbSeperator6";
            this.tbbSeperator6.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbWhitespace
            // 
            this.tbbWhitespace.Checked = true;
            this.tbbWhitespace.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tbbWhitespace.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.ShowMarkers;
            this.tbbWhitespace.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.tbbWhitespace.Name = "tbbWhitespace";
            this.tbbWhitespace.Size = new System.Drawing.Size(23, 22);
            this.tbbWhitespace.Tag = "Whitespace";
            this.tbbWhitespace.ToolTipText = "Toggle display of formating tokens";
            this.tbbWhitespace.Click += new System.EventHandler(this.tbbWhitespace_Click);
            // 
            // tbbSeperator7
            // 
            this.tbbSeperator7.Name = "tbbSeperator7";
            this.tbbSeperator7.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbFormat
            // 
            this.tbbFormat.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.ShowRulelinesHS;
            this.tbbFormat.Name = "tbbFormat";
            this.tbbFormat.Size = new System.Drawing.Size(23, 22);
            this.tbbFormat.Tag = "Format";
            this.tbbFormat.ToolTipText = "Format Script";
            this.tbbFormat.Click += new System.EventHandler(this.tbbFormat_Click);
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "*.vfs";
            this.saveFileDialog.Filter = "VisualFiles Script Files (*.vfs)|*.vfs|Text Files (*.txt)|*.txt|All Files (*.*)|*" +
    ".*";
            this.saveFileDialog.Title = "Save VisualFiles Script";
            // 
            // mainMenu
            // 
            this.mainMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmiFile,
            this.tmiEdit,
            this.tmiInsert,
            this.tmiSnippet,
            this.tmiTools,
            this.tmiHelp});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(688, 24);
            this.mainMenu.TabIndex = 8;
            // 
            // tmiFile
            // 
            this.tmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFileNew,
            this.miFileSave,
            this.miFileSep1,
            this.miFileOpen,
            this.miFileSaveAs,
            this.miFileSaveAsSnippet,
            this.miFileSaveSelAsSnippet,
            this.miFileSep2,
            this.miFileOpenSource,
            this.miFileSaveSource,
            this.miFileSep3,
            this.miFilePrintPreview,
            this.miFilePrint,
            this.miFilePageSetup,
            this.miFileSep4,
            this.miFileExit});
            this.tmiFile.MergeIndex = 0;
            this.tmiFile.Name = "tmiFile";
            this.tmiFile.Size = new System.Drawing.Size(37, 20);
            this.tmiFile.Text = "&File";
            // 
            // miFileNew
            // 
            this.miFileNew.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.NewDocumentHS;
            this.miFileNew.MergeIndex = 0;
            this.miFileNew.Name = "miFileNew";
            this.miFileNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.miFileNew.Size = new System.Drawing.Size(236, 22);
            this.miFileNew.Text = "&New";
            this.miFileNew.Click += new System.EventHandler(this.miFileNew_Click);
            // 
            // miFileSave
            // 
            this.miFileSave.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.saveHS;
            this.miFileSave.MergeIndex = 1;
            this.miFileSave.Name = "miFileSave";
            this.miFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.miFileSave.Size = new System.Drawing.Size(236, 22);
            this.miFileSave.Text = "&Save";
            this.miFileSave.Click += new System.EventHandler(this.miFileSave_Click);
            // 
            // miFileSep1
            // 
            this.miFileSep1.MergeIndex = 2;
            this.miFileSep1.Name = "miFileSep1";
            this.miFileSep1.Size = new System.Drawing.Size(233, 6);
            // 
            // miFileOpen
            // 
            this.miFileOpen.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.openHS;
            this.miFileOpen.MergeIndex = 3;
            this.miFileOpen.Name = "miFileOpen";
            this.miFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.miFileOpen.Size = new System.Drawing.Size(236, 22);
            this.miFileOpen.Text = "&Open...";
            this.miFileOpen.Click += new System.EventHandler(this.miFileOpen_Click);
            // 
            // miFileSaveAs
            // 
            this.miFileSaveAs.MergeIndex = 4;
            this.miFileSaveAs.Name = "miFileSaveAs";
            this.miFileSaveAs.Size = new System.Drawing.Size(236, 22);
            this.miFileSaveAs.Text = "Save &As...";
            this.miFileSaveAs.Click += new System.EventHandler(this.miFileSaveAs_Click);
            // 
            // miFileSaveAsSnippet
            // 
            this.miFileSaveAsSnippet.MergeIndex = 5;
            this.miFileSaveAsSnippet.Name = "miFileSaveAsSnippet";
            this.miFileSaveAsSnippet.Size = new System.Drawing.Size(236, 22);
            this.miFileSaveAsSnippet.Text = "Save as Snippet...";
            this.miFileSaveAsSnippet.Click += new System.EventHandler(this.miFileSaveAsSnippet_Click);
            // 
            // miFileSaveSelAsSnippet
            // 
            this.miFileSaveSelAsSnippet.MergeIndex = 6;
            this.miFileSaveSelAsSnippet.Name = "miFileSaveSelAsSnippet";
            this.miFileSaveSelAsSnippet.Size = new System.Drawing.Size(236, 22);
            this.miFileSaveSelAsSnippet.Text = "Save Selection as Snippet...";
            this.miFileSaveSelAsSnippet.Click += new System.EventHandler(this.miFileSaveSelAsSnippet_Click);
            // 
            // miFileSep2
            // 
            this.miFileSep2.MergeIndex = 7;
            this.miFileSep2.Name = "miFileSep2";
            this.miFileSep2.Size = new System.Drawing.Size(233, 6);
            // 
            // miFileOpenSource
            // 
            this.miFileOpenSource.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.OpenSelectedItemHS;
            this.miFileOpenSource.MergeIndex = 8;
            this.miFileOpenSource.Name = "miFileOpenSource";
            this.miFileOpenSource.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.V)));
            this.miFileOpenSource.Size = new System.Drawing.Size(236, 22);
            this.miFileOpenSource.Text = "Open &Source...";
            this.miFileOpenSource.Click += new System.EventHandler(this.miFileOpenSource_Click);
            // 
            // miFileSaveSource
            // 
            this.miFileSaveSource.MergeIndex = 9;
            this.miFileSaveSource.Name = "miFileSaveSource";
            this.miFileSaveSource.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
            this.miFileSaveSource.Size = new System.Drawing.Size(236, 22);
            this.miFileSaveSource.Text = "Save As S&ource...";
            this.miFileSaveSource.Click += new System.EventHandler(this.miFileSaveSource_Click);
            // 
            // miFileSep3
            // 
            this.miFileSep3.MergeIndex = 10;
            this.miFileSep3.Name = "miFileSep3";
            this.miFileSep3.Size = new System.Drawing.Size(233, 6);
            // 
            // miFilePrintPreview
            // 
            this.miFilePrintPreview.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PrintPreviewHS;
            this.miFilePrintPreview.MergeIndex = 11;
            this.miFilePrintPreview.Name = "miFilePrintPreview";
            this.miFilePrintPreview.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.P)));
            this.miFilePrintPreview.Size = new System.Drawing.Size(236, 22);
            this.miFilePrintPreview.Text = "Print Previe&w";
            this.miFilePrintPreview.Click += new System.EventHandler(this.miFilePrintPreview_Click);
            // 
            // miFilePrint
            // 
            this.miFilePrint.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PrintHS;
            this.miFilePrint.MergeIndex = 12;
            this.miFilePrint.Name = "miFilePrint";
            this.miFilePrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.miFilePrint.Size = new System.Drawing.Size(236, 22);
            this.miFilePrint.Text = "&Print...";
            this.miFilePrint.Click += new System.EventHandler(this.miFilePrint_Click);
            // 
            // miFilePageSetup
            // 
            this.miFilePageSetup.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PrintSetupHS;
            this.miFilePageSetup.MergeIndex = 13;
            this.miFilePageSetup.Name = "miFilePageSetup";
            this.miFilePageSetup.Size = new System.Drawing.Size(236, 22);
            this.miFilePageSetup.Text = "Page Set&up...";
            this.miFilePageSetup.Click += new System.EventHandler(this.miFilePageSetup_Click);
            // 
            // miFileSep4
            // 
            this.miFileSep4.MergeIndex = 14;
            this.miFileSep4.Name = "miFileSep4";
            this.miFileSep4.Size = new System.Drawing.Size(233, 6);
            // 
            // miFileExit
            // 
            this.miFileExit.MergeIndex = 15;
            this.miFileExit.Name = "miFileExit";
            this.miFileExit.Size = new System.Drawing.Size(236, 22);
            this.miFileExit.Text = "E&xit";
            this.miFileExit.Click += new System.EventHandler(this.miFileExit_Click);
            // 
            // tmiEdit
            // 
            this.tmiEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditUndo,
            this.miEditRedo,
            this.menuItem2,
            this.miEditCut,
            this.miEditCopy,
            this.miEditPaste,
            this.menuItem4,
            this.miEditCopyOther,
            this.toolStripSeparator1,
            this.miEditFind,
            this.miEditFindNext,
            this.miEditReplace,
            this.menuItem13,
            this.miEditSelectAll,
            this.miEditChangeCase,
            this.miEditAdvance});
            this.tmiEdit.MergeIndex = 1;
            this.tmiEdit.Name = "tmiEdit";
            this.tmiEdit.Size = new System.Drawing.Size(39, 20);
            this.tmiEdit.Text = "&Edit";
            this.tmiEdit.VisibleChanged += new System.EventHandler(this.tmiEdit_VisibleChanged);
            // 
            // miEditUndo
            // 
            this.miEditUndo.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Edit_UndoHS;
            this.miEditUndo.MergeIndex = 0;
            this.miEditUndo.Name = "miEditUndo";
            this.miEditUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.miEditUndo.Size = new System.Drawing.Size(167, 22);
            this.miEditUndo.Text = "&Undo";
            this.miEditUndo.Click += new System.EventHandler(this.miEditUndo_Click);
            // 
            // miEditRedo
            // 
            this.miEditRedo.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Edit_RedoHS;
            this.miEditRedo.MergeIndex = 1;
            this.miEditRedo.Name = "miEditRedo";
            this.miEditRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.miEditRedo.Size = new System.Drawing.Size(167, 22);
            this.miEditRedo.Text = "&Redo";
            this.miEditRedo.Click += new System.EventHandler(this.miEditRedo_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MergeIndex = 2;
            this.menuItem2.Name = "menuItem2";
            this.menuItem2.Size = new System.Drawing.Size(164, 6);
            // 
            // miEditCut
            // 
            this.miEditCut.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CutHS;
            this.miEditCut.MergeIndex = 3;
            this.miEditCut.Name = "miEditCut";
            this.miEditCut.Size = new System.Drawing.Size(167, 22);
            this.miEditCut.Text = "Cut";
            this.miEditCut.Click += new System.EventHandler(this.miEditCut_Click);
            // 
            // miEditCopy
            // 
            this.miEditCopy.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CopyHS;
            this.miEditCopy.MergeIndex = 4;
            this.miEditCopy.Name = "miEditCopy";
            this.miEditCopy.Size = new System.Drawing.Size(167, 22);
            this.miEditCopy.Text = "&Copy";
            this.miEditCopy.Click += new System.EventHandler(this.miEditCopy_Click);
            // 
            // miEditPaste
            // 
            this.miEditPaste.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PasteHS;
            this.miEditPaste.MergeIndex = 5;
            this.miEditPaste.Name = "miEditPaste";
            this.miEditPaste.Size = new System.Drawing.Size(167, 22);
            this.miEditPaste.Text = "&Paste";
            this.miEditPaste.Click += new System.EventHandler(this.miEditPaste_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.MergeIndex = 6;
            this.menuItem4.Name = "menuItem4";
            this.menuItem4.Size = new System.Drawing.Size(164, 6);
            // 
            // miEditCopyOther
            // 
            this.miEditCopyOther.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditCopyFormatted,
            this.miEditCopyAll});
            this.miEditCopyOther.Name = "miEditCopyOther";
            this.miEditCopyOther.Size = new System.Drawing.Size(167, 22);
            this.miEditCopyOther.Text = "Copy Other";
            // 
            // miEditCopyFormatted
            // 
            this.miEditCopyFormatted.Name = "miEditCopyFormatted";
            this.miEditCopyFormatted.Size = new System.Drawing.Size(160, 22);
            this.miEditCopyFormatted.Text = "Copy Formatted";
            this.miEditCopyFormatted.Click += new System.EventHandler(this.miEditCopyFormatted_Click);
            // 
            // miEditCopyAll
            // 
            this.miEditCopyAll.Name = "miEditCopyAll";
            this.miEditCopyAll.Size = new System.Drawing.Size(160, 22);
            this.miEditCopyAll.Text = "Copy All";
            this.miEditCopyAll.Click += new System.EventHandler(this.miEditCopyAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(164, 6);
            // 
            // miEditFind
            // 
            this.miEditFind.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.FindHS;
            this.miEditFind.MergeIndex = 7;
            this.miEditFind.Name = "miEditFind";
            this.miEditFind.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.miEditFind.Size = new System.Drawing.Size(167, 22);
            this.miEditFind.Text = "&Find...";
            this.miEditFind.Click += new System.EventHandler(this.miEditFind_Click);
            // 
            // miEditFindNext
            // 
            this.miEditFindNext.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.FindNextHS;
            this.miEditFindNext.MergeIndex = 8;
            this.miEditFindNext.Name = "miEditFindNext";
            this.miEditFindNext.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.miEditFindNext.Size = new System.Drawing.Size(167, 22);
            this.miEditFindNext.Text = "Find &Next";
            this.miEditFindNext.Click += new System.EventHandler(this.miEditFindNext_Click);
            // 
            // miEditReplace
            // 
            this.miEditReplace.MergeIndex = 9;
            this.miEditReplace.Name = "miEditReplace";
            this.miEditReplace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.miEditReplace.Size = new System.Drawing.Size(167, 22);
            this.miEditReplace.Text = "&Replace...";
            this.miEditReplace.Click += new System.EventHandler(this.miEditReplace_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.MergeIndex = 10;
            this.menuItem13.Name = "menuItem13";
            this.menuItem13.Size = new System.Drawing.Size(164, 6);
            // 
            // miEditSelectAll
            // 
            this.miEditSelectAll.MergeIndex = 11;
            this.miEditSelectAll.Name = "miEditSelectAll";
            this.miEditSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.miEditSelectAll.Size = new System.Drawing.Size(167, 22);
            this.miEditSelectAll.Text = "Select &All";
            this.miEditSelectAll.Click += new System.EventHandler(this.miEditSelectAll_Click);
            // 
            // miEditChangeCase
            // 
            this.miEditChangeCase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditCaseUpper,
            this.miEditCaseLower,
            this.miEditCaseCapitalise});
            this.miEditChangeCase.MergeIndex = 12;
            this.miEditChangeCase.Name = "miEditChangeCase";
            this.miEditChangeCase.Size = new System.Drawing.Size(167, 22);
            this.miEditChangeCase.Text = "C&hange Case";
            // 
            // miEditCaseUpper
            // 
            this.miEditCaseUpper.MergeIndex = 0;
            this.miEditCaseUpper.Name = "miEditCaseUpper";
            this.miEditCaseUpper.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.miEditCaseUpper.Size = new System.Drawing.Size(199, 22);
            this.miEditCaseUpper.Text = "Upper Case";
            this.miEditCaseUpper.Click += new System.EventHandler(this.miEditCaseUpper_Click);
            // 
            // miEditCaseLower
            // 
            this.miEditCaseLower.MergeIndex = 1;
            this.miEditCaseLower.Name = "miEditCaseLower";
            this.miEditCaseLower.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.miEditCaseLower.Size = new System.Drawing.Size(199, 22);
            this.miEditCaseLower.Text = "Lower Case";
            this.miEditCaseLower.Click += new System.EventHandler(this.miEditCaseLower_Click);
            // 
            // miEditCaseCapitalise
            // 
            this.miEditCaseCapitalise.MergeIndex = 2;
            this.miEditCaseCapitalise.Name = "miEditCaseCapitalise";
            this.miEditCaseCapitalise.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
            this.miEditCaseCapitalise.Size = new System.Drawing.Size(199, 22);
            this.miEditCaseCapitalise.Text = "Capitalise";
            this.miEditCaseCapitalise.Click += new System.EventHandler(this.miEditCaseCapitalise_Click);
            // 
            // miEditAdvance
            // 
            this.miEditAdvance.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miEditComment,
            this.miEditUnComment,
            this.menuItem1,
            this.miEditIndentInc,
            this.miEditIndentDec,
            this.menuItem7,
            this.miEditWhiteSpace});
            this.miEditAdvance.MergeIndex = 13;
            this.miEditAdvance.Name = "miEditAdvance";
            this.miEditAdvance.Size = new System.Drawing.Size(167, 22);
            this.miEditAdvance.Text = "A&dvanced";
            // 
            // miEditComment
            // 
            this.miEditComment.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Comment;
            this.miEditComment.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.miEditComment.MergeIndex = 0;
            this.miEditComment.Name = "miEditComment";
            this.miEditComment.Size = new System.Drawing.Size(212, 22);
            this.miEditComment.Text = "Comment Selection";
            this.miEditComment.Click += new System.EventHandler(this.miEditComment_Click);
            // 
            // miEditUnComment
            // 
            this.miEditUnComment.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Uncomment;
            this.miEditUnComment.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.miEditUnComment.MergeIndex = 1;
            this.miEditUnComment.Name = "miEditUnComment";
            this.miEditUnComment.Size = new System.Drawing.Size(212, 22);
            this.miEditUnComment.Text = "Uncomment Selection";
            this.miEditUnComment.Click += new System.EventHandler(this.miEditUnComment_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.MergeIndex = 2;
            this.menuItem1.Name = "menuItem1";
            this.menuItem1.Size = new System.Drawing.Size(209, 6);
            // 
            // miEditIndentInc
            // 
            this.miEditIndentInc.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.IndentHS;
            this.miEditIndentInc.MergeIndex = 3;
            this.miEditIndentInc.Name = "miEditIndentInc";
            this.miEditIndentInc.Size = new System.Drawing.Size(212, 22);
            this.miEditIndentInc.Text = "Increase Line Indent";
            this.miEditIndentInc.Click += new System.EventHandler(this.miEditIndentInc_Click);
            // 
            // miEditIndentDec
            // 
            this.miEditIndentDec.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.OutdentHS;
            this.miEditIndentDec.MergeIndex = 4;
            this.miEditIndentDec.Name = "miEditIndentDec";
            this.miEditIndentDec.Size = new System.Drawing.Size(212, 22);
            this.miEditIndentDec.Text = "Decrease Line Indent";
            this.miEditIndentDec.Click += new System.EventHandler(this.miEditIndentDec_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.MergeIndex = 5;
            this.menuItem7.Name = "menuItem7";
            this.menuItem7.Size = new System.Drawing.Size(209, 6);
            // 
            // miEditWhiteSpace
            // 
            this.miEditWhiteSpace.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.ShowMarkers;
            this.miEditWhiteSpace.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.miEditWhiteSpace.MergeIndex = 6;
            this.miEditWhiteSpace.Name = "miEditWhiteSpace";
            this.miEditWhiteSpace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.miEditWhiteSpace.Size = new System.Drawing.Size(212, 22);
            this.miEditWhiteSpace.Text = "View White Space";
            this.miEditWhiteSpace.Click += new System.EventHandler(this.miEditWhiteSpace_Click);
            // 
            // tmiInsert
            // 
            this.tmiInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miInsertText,
            this.miInsertField,
            this.miInsertFieldBlock});
            this.tmiInsert.MergeIndex = 2;
            this.tmiInsert.Name = "tmiInsert";
            this.tmiInsert.Size = new System.Drawing.Size(48, 20);
            this.tmiInsert.Text = "&Insert";
            // 
            // miInsertText
            // 
            this.miInsertText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miInsertTextDate,
            this.miInsertTextTime,
            this.miInsertTextUser});
            this.miInsertText.MergeIndex = 0;
            this.miInsertText.Name = "miInsertText";
            this.miInsertText.Size = new System.Drawing.Size(140, 22);
            this.miInsertText.Text = "&Text";
            // 
            // miInsertTextDate
            // 
            this.miInsertTextDate.MergeIndex = 0;
            this.miInsertTextDate.Name = "miInsertTextDate";
            this.miInsertTextDate.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.D)));
            this.miInsertTextDate.Size = new System.Drawing.Size(172, 22);
            this.miInsertTextDate.Text = "Date";
            this.miInsertTextDate.Click += new System.EventHandler(this.miInsertTextDate_Click);
            // 
            // miInsertTextTime
            // 
            this.miInsertTextTime.MergeIndex = 1;
            this.miInsertTextTime.Name = "miInsertTextTime";
            this.miInsertTextTime.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.T)));
            this.miInsertTextTime.Size = new System.Drawing.Size(172, 22);
            this.miInsertTextTime.Text = "Time";
            this.miInsertTextTime.Click += new System.EventHandler(this.miInsertTextTime_Click);
            // 
            // miInsertTextUser
            // 
            this.miInsertTextUser.MergeIndex = 2;
            this.miInsertTextUser.Name = "miInsertTextUser";
            this.miInsertTextUser.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.U)));
            this.miInsertTextUser.Size = new System.Drawing.Size(172, 22);
            this.miInsertTextUser.Text = "User";
            this.miInsertTextUser.Click += new System.EventHandler(this.miInsertTextUser_Click);
            // 
            // miInsertField
            // 
            this.miInsertField.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miInsertFieldDate,
            this.miInsertFieldTime,
            this.menuItem32,
            this.miInsertFieldNextLocalTemp,
            this.miInsertFieldNextSessionTemp,
            this.miInsertFieldNextInpParam,
            this.miInsertFieldNextOutParam,
            this.menuItem35,
            this.miInsertFieldNewLine,
            this.miInsertFieldTAB,
            this.miInsertFieldQuote,
            this.miInsertFieldOpenSB,
            this.miInsertFieldCloseSB});
            this.miInsertField.MergeIndex = 1;
            this.miInsertField.Name = "miInsertField";
            this.miInsertField.Size = new System.Drawing.Size(140, 22);
            this.miInsertField.Text = "&Field";
            // 
            // miInsertFieldDate
            // 
            this.miInsertFieldDate.MergeIndex = 0;
            this.miInsertFieldDate.Name = "miInsertFieldDate";
            this.miInsertFieldDate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.miInsertFieldDate.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldDate.Text = "Date";
            this.miInsertFieldDate.Click += new System.EventHandler(this.miInsertFieldDate_Click);
            // 
            // miInsertFieldTime
            // 
            this.miInsertFieldTime.MergeIndex = 1;
            this.miInsertFieldTime.Name = "miInsertFieldTime";
            this.miInsertFieldTime.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.miInsertFieldTime.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldTime.Text = "Time";
            this.miInsertFieldTime.Click += new System.EventHandler(this.miInsertFieldTime_Click);
            // 
            // menuItem32
            // 
            this.menuItem32.MergeIndex = 2;
            this.menuItem32.Name = "menuItem32";
            this.menuItem32.Size = new System.Drawing.Size(174, 6);
            // 
            // miInsertFieldNextLocalTemp
            // 
            this.miInsertFieldNextLocalTemp.MergeIndex = 3;
            this.miInsertFieldNextLocalTemp.Name = "miInsertFieldNextLocalTemp";
            this.miInsertFieldNextLocalTemp.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldNextLocalTemp.Text = "Next Local Temp";
            this.miInsertFieldNextLocalTemp.Click += new System.EventHandler(this.miInsertFieldNextLocalTemp_Click);
            // 
            // miInsertFieldNextSessionTemp
            // 
            this.miInsertFieldNextSessionTemp.MergeIndex = 4;
            this.miInsertFieldNextSessionTemp.Name = "miInsertFieldNextSessionTemp";
            this.miInsertFieldNextSessionTemp.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldNextSessionTemp.Text = "Next Session Temp";
            this.miInsertFieldNextSessionTemp.Click += new System.EventHandler(this.miInsertFieldNextSessionTemp_Click);
            // 
            // miInsertFieldNextInpParam
            // 
            this.miInsertFieldNextInpParam.MergeIndex = 5;
            this.miInsertFieldNextInpParam.Name = "miInsertFieldNextInpParam";
            this.miInsertFieldNextInpParam.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldNextInpParam.Text = "Next Input Param";
            this.miInsertFieldNextInpParam.Click += new System.EventHandler(this.miInsertFieldNextInpParam_Click);
            // 
            // miInsertFieldNextOutParam
            // 
            this.miInsertFieldNextOutParam.MergeIndex = 6;
            this.miInsertFieldNextOutParam.Name = "miInsertFieldNextOutParam";
            this.miInsertFieldNextOutParam.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldNextOutParam.Text = "Next Output Param";
            this.miInsertFieldNextOutParam.Click += new System.EventHandler(this.miInsertFieldNextOutParam_Click);
            // 
            // menuItem35
            // 
            this.menuItem35.MergeIndex = 7;
            this.menuItem35.Name = "menuItem35";
            this.menuItem35.Size = new System.Drawing.Size(174, 6);
            // 
            // miInsertFieldNewLine
            // 
            this.miInsertFieldNewLine.MergeIndex = 8;
            this.miInsertFieldNewLine.Name = "miInsertFieldNewLine";
            this.miInsertFieldNewLine.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldNewLine.Text = "New Line Character";
            this.miInsertFieldNewLine.Click += new System.EventHandler(this.miInsertFieldNewLine_Click);
            // 
            // miInsertFieldTAB
            // 
            this.miInsertFieldTAB.MergeIndex = 9;
            this.miInsertFieldTAB.Name = "miInsertFieldTAB";
            this.miInsertFieldTAB.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldTAB.Text = "TAB Character";
            this.miInsertFieldTAB.Click += new System.EventHandler(this.miInsertFieldTAB_Click);
            // 
            // miInsertFieldQuote
            // 
            this.miInsertFieldQuote.MergeIndex = 10;
            this.miInsertFieldQuote.Name = "miInsertFieldQuote";
            this.miInsertFieldQuote.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldQuote.Text = "Quote Character";
            this.miInsertFieldQuote.Click += new System.EventHandler(this.miInsertFieldQuote_Click);
            // 
            // miInsertFieldOpenSB
            // 
            this.miInsertFieldOpenSB.MergeIndex = 11;
            this.miInsertFieldOpenSB.Name = "miInsertFieldOpenSB";
            this.miInsertFieldOpenSB.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldOpenSB.Text = "\"[\" Character";
            this.miInsertFieldOpenSB.Click += new System.EventHandler(this.miInsertFieldOpenSB_Click);
            // 
            // miInsertFieldCloseSB
            // 
            this.miInsertFieldCloseSB.MergeIndex = 12;
            this.miInsertFieldCloseSB.Name = "miInsertFieldCloseSB";
            this.miInsertFieldCloseSB.Size = new System.Drawing.Size(177, 22);
            this.miInsertFieldCloseSB.Text = "\"]\" Character";
            this.miInsertFieldCloseSB.Click += new System.EventHandler(this.miInsertFieldCloseSB_Click);
            // 
            // miInsertFieldBlock
            // 
            this.miInsertFieldBlock.MergeIndex = 2;
            this.miInsertFieldBlock.Name = "miInsertFieldBlock";
            this.miInsertFieldBlock.Size = new System.Drawing.Size(140, 22);
            this.miInsertFieldBlock.Text = "Field &Block...";
            this.miInsertFieldBlock.Click += new System.EventHandler(this.miInsertFieldBlock_Click);
            // 
            // tmiSnippet
            // 
            this.tmiSnippet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miSnippetNew,
            this.miSnippetNewFolder,
            this.menuItem17,
            this.miSnippetInsert,
            this.miSnippetEdit,
            this.miSnippetRename,
            this.miSnippetDelete,
            this.menuItem5,
            this.miSnippetRefresh});
            this.tmiSnippet.MergeIndex = 3;
            this.tmiSnippet.Name = "tmiSnippet";
            this.tmiSnippet.Size = new System.Drawing.Size(59, 20);
            this.tmiSnippet.Text = "Snippet";
            this.tmiSnippet.DropDownOpened += new System.EventHandler(this.tmiSnippet_DropDownOpened);
            // 
            // miSnippetNew
            // 
            this.miSnippetNew.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.NewCardHS;
            this.miSnippetNew.MergeIndex = 0;
            this.miSnippetNew.Name = "miSnippetNew";
            this.miSnippetNew.Size = new System.Drawing.Size(152, 22);
            this.miSnippetNew.Text = "New Snippet";
            this.miSnippetNew.Click += new System.EventHandler(this.miSnippetNew_Click);
            // 
            // miSnippetNewFolder
            // 
            this.miSnippetNewFolder.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.NewFolderHS;
            this.miSnippetNewFolder.MergeIndex = 1;
            this.miSnippetNewFolder.Name = "miSnippetNewFolder";
            this.miSnippetNewFolder.Size = new System.Drawing.Size(152, 22);
            this.miSnippetNewFolder.Text = "New Folder";
            this.miSnippetNewFolder.Click += new System.EventHandler(this.miSnippetNewFolder_Click);
            // 
            // menuItem17
            // 
            this.menuItem17.MergeIndex = 2;
            this.menuItem17.Name = "menuItem17";
            this.menuItem17.Size = new System.Drawing.Size(149, 6);
            // 
            // miSnippetInsert
            // 
            this.miSnippetInsert.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.Webcontrol_PageMenu;
            this.miSnippetInsert.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.miSnippetInsert.Name = "miSnippetInsert";
            this.miSnippetInsert.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert)));
            this.miSnippetInsert.Size = new System.Drawing.Size(152, 22);
            this.miSnippetInsert.Text = "Insert";
            this.miSnippetInsert.Click += new System.EventHandler(this.miSnippetInsert_Click);
            // 
            // miSnippetEdit
            // 
            this.miSnippetEdit.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.EditInformationHS;
            this.miSnippetEdit.MergeIndex = 3;
            this.miSnippetEdit.Name = "miSnippetEdit";
            this.miSnippetEdit.Size = new System.Drawing.Size(152, 22);
            this.miSnippetEdit.Text = "Edit";
            this.miSnippetEdit.Click += new System.EventHandler(this.miSnippetEdit_Click);
            // 
            // miSnippetRename
            // 
            this.miSnippetRename.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.RenameFolderHS;
            this.miSnippetRename.MergeIndex = 4;
            this.miSnippetRename.Name = "miSnippetRename";
            this.miSnippetRename.Size = new System.Drawing.Size(152, 22);
            this.miSnippetRename.Text = "Rename";
            this.miSnippetRename.Click += new System.EventHandler(this.miSnippetRename_Click);
            // 
            // miSnippetDelete
            // 
            this.miSnippetDelete.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.DeleteHS;
            this.miSnippetDelete.MergeIndex = 5;
            this.miSnippetDelete.Name = "miSnippetDelete";
            this.miSnippetDelete.Size = new System.Drawing.Size(152, 22);
            this.miSnippetDelete.Text = "Delete";
            this.miSnippetDelete.Click += new System.EventHandler(this.miSnippetDelete_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.MergeIndex = 6;
            this.menuItem5.Name = "menuItem5";
            this.menuItem5.Size = new System.Drawing.Size(149, 6);
            // 
            // miSnippetRefresh
            // 
            this.miSnippetRefresh.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.RefreshDocViewHS;
            this.miSnippetRefresh.MergeIndex = 7;
            this.miSnippetRefresh.Name = "miSnippetRefresh";
            this.miSnippetRefresh.Size = new System.Drawing.Size(152, 22);
            this.miSnippetRefresh.Text = "Refresh";
            this.miSnippetRefresh.Click += new System.EventHandler(this.miSnippetRefresh_Click);
            // 
            // tmiTools
            // 
            this.tmiTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miToolsFormat,
            this.miToolsCheck,
            this.miToolsSep1,
            this.miToolsRemComments,
            this.miToolsCheckSelect,
            this.miToolsRenumTemps,
            this.miToolsSep2,
            this.miToolsOptions});
            this.tmiTools.MergeIndex = 4;
            this.tmiTools.Name = "tmiTools";
            this.tmiTools.Size = new System.Drawing.Size(46, 20);
            this.tmiTools.Text = "&Tools";
            // 
            // miToolsFormat
            // 
            this.miToolsFormat.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.ShowRulelinesHS;
            this.miToolsFormat.MergeIndex = 0;
            this.miToolsFormat.Name = "miToolsFormat";
            this.miToolsFormat.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.miToolsFormat.Size = new System.Drawing.Size(219, 22);
            this.miToolsFormat.Text = "&Format Script";
            this.miToolsFormat.Click += new System.EventHandler(this.miToolsFormat_Click);
            // 
            // miToolsCheck
            // 
            this.miToolsCheck.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.SychronizeListHS;
            this.miToolsCheck.MergeIndex = 1;
            this.miToolsCheck.Name = "miToolsCheck";
            this.miToolsCheck.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.miToolsCheck.Size = new System.Drawing.Size(219, 22);
            this.miToolsCheck.Text = "&Check Script";
            this.miToolsCheck.Click += new System.EventHandler(this.miToolsCheck_Click);
            // 
            // miToolsSep1
            // 
            this.miToolsSep1.MergeIndex = 2;
            this.miToolsSep1.Name = "miToolsSep1";
            this.miToolsSep1.Size = new System.Drawing.Size(216, 6);
            // 
            // miToolsRemComments
            // 
            this.miToolsRemComments.MergeIndex = 3;
            this.miToolsRemComments.Name = "miToolsRemComments";
            this.miToolsRemComments.Size = new System.Drawing.Size(219, 22);
            this.miToolsRemComments.Text = "Remove Co&mments";
            this.miToolsRemComments.Click += new System.EventHandler(this.miToolsRemComments_Click);
            // 
            // miToolsCheckSelect
            // 
            this.miToolsCheckSelect.MergeIndex = 4;
            this.miToolsCheckSelect.Name = "miToolsCheckSelect";
            this.miToolsCheckSelect.Size = new System.Drawing.Size(219, 22);
            this.miToolsCheckSelect.Text = "Check \"&Select\"  Commands";
            this.miToolsCheckSelect.Click += new System.EventHandler(this.miToolsCheckSelect_Click);
            // 
            // miToolsRenumTemps
            // 
            this.miToolsRenumTemps.MergeIndex = 5;
            this.miToolsRenumTemps.Name = "miToolsRenumTemps";
            this.miToolsRenumTemps.Size = new System.Drawing.Size(219, 22);
            this.miToolsRenumTemps.Text = "&Renumber Temp Fields...";
            this.miToolsRenumTemps.Click += new System.EventHandler(this.miToolsRenumTemps_Click);
            // 
            // miToolsSep2
            // 
            this.miToolsSep2.MergeIndex = 6;
            this.miToolsSep2.Name = "miToolsSep2";
            this.miToolsSep2.Size = new System.Drawing.Size(216, 6);
            // 
            // miToolsOptions
            // 
            this.miToolsOptions.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.OptionsHS;
            this.miToolsOptions.MergeIndex = 7;
            this.miToolsOptions.Name = "miToolsOptions";
            this.miToolsOptions.Size = new System.Drawing.Size(219, 22);
            this.miToolsOptions.Text = "&Options...";
            this.miToolsOptions.Click += new System.EventHandler(this.miToolsOptions_Click);
            // 
            // tmiHelp
            // 
            this.tmiHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miHelpCheckUpdates,
            this.miHelpAbout});
            this.tmiHelp.MergeIndex = 5;
            this.tmiHelp.Name = "tmiHelp";
            this.tmiHelp.Size = new System.Drawing.Size(44, 20);
            this.tmiHelp.Text = "&Help";
            // 
            // miHelpCheckUpdates
            // 
            this.miHelpCheckUpdates.Name = "miHelpCheckUpdates";
            this.miHelpCheckUpdates.Size = new System.Drawing.Size(180, 22);
            this.miHelpCheckUpdates.Text = "Check for &Updates...";
            this.miHelpCheckUpdates.Click += new System.EventHandler(this.miHelpCheckUpdates_Click);
            // 
            // miHelpAbout
            // 
            this.miHelpAbout.MergeIndex = 1;
            this.miHelpAbout.Name = "miHelpAbout";
            this.miHelpAbout.Size = new System.Drawing.Size(180, 22);
            this.miHelpAbout.Text = "&About...";
            this.miHelpAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "*.vfs";
            this.openFileDialog.Filter = "VisualFiles Script Files (*.vfs)|*.vfs|Text Files (*.txt)|*.txt|All Files (*.*)|*" +
    ".*";
            this.openFileDialog.Title = "Open VisualFiles Script";
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbpStatus,
            this.sbpLabel1,
            this.sbpLines,
            this.sbpLabel2,
            this.sbpSize,
            this.sbpLabel3,
            this.sbpLine,
            this.sbpLabel4,
            this.sbpColumn});
            this.statusBar.Location = new System.Drawing.Point(0, 557);
            this.statusBar.Name = "statusBar";
            this.statusBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.statusBar.Size = new System.Drawing.Size(688, 24);
            this.statusBar.TabIndex = 4;
            // 
            // sbpStatus
            // 
            this.sbpStatus.Name = "sbpStatus";
            this.sbpStatus.Size = new System.Drawing.Size(0, 19);
            // 
            // sbpLabel1
            // 
            this.sbpLabel1.Name = "sbpLabel1";
            this.sbpLabel1.Size = new System.Drawing.Size(65, 19);
            this.sbpLabel1.Text = "Line Count";
            // 
            // sbpLines
            // 
            this.sbpLines.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbpLines.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.sbpLines.Name = "sbpLines";
            this.sbpLines.Size = new System.Drawing.Size(17, 19);
            this.sbpLines.Text = "0";
            // 
            // sbpLabel2
            // 
            this.sbpLabel2.Name = "sbpLabel2";
            this.sbpLabel2.Size = new System.Drawing.Size(51, 19);
            this.sbpLabel2.Text = "Text Size";
            // 
            // sbpSize
            // 
            this.sbpSize.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbpSize.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.sbpSize.Name = "sbpSize";
            this.sbpSize.Size = new System.Drawing.Size(17, 19);
            this.sbpSize.Text = "0";
            // 
            // sbpLabel3
            // 
            this.sbpLabel3.Name = "sbpLabel3";
            this.sbpLabel3.Size = new System.Drawing.Size(29, 19);
            this.sbpLabel3.Text = "Line";
            // 
            // sbpLine
            // 
            this.sbpLine.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbpLine.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.sbpLine.Name = "sbpLine";
            this.sbpLine.Size = new System.Drawing.Size(17, 19);
            this.sbpLine.Text = "0";
            // 
            // sbpLabel4
            // 
            this.sbpLabel4.Name = "sbpLabel4";
            this.sbpLabel4.Size = new System.Drawing.Size(50, 19);
            this.sbpLabel4.Text = "Column";
            // 
            // sbpColumn
            // 
            this.sbpColumn.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.sbpColumn.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.sbpColumn.Name = "sbpColumn";
            this.sbpColumn.Size = new System.Drawing.Size(17, 19);
            this.sbpColumn.Text = "0";
            // 
            // cmParts
            // 
            this.cmParts.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pmiRefresh,
            this.pmiClear,
            this.pmiCopy});
            this.cmParts.Name = "cmParts";
            this.cmParts.Size = new System.Drawing.Size(114, 70);
            // 
            // pmiRefresh
            // 
            this.pmiRefresh.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.RefreshDocViewHS;
            this.pmiRefresh.MergeIndex = 0;
            this.pmiRefresh.Name = "pmiRefresh";
            this.pmiRefresh.Size = new System.Drawing.Size(113, 22);
            this.pmiRefresh.Text = "Refresh";
            this.pmiRefresh.Click += new System.EventHandler(this.pmiRefresh_Click);
            // 
            // pmiClear
            // 
            this.pmiClear.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.DeleteHS;
            this.pmiClear.MergeIndex = 1;
            this.pmiClear.Name = "pmiClear";
            this.pmiClear.Size = new System.Drawing.Size(113, 22);
            this.pmiClear.Text = "Clear";
            this.pmiClear.Click += new System.EventHandler(this.pmiClear_Click);
            // 
            // pmiCopy
            // 
            this.pmiCopy.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CopyHS;
            this.pmiCopy.MergeIndex = 2;
            this.pmiCopy.Name = "pmiCopy";
            this.pmiCopy.Size = new System.Drawing.Size(113, 22);
            this.pmiCopy.Text = "Copy";
            this.pmiCopy.Click += new System.EventHandler(this.pmiCopy_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlRight);
            this.pnlMain.Controls.Add(this.spltrVirtical);
            this.pnlMain.Controls.Add(this.pnlLeft);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 49);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(5);
            this.pnlMain.Size = new System.Drawing.Size(688, 508);
            this.pnlMain.TabIndex = 7;
            // 
            // pnlRight
            // 
            this.pnlRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRight.Controls.Add(this.tecSource);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRight.Location = new System.Drawing.Point(161, 5);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(522, 498);
            this.pnlRight.TabIndex = 12;
            // 
            // tecSource
            // 
            this.tecSource.AllowDrop = true;
            this.tecSource.ContextMenuStrip = this.cmDocument;
            this.tecSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tecSource.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tecSource.IsIconBarVisible = false;
            this.tecSource.Location = new System.Drawing.Point(0, 0);
            this.tecSource.Name = "tecSource";
            this.tecSource.ShowEOLMarkers = true;
            this.tecSource.ShowInvalidLines = false;
            this.tecSource.ShowLineNumbers = false;
            this.tecSource.ShowSpaces = true;
            this.tecSource.ShowTabs = true;
            this.tecSource.ShowVRuler = true;
            this.tecSource.Size = new System.Drawing.Size(520, 496);
            this.tecSource.TabIndex = 9;
            this.tecSource.VRulerRow = 255;
            this.tecSource.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.tecSource_HelpRequested);
            // 
            // cmDocument
            // 
            this.cmDocument.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmDocumentCut,
            this.cmDocumentCopy,
            this.cmDocumentPaste,
            this.toolStripSeparator5,
            this.cmDocumentSelectAll,
            this.cmDocumentCopyAll,
            this.toolStripSeparator2,
            this.cmDocumentChangeCase,
            this.cmDocumentInsertText,
            this.cmDocumentInsertField});
            this.cmDocument.Name = "cmDocument";
            this.cmDocument.Size = new System.Drawing.Size(144, 192);
            // 
            // cmDocumentCut
            // 
            this.cmDocumentCut.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CutHS;
            this.cmDocumentCut.MergeIndex = 3;
            this.cmDocumentCut.Name = "cmDocumentCut";
            this.cmDocumentCut.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentCut.Text = "Cut";
            this.cmDocumentCut.Click += new System.EventHandler(this.miEditCut_Click);
            // 
            // cmDocumentCopy
            // 
            this.cmDocumentCopy.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CopyHS;
            this.cmDocumentCopy.MergeIndex = 4;
            this.cmDocumentCopy.Name = "cmDocumentCopy";
            this.cmDocumentCopy.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentCopy.Text = "&Copy";
            this.cmDocumentCopy.Click += new System.EventHandler(this.miEditCopy_Click);
            // 
            // cmDocumentPaste
            // 
            this.cmDocumentPaste.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.PasteHS;
            this.cmDocumentPaste.MergeIndex = 5;
            this.cmDocumentPaste.Name = "cmDocumentPaste";
            this.cmDocumentPaste.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentPaste.Text = "&Paste";
            this.cmDocumentPaste.Click += new System.EventHandler(this.miEditPaste_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(140, 6);
            // 
            // cmDocumentSelectAll
            // 
            this.cmDocumentSelectAll.Name = "cmDocumentSelectAll";
            this.cmDocumentSelectAll.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentSelectAll.Text = "Select All";
            this.cmDocumentSelectAll.Click += new System.EventHandler(this.miEditSelectAll_Click);
            // 
            // cmDocumentCopyAll
            // 
            this.cmDocumentCopyAll.Name = "cmDocumentCopyAll";
            this.cmDocumentCopyAll.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentCopyAll.Text = "Copy All";
            this.cmDocumentCopyAll.Click += new System.EventHandler(this.miEditCopyAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(140, 6);
            // 
            // cmDocumentChangeCase
            // 
            this.cmDocumentChangeCase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmDocCaseUpper,
            this.cmDocCaseLower,
            this.cmDocCaseCapitalise});
            this.cmDocumentChangeCase.MergeIndex = 12;
            this.cmDocumentChangeCase.Name = "cmDocumentChangeCase";
            this.cmDocumentChangeCase.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentChangeCase.Text = "C&hange Case";
            // 
            // cmDocCaseUpper
            // 
            this.cmDocCaseUpper.MergeIndex = 0;
            this.cmDocCaseUpper.Name = "cmDocCaseUpper";
            this.cmDocCaseUpper.Size = new System.Drawing.Size(134, 22);
            this.cmDocCaseUpper.Text = "Upper Case";
            this.cmDocCaseUpper.Click += new System.EventHandler(this.miEditCaseUpper_Click);
            // 
            // cmDocCaseLower
            // 
            this.cmDocCaseLower.MergeIndex = 1;
            this.cmDocCaseLower.Name = "cmDocCaseLower";
            this.cmDocCaseLower.Size = new System.Drawing.Size(134, 22);
            this.cmDocCaseLower.Text = "Lower Case";
            this.cmDocCaseLower.Click += new System.EventHandler(this.miEditCaseLower_Click);
            // 
            // cmDocCaseCapitalise
            // 
            this.cmDocCaseCapitalise.MergeIndex = 2;
            this.cmDocCaseCapitalise.Name = "cmDocCaseCapitalise";
            this.cmDocCaseCapitalise.Size = new System.Drawing.Size(134, 22);
            this.cmDocCaseCapitalise.Text = "Capitalise";
            this.cmDocCaseCapitalise.Click += new System.EventHandler(this.miEditCaseCapitalise_Click);
            // 
            // cmDocumentInsertText
            // 
            this.cmDocumentInsertText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmDocumentInsertTextDate,
            this.cmDocumentInsertTextTime,
            this.cmDocumentInsertTextUser});
            this.cmDocumentInsertText.MergeIndex = 0;
            this.cmDocumentInsertText.Name = "cmDocumentInsertText";
            this.cmDocumentInsertText.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentInsertText.Text = "Insert &Text";
            // 
            // cmDocumentInsertTextDate
            // 
            this.cmDocumentInsertTextDate.MergeIndex = 0;
            this.cmDocumentInsertTextDate.Name = "cmDocumentInsertTextDate";
            this.cmDocumentInsertTextDate.Size = new System.Drawing.Size(100, 22);
            this.cmDocumentInsertTextDate.Text = "Date";
            this.cmDocumentInsertTextDate.Click += new System.EventHandler(this.miInsertTextDate_Click);
            // 
            // cmDocumentInsertTextTime
            // 
            this.cmDocumentInsertTextTime.MergeIndex = 1;
            this.cmDocumentInsertTextTime.Name = "cmDocumentInsertTextTime";
            this.cmDocumentInsertTextTime.Size = new System.Drawing.Size(100, 22);
            this.cmDocumentInsertTextTime.Text = "Time";
            this.cmDocumentInsertTextTime.Click += new System.EventHandler(this.miInsertTextTime_Click);
            // 
            // cmDocumentInsertTextUser
            // 
            this.cmDocumentInsertTextUser.MergeIndex = 2;
            this.cmDocumentInsertTextUser.Name = "cmDocumentInsertTextUser";
            this.cmDocumentInsertTextUser.Size = new System.Drawing.Size(100, 22);
            this.cmDocumentInsertTextUser.Text = "User";
            this.cmDocumentInsertTextUser.Click += new System.EventHandler(this.miInsertTextUser_Click);
            // 
            // cmDocumentInsertField
            // 
            this.cmDocumentInsertField.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmDocumentInsertFieldDate,
            this.cmDocumentInsertFieldTime,
            this.toolStripSeparator3,
            this.cmDocumentInsertFieldNextLocTemp,
            this.cmDocumentInsertFieldNextSessTemp,
            this.cmDocumentInsertFieldNextInpParam,
            this.cmDocumentInsertFieldNextOutParam,
            this.toolStripSeparator4,
            this.cmDocumentInsertFieldNewLine,
            this.cmDocumentInsertFieldTab,
            this.cmDocumentInsertFieldQuote,
            this.cmDocumentInsertFieldOpenBrak,
            this.cmDocumentInsertFieldCloseBrak});
            this.cmDocumentInsertField.MergeIndex = 1;
            this.cmDocumentInsertField.Name = "cmDocumentInsertField";
            this.cmDocumentInsertField.Size = new System.Drawing.Size(143, 22);
            this.cmDocumentInsertField.Text = "Insert &Field";
            // 
            // cmDocumentInsertFieldDate
            // 
            this.cmDocumentInsertFieldDate.MergeIndex = 0;
            this.cmDocumentInsertFieldDate.Name = "cmDocumentInsertFieldDate";
            this.cmDocumentInsertFieldDate.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldDate.Text = "Date";
            this.cmDocumentInsertFieldDate.Click += new System.EventHandler(this.miInsertFieldDate_Click);
            // 
            // cmDocumentInsertFieldTime
            // 
            this.cmDocumentInsertFieldTime.MergeIndex = 1;
            this.cmDocumentInsertFieldTime.Name = "cmDocumentInsertFieldTime";
            this.cmDocumentInsertFieldTime.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldTime.Text = "Time";
            this.cmDocumentInsertFieldTime.Click += new System.EventHandler(this.miInsertFieldTime_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.MergeIndex = 2;
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(174, 6);
            // 
            // cmDocumentInsertFieldNextLocTemp
            // 
            this.cmDocumentInsertFieldNextLocTemp.MergeIndex = 3;
            this.cmDocumentInsertFieldNextLocTemp.Name = "cmDocumentInsertFieldNextLocTemp";
            this.cmDocumentInsertFieldNextLocTemp.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldNextLocTemp.Text = "Next Local Temp";
            this.cmDocumentInsertFieldNextLocTemp.Click += new System.EventHandler(this.miInsertFieldNextLocalTemp_Click);
            // 
            // cmDocumentInsertFieldNextSessTemp
            // 
            this.cmDocumentInsertFieldNextSessTemp.MergeIndex = 4;
            this.cmDocumentInsertFieldNextSessTemp.Name = "cmDocumentInsertFieldNextSessTemp";
            this.cmDocumentInsertFieldNextSessTemp.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldNextSessTemp.Text = "Next Session Temp";
            this.cmDocumentInsertFieldNextSessTemp.Click += new System.EventHandler(this.miInsertFieldNextSessionTemp_Click);
            // 
            // cmDocumentInsertFieldNextInpParam
            // 
            this.cmDocumentInsertFieldNextInpParam.MergeIndex = 5;
            this.cmDocumentInsertFieldNextInpParam.Name = "cmDocumentInsertFieldNextInpParam";
            this.cmDocumentInsertFieldNextInpParam.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldNextInpParam.Text = "Next Input Param";
            this.cmDocumentInsertFieldNextInpParam.Click += new System.EventHandler(this.miInsertFieldNextInpParam_Click);
            // 
            // cmDocumentInsertFieldNextOutParam
            // 
            this.cmDocumentInsertFieldNextOutParam.MergeIndex = 6;
            this.cmDocumentInsertFieldNextOutParam.Name = "cmDocumentInsertFieldNextOutParam";
            this.cmDocumentInsertFieldNextOutParam.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldNextOutParam.Text = "Next Output Param";
            this.cmDocumentInsertFieldNextOutParam.Click += new System.EventHandler(this.miInsertFieldNextOutParam_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.MergeIndex = 7;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(174, 6);
            // 
            // cmDocumentInsertFieldNewLine
            // 
            this.cmDocumentInsertFieldNewLine.MergeIndex = 8;
            this.cmDocumentInsertFieldNewLine.Name = "cmDocumentInsertFieldNewLine";
            this.cmDocumentInsertFieldNewLine.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldNewLine.Text = "New Line Character";
            this.cmDocumentInsertFieldNewLine.Click += new System.EventHandler(this.miInsertFieldNewLine_Click);
            // 
            // cmDocumentInsertFieldTab
            // 
            this.cmDocumentInsertFieldTab.MergeIndex = 9;
            this.cmDocumentInsertFieldTab.Name = "cmDocumentInsertFieldTab";
            this.cmDocumentInsertFieldTab.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldTab.Text = "TAB Character";
            this.cmDocumentInsertFieldTab.Click += new System.EventHandler(this.miInsertFieldTAB_Click);
            // 
            // cmDocumentInsertFieldQuote
            // 
            this.cmDocumentInsertFieldQuote.MergeIndex = 10;
            this.cmDocumentInsertFieldQuote.Name = "cmDocumentInsertFieldQuote";
            this.cmDocumentInsertFieldQuote.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldQuote.Text = "Quote Character";
            this.cmDocumentInsertFieldQuote.Click += new System.EventHandler(this.miInsertFieldQuote_Click);
            // 
            // cmDocumentInsertFieldOpenBrak
            // 
            this.cmDocumentInsertFieldOpenBrak.MergeIndex = 11;
            this.cmDocumentInsertFieldOpenBrak.Name = "cmDocumentInsertFieldOpenBrak";
            this.cmDocumentInsertFieldOpenBrak.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldOpenBrak.Text = "\"[\" Character";
            this.cmDocumentInsertFieldOpenBrak.Click += new System.EventHandler(this.miInsertFieldOpenSB_Click);
            // 
            // cmDocumentInsertFieldCloseBrak
            // 
            this.cmDocumentInsertFieldCloseBrak.MergeIndex = 12;
            this.cmDocumentInsertFieldCloseBrak.Name = "cmDocumentInsertFieldCloseBrak";
            this.cmDocumentInsertFieldCloseBrak.Size = new System.Drawing.Size(177, 22);
            this.cmDocumentInsertFieldCloseBrak.Text = "\"]\" Character";
            this.cmDocumentInsertFieldCloseBrak.Click += new System.EventHandler(this.miInsertFieldCloseSB_Click);
            // 
            // spltrVirtical
            // 
            this.spltrVirtical.Location = new System.Drawing.Point(155, 5);
            this.spltrVirtical.MinExtra = 150;
            this.spltrVirtical.MinSize = 100;
            this.spltrVirtical.Name = "spltrVirtical";
            this.spltrVirtical.Size = new System.Drawing.Size(6, 498);
            this.spltrVirtical.TabIndex = 11;
            this.spltrVirtical.TabStop = false;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.tvScriptParts);
            this.pnlLeft.Controls.Add(this.tbUpdate);
            this.pnlLeft.Controls.Add(this.spltrHorizontal);
            this.pnlLeft.Controls.Add(this.cntrlSnippets);
            this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft.Location = new System.Drawing.Point(5, 5);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(150, 498);
            this.pnlLeft.TabIndex = 10;
            // 
            // tvScriptParts
            // 
            this.tvScriptParts.CheckBoxes = true;
            this.tvScriptParts.ContextMenuStrip = this.cmParts;
            this.tvScriptParts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvScriptParts.Location = new System.Drawing.Point(0, 25);
            this.tvScriptParts.Name = "tvScriptParts";
            this.tvScriptParts.Size = new System.Drawing.Size(150, 259);
            this.tvScriptParts.TabIndex = 3;
            this.tvScriptParts.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvScriptParts_AfterCheck);
            // 
            // tbUpdate
            // 
            this.tbUpdate.ImageList = this.imageList;
            this.tbUpdate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbbSPCheck,
            this.tbbSPClear,
            this.tbbSPSep1,
            this.tbbSPCopy,
            this.tbbSPSep2,
            this.tbbSPPrev,
            this.tbbSPNext});
            this.tbUpdate.Location = new System.Drawing.Point(0, 0);
            this.tbUpdate.Name = "tbUpdate";
            this.tbUpdate.Size = new System.Drawing.Size(150, 25);
            this.tbUpdate.TabIndex = 2;
            // 
            // tbbSPCheck
            // 
            this.tbbSPCheck.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.SychronizeListHS;
            this.tbbSPCheck.Name = "tbbSPCheck";
            this.tbbSPCheck.Size = new System.Drawing.Size(23, 22);
            this.tbbSPCheck.Tag = "Check";
            this.tbbSPCheck.ToolTipText = "Check Script";
            this.tbbSPCheck.Click += new System.EventHandler(this.tbbSPCheck_Click);
            // 
            // tbbSPClear
            // 
            this.tbbSPClear.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.DeleteHS;
            this.tbbSPClear.Name = "tbbSPClear";
            this.tbbSPClear.Size = new System.Drawing.Size(23, 22);
            this.tbbSPClear.Tag = "Clear";
            this.tbbSPClear.ToolTipText = "Clear";
            this.tbbSPClear.Click += new System.EventHandler(this.tbbSPClear_Click);
            // 
            // tbbSPSep1
            // 
            this.tbbSPSep1.Name = "tbbSPSep1";
            this.tbbSPSep1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbSPCopy
            // 
            this.tbbSPCopy.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.CopyHS;
            this.tbbSPCopy.Name = "tbbSPCopy";
            this.tbbSPCopy.Size = new System.Drawing.Size(23, 22);
            this.tbbSPCopy.Tag = "Copy";
            this.tbbSPCopy.ToolTipText = "Copy to Clipboard";
            this.tbbSPCopy.Click += new System.EventHandler(this.tbbSPCopy_Click);
            // 
            // tbbSPSep2
            // 
            this.tbbSPSep2.Name = "tbbSPSep2";
            this.tbbSPSep2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbbSPPrev
            // 
            this.tbbSPPrev.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.DoubleLeftArrowHS;
            this.tbbSPPrev.Name = "tbbSPPrev";
            this.tbbSPPrev.Size = new System.Drawing.Size(23, 22);
            this.tbbSPPrev.Tag = "Prev";
            this.tbbSPPrev.ToolTipText = "Previous Highlight";
            this.tbbSPPrev.Click += new System.EventHandler(this.tbbSPPrev_Click);
            // 
            // tbbSPNext
            // 
            this.tbbSPNext.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.DoubleRightArrowHS;
            this.tbbSPNext.Name = "tbbSPNext";
            this.tbbSPNext.Size = new System.Drawing.Size(23, 22);
            this.tbbSPNext.Tag = "Next";
            this.tbbSPNext.ToolTipText = "Next Highlight";
            this.tbbSPNext.Click += new System.EventHandler(this.tbbSPNext_Click);
            // 
            // spltrHorizontal
            // 
            this.spltrHorizontal.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.spltrHorizontal.Location = new System.Drawing.Point(0, 284);
            this.spltrHorizontal.MinExtra = 50;
            this.spltrHorizontal.MinSize = 50;
            this.spltrHorizontal.Name = "spltrHorizontal";
            this.spltrHorizontal.Size = new System.Drawing.Size(150, 6);
            this.spltrHorizontal.TabIndex = 1;
            this.spltrHorizontal.TabStop = false;
            // 
            // cntrlSnippets
            // 
            this.cntrlSnippets.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.cntrlSnippets.EditMode = true;
            this.cntrlSnippets.Location = new System.Drawing.Point(0, 290);
            this.cntrlSnippets.Name = "cntrlSnippets";
            this.cntrlSnippets.Size = new System.Drawing.Size(150, 208);
            this.cntrlSnippets.TabIndex = 0;
            this.cntrlSnippets.Executed += new GalroRo.Utility.VisualFiles.ScriptEditor.Control_Snippets.SnippetEventDelegate(this.cntrlSnippets_Executed);
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Enabled = true;
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.printPreviewDialog.Visible = false;
            // 
            // Form_Main
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(688, 581);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.mainMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "Form_Main";
            this.Text = "VisualFiles Script Editor";
            this.Activated += new System.EventHandler(this.Form_Main_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form_Main_Closing);
            this.Load += new System.EventHandler(this.Form_Main_Load);
            this.tbMain.ResumeLayout(false);
            this.tbMain.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.cmParts.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.cmDocument.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.tbUpdate.ResumeLayout(false);
            this.tbUpdate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion 

		#region Document Methods

		/// <summary>
		/// Name of the current file-backed document; setting it loads a file unless that file is
		/// already the current one.
		/// </summary>
		public string DocumentPath
		{
			get
			{
				SS_FileSystem fssStorage = this.ssCurrent as SS_FileSystem;

				if (fssStorage != null)
				{
					// Returns the storage's Name, not its FullPath; storages that are not
					// file-based give an empty string.
					return fssStorage.Name;
				}
				else
				{
					return string.Empty;
				}
			}
			set
			{
				// Does nothing when the path equals the current file's FullPath (compared without
				// case) or when the file does not exist. Otherwise it replaces the storage and
				// reloads, without calling Window_SaveCheck about unsaved edits.
				if (!this.DocumentIsCurrent(value))
				{
					if (File.Exists(value))
					{
						this.ssCurrent = new SS_FileSystem(value);
						this.Editor_LoadSource();
					}
				}
			}
		}

		/// <summary>
		/// Setting this only stores the flag. Menus and the snippet panel follow it when
		/// UpdateGUISnippet runs, which happens in Form_Main_Load, so set it before the form is
		/// shown.
		/// </summary>
		public bool DocumentEditMode
		{
			get
			{
				return this.bDocumentMode;
			}
			set
			{
				if (this.bDocumentMode != value)
				{
					this.bDocumentMode = value;
				}
			}
		}

		/// <summary>
		/// A file storage counts as a document only when it has a non-empty FullPath; any other
		/// storage counts as soon as one is assigned.
		/// </summary>
		public bool HaveDocument()
		{
			SS_FileSystem fssStorage = this.ssCurrent as SS_FileSystem;

			if (fssStorage != null)
			{
				return !string.IsNullOrEmpty(fssStorage.FullPath);
			}
			else
			{
				return this.ssCurrent != null;
			}
		}

		/// <summary>
		/// False when there is no storage or the storage is not file-based, so non-file sources
		/// never match a path.
		/// </summary>
		public bool DocumentIsCurrent(string strDocCompare)
		{
			SS_FileSystem fssCurrent = this.ssCurrent as SS_FileSystem;
			
			return (fssCurrent != null) && (string.Compare(fssCurrent.FullPath,strDocCompare,StringComparison.OrdinalIgnoreCase) == 0);
		}

		#endregion

		#region Form Event Handlers

		/// <summary>
		/// Restores window layout and editor appearance from user settings, then may open a source
		/// automatically.
		/// </summary>
		private void Form_Main_Load(object sender, System.EventArgs e)
		{	
			Setting sMainWindow = ExecutionContext.Current.UserSettings.AddPath("MainWindow");
			
			// Load size & postition settings

			new WelmeLio.ApplicationCore.Forms.SettingsSpecialised.FormPosition(sMainWindow.AddPath("Position")).SettingsToForm(this);
			// A docked splitter moves by its SplitPosition, the size of the pane it resizes: the
			// snippets below the stored top of the horizontal one, the left panel for the other.
			this.spltrHorizontal.SplitPosition = this.pnlLeft.ClientSize.Height - this.spltrHorizontal.Height - sMainWindow.GetValue<int>("Sliders\\Horizontal",300);
			// Default vertical value 150 is used directly as the left panel width. For the
			// horizontal one: with a left panel 498 high, a splitter 6 high and the default 300
			// stored, the snippet pane gets 498 - 6 - 300 = 192.
			this.spltrVirtical.SplitPosition = sMainWindow.GetValue<int>("Sliders\\Virtical",150);

			// Acquire editor UI settings

			SettingStorage.Style_LoadSettings(ExecutionContext.Current.UserSettings,"Appearance\\Editor",this.tecSource);
			SettingStorage.Colors_LoadSettings(ExecutionContext.Current.UserSettings,"Appearance\\Colours",this.hcColors);

			// Reads the whitespace-marker choice saved by Form_Main_Closing, with false as the
			// default, even though the designer starts with markers shown.
			this.Editor_SetWhiteSpace(sMainWindow.GetValue<bool>("GUI\\WhiteSpace",false));

			ExecutionContext.Current.UserSettings.Save();
			
			// Update UI
			
			this.UpdateGUI();
			// Applies document or snippet mode to menus and the snippet panel; this must follow
			// the settings loads above because Editor_EnableSnippets reads snippet locations.
			this.UpdateGUISnippet();

			// Auto-open applies only in document mode and only when nothing was loaded before the
			// form appeared, for example through DocumentPath.
			if ((this.ssCurrent == null) && this.bDocumentMode)
			{
				if (ExecutionContext.Current.AppSettings.GetValue<bool>("Integration\\AutoOpen",false))
				{
					// Open from the source if autostart flag is on
					
					OpenSourceDialog osSelection = new OpenSourceDialog();
					
					// One candidate is taken without asking; with several the picker is shown;
					// with none nothing happens.
					if (osSelection.Available.Length == 1)
					{
						// Only one to pick from choose automatically!
						this.ssCurrent = osSelection.Available[0];
					}
					else if (osSelection.Available.Length > 0)
					{
						// More than one to pick from
						if (osSelection.ShowSelection(this,true) == DialogResult.OK)
						{
							this.ssCurrent = osSelection.Selected;
						}
					}

					// Stays null when no source was available or the picker was cancelled, so the
					// editor starts empty.
					if (this.ssCurrent != null)
					{   
						this.Editor_LoadSource();
					}
				}
			}
		}

		/// <summary>
		/// Each time the form regains focus, checks whether the source behind ssCurrent changed
		/// outside the editor. The check is skipped while the search dialog is open, since moving
		/// between it and the form would otherwise re-read the source repeatedly.
		/// </summary>
		private void Form_Main_Activated(object sender, System.EventArgs e)
		{			
			if (!this.srdSearchReplace.IsDialogVisible())
			{
				if ((this.ssCurrent != null) && (!this.bInAskingUser))
				{
					if (this.ssCurrent.DestinationExists())
					{
						// Hashes the reloaded text after the same RepairCRFormat step
						// Editor_LoadSource uses, so unchanged source gives the same digest as
						// strSourceDigest.
						string strCheckDigest = Identifier.CreateMD5Hash(Format.RepairCRFormat(this.ssCurrent.Load()),true);

						if (strSourceDigest != strCheckDigest)
						{
							DialogResult drLoad = DialogResult.Yes;

							// Without local edits the changed source is reloaded silently; the
							// user is asked only when reloading would discard edits.
							if (nChangeCount != 0)
							{
								// Raised for the duration of the modal box; see bInAskingUser.
								this.bInAskingUser = true;
								drLoad = MessageBox.Show(this,"The source script has been changed. Would you like to load the changes ?","VisualFiles Script Editor Query", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
								this.bInAskingUser = false;
							}

							if (drLoad == DialogResult.Yes)
							{
								this.Editor_LoadSource();
							}
							else
							{
								// Declining adopts the new digest, so the same outside change is
								// not reported again on the next activation.
								strSourceDigest = strCheckDigest;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Decides whether closing may continue, saving first if needed, and then stores window
		/// layout in user settings.
		/// </summary>
		private void Form_Main_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{		
			bool bSaveCurrent = false;
			// Automatic saving applies only to window-type storages whose destination still
			// exists, and only when the AutoSave setting is on.
			if ((this.ssCurrent != null) && (this.ssCurrent.IsWindow()) && (this.ssCurrent.DestinationExists()))
			{
				bSaveCurrent = ExecutionContext.Current.AppSettings.GetValue<bool>("Integration\\AutoSave",false);
			}

			DialogResult drCheck;

			if (bSaveCurrent)
			{
				drCheck = DialogResult.Yes;
			}
			else
			{
				// Asks Yes/No/Cancel only when there are unsaved changes; otherwise the result is
				// No and closing continues.
				drCheck = this.Window_SaveCheck();
			}

			if (drCheck != DialogResult.Cancel)
			{				
				if (drCheck == DialogResult.Yes)
				{
					this.Editor_SaveLast();
					// A save that failed or was cancelled leaves the changes counted, and the
					// window stays open with them.
					if (this.nChangeCount != 0)
					{
						e.Cancel = true;
						return;
					}
				}

				// Save UI settings

				ExecutionContext.Current.UserSettings["MainWindow\\State"] = this.WindowState;

				// A maximised or minimised window's bounds are not stored, so the restored size
				// stays the last normal one.
				if (this.WindowState == FormWindowState.Normal)
				{
					// Only save size/fpos if window is in the "Normal" state

					ExecutionContext.Current.UserSettings["MainWindow\\Position\\Top"] = this.Top;
					ExecutionContext.Current.UserSettings["MainWindow\\Position\\Left"] = this.Left;
					ExecutionContext.Current.UserSettings["MainWindow\\Position\\Width"] = this.Width;
					ExecutionContext.Current.UserSettings["MainWindow\\Position\\Height"] = this.Height;
				}

				// Stored as the splitter's Top and the tree's width; Form_Main_Load turns these
				// back into SplitPosition values.
				ExecutionContext.Current.UserSettings["MainWindow\\Sliders\\Horizontal"] = this.spltrHorizontal.Top;
				ExecutionContext.Current.UserSettings["MainWindow\\Sliders\\Virtical"] = this.tvScriptParts.Width;

				ExecutionContext.Current.UserSettings["MainWindow\\GUI\\WhiteSpace"] = this.Editor_WhiteSpaceVisible();

				ExecutionContext.Current.UserSettings.Save();
			}
			else
			{
				e.Cancel = true;
			}
		}

		#endregion

		#region Control Event Handlers

		/// <summary>
		/// Refreshes menu enabling when the Edit menu's visibility changes.
		/// </summary>
		private void tmiEdit_VisibleChanged(object sender, EventArgs e)
		{
			this.UpdateGUI();
		}

		/// <summary>
		/// Enables snippet commands to match the node selected in the snippet panel just before the
		/// menu drops down.
		/// </summary>
		private void tmiSnippet_DropDownOpened(object sender, System.EventArgs e)
		{
			this.Snippet_CheckMenu();			
		}

		#region Menu Item Event Handlers

		private void miFileNew_Click(object sender, System.EventArgs e)
		{
			// Passes true, where New Snippet passes false to the same call.
			ExecutionContext.Current.NewDocument(true);	
		}

		private void miFileSave_Click(object sender, System.EventArgs e)
		{	        
			this.Editor_Save();
		}

		/// <summary>
		/// Saves the whole text; an empty document opens no dialog.
		/// </summary>
		private void miFileSaveAsSnippet_Click(object sender, System.EventArgs e)
		{
			string strScript = this.tecSource.Text;

			if (strScript.Length > 0)
			{
				this.Snippet_SaveAs(strScript);
			}
		}

		/// <summary>
		/// The selection is widened to whole lines first, so a partial selection saves the complete
		/// lines it touches.
		/// </summary>
		private void miFileSaveSelAsSnippet_Click(object sender, System.EventArgs e)
		{
			int nOffset, nLength;
			this.Document_GetCurrentWholeLines(out nOffset,out nLength);

			string strScript = this.tecSource.Document.GetText(nOffset,nLength);

			if (strScript.Length > 0)
			{
				this.Snippet_SaveAs(strScript);
			}
		}

		private void miFileOpen_Click(object sender, System.EventArgs e)
		{	
			this.Editor_Open();
		}

		private void miFileSaveAs_Click(object sender, System.EventArgs e)
		{
			this.Editor_SaveAs();
		}

		private void miFileOpenSource_Click(object sender, System.EventArgs e)
		{
			this.Editor_OpenWindow();
		}

		private void miFileSaveSource_Click(object sender, System.EventArgs e)
		{
			this.Editor_SaveWindow();
		}

		/// <summary>
		/// Loads stored print settings into the editor's PrintDocument, shows page setup, and saves
		/// the settings if the user confirms.
		/// </summary>
		private void miFilePageSetup_Click(object sender, System.EventArgs e)
		{
			CommonStorage.Printing_LoadSettings(ExecutionContext.Current.AppSettings,"Printing",this.tecSource.PrintDocument);

			this.pageSetupDialog.Document = this.tecSource.PrintDocument;
			if( this.pageSetupDialog.ShowDialog(this) == DialogResult.OK ) 
			{
                // Margins are converted from thousandths of an inch to hundredths of a millimetre
                // before saving; for example 100 (a tenth of an inch) becomes 254.
                pageSetupDialog.Document.DefaultPageSettings.Margins = PrinterUnitConvert.Convert(pageSetupDialog.Document.DefaultPageSettings.Margins,System.Drawing.Printing.PrinterUnit.ThousandthsOfAnInch,System.Drawing.Printing.PrinterUnit.HundredthsOfAMillimeter);
				CommonStorage.Printing_SaveSettings(ExecutionContext.Current.AppSettings,"Printing",this.tecSource.PrintDocument);
			}
		}

		/// <summary>
		/// Loads stored print settings and previews the editor's PrintDocument under the current
		/// document name.
		/// </summary>
		private void miFilePrintPreview_Click(object sender, System.EventArgs e)
		{			
			CommonStorage.Printing_LoadSettings(ExecutionContext.Current.AppSettings,"Printing",this.tecSource.PrintDocument);

			this.printPreviewDialog.Document = this.tecSource.PrintDocument;
            // The print job name is the fixed prefix plus strDocumentName.
            this.printPreviewDialog.Document.DocumentName = "VisualFiles Script - " + this.strDocumentName;
			
			ScriptPrintDocument spdTemp = new ScriptPrintDocument(this.tecSource.PrintDocument);
			spdTemp.DocumentName = this.strDocumentName;
			spdTemp.CompanyName = "www.welmelio.eu";

			this.printPreviewDialog.ShowDialog(this);
		}

		private void miFilePrint_Click(object sender, System.EventArgs e)
		{	
			this.Editor_Print();
		}
		
		private void miFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		private void miEditUndo_Click(object sender, System.EventArgs e)
		{
			this.tecSource.Undo();
		}

		private void miEditRedo_Click(object sender, System.EventArgs e)
		{
			this.tecSource.Redo();
		}

		/// <summary>
		/// UpdateGUI enables Cut only when something is selected and the storage is writable, so
		/// SetText always receives selected text.
		/// </summary>
		private void miEditCut_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetText(this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText);
			this.tecSource.ActiveTextAreaControl.SelectionManager.RemoveSelectedText();
		}

		private void miEditCopy_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetText(this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText);
		}

		private void miEditCopyAll_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetText(this.tecSource.Text);
		}

		/// <summary>
		/// Copies through the editor's own clipboard handler rather than Clipboard.SetText, which
		/// places only the plain selected string.
		/// </summary>
		private void miEditCopyFormatted_Click(object sender, System.EventArgs e)
		{
			this.tecSource.ActiveTextAreaControl.TextArea.ClipboardHandler.Copy(sender,e);
		}

		private void miEditPaste_Click(object sender, System.EventArgs e)
		{
			this.tecSource.ActiveTextAreaControl.TextArea.ClipboardHandler.Paste(sender,e);
		}

		/// <summary>
		/// Find and Replace share one dialog; ReplaceEnabled alone decides which mode it opens in.
		/// </summary>
		private void miEditFind_Click(object sender, System.EventArgs e)
		{
			this.srdSearchReplace.ReplaceEnabled = false;

			this.srdSearchReplace.Show(this);
		}

		/// <summary>
		/// Repeats the last search with the dialog's current settings; the work is done in
		/// srdSearchReplace_SearchAction.
		/// </summary>
		private void miEditFindNext_Click(object sender, System.EventArgs e)
		{
			srdSearchReplace.FireFindNext();
		}

		private void miEditReplace_Click(object sender, System.EventArgs e)
		{
			this.srdSearchReplace.ReplaceEnabled = true;

			this.srdSearchReplace.Show(this);
		}

		private void miEditSelectAll_Click(object sender, System.EventArgs e)
		{
			this.tecSource.ActiveTextAreaControl.TextArea.ClipboardHandler.SelectAll(sender,e);
		}

		/// <summary>
		/// Document_InsertText goes through the editor's InsertString, which puts the converted
		/// text in place of the selection.
		/// </summary>
		private void miEditCaseUpper_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertText(this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText.ToUpper());	
		}

		private void miEditCaseLower_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertText(this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText.ToLower());	
		}

		/// <summary>
		/// Capitalisation rules come from Format.CaseCapitalise; the result replaces the selection
		/// in the same way as the other case changes.
		/// </summary>
		private void miEditCaseCapitalise_Click(object sender, System.EventArgs e)
		{
			string strTemp = this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText;			
			this.Document_InsertText(Format.CaseCapitalise(strTemp));
		}

		private void miEditComment_Click(object sender, System.EventArgs e)
		{
			this.Editor_Comment();
		}

		private void miEditUnComment_Click(object sender, System.EventArgs e)
		{
			this.Editor_UnComment();
		}

		private void miEditIndentInc_Click(object sender, System.EventArgs e)
		{
			this.Editor_Indent();
		}

		private void miEditIndentDec_Click(object sender, System.EventArgs e)
		{
			this.Editor_Outdent();
		}

		private void miEditWhiteSpace_Click(object sender, System.EventArgs e)
		{
			this.Editor_ToggleWhitespace();
		}

		private void miSnippetNew_Click(object sender, System.EventArgs e)
		{
			ExecutionContext.Current.NewDocument(false);	
		}

		private void miSnippetNewFolder_Click(object sender, System.EventArgs e)
		{
			this.cntrlSnippets.NewFolder();	
		}

		/// <summary>
		/// CurrentPath is empty when no snippet is selected, and then nothing is inserted.
		/// </summary>
		private void miSnippetInsert_Click(object sender, System.EventArgs e)
		{
			string strSelected = cntrlSnippets.CurrentPath;

			if (strSelected.Length > 0)
			{
				this.Snippet_Insert(strSelected);
			}
		}

		private void miSnippetEdit_Click(object sender, System.EventArgs e)
		{
			// Get the currently selected snippet...

			string strSelected = cntrlSnippets.CurrentPath;

			// Opens the snippet file with the same false flag that New Snippet passes, not the
			// flag used for script documents.
			if (strSelected.Length > 0)
			{
				// ... filepath found then open the file for editing
				ExecutionContext.Current.OpenDocument(strSelected,false);
			}
		}
		
		private void miSnippetRename_Click(object sender, System.EventArgs e)
		{
			this.cntrlSnippets.EditCurrent();
		}
		
		private void miSnippetDelete_Click(object sender, System.EventArgs e)
		{
			this.cntrlSnippets.DeleteCurrent();			
		}
	
		private void miSnippetRefresh_Click(object sender, System.EventArgs e)
		{
			this.cntrlSnippets.RefreshCurrent();
		}

		/// <summary>
		/// Uses the current culture's short date pattern ("d"); Document_InsertString adds quotes
		/// when the caret is inside an instruction.
		/// </summary>
		private void miInsertTextDate_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertString(System.DateTime.Now.ToString("d"));
		}

		/// <summary>
		/// Uses the current culture's long time pattern ("T").
		/// </summary>
		private void miInsertTextTime_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertString(System.DateTime.Now.ToString("T"));
		}

		private void miInsertTextUser_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertString(System.Environment.UserName);
		}

		/// <summary>
		/// Inserts a field name, shaped by Document_InsertField to suit the caret's context.
		/// </summary>
		private void miInsertFieldDate_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("Date");
		}

		private void miInsertFieldTime_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("Time");
		}

		/// <summary>
		/// Numbers one above the highest local temp already used, padded to two digits: with LF01
		/// and LF07 present the result is LF08; with none it is LF01; above 99 it grows to three
		/// digits.
		/// </summary>
		private void miInsertFieldNextLocalTemp_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("LF" + this.Document_GetTopField(ScriptField.Orientation.TemporaryLocal).ToString("d2"));				
		}

		private void miInsertFieldNextSessionTemp_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("TF" + this.Document_GetTopField(ScriptField.Orientation.TemporarySession).ToString("d2"));				
		}

		private void miInsertFieldNextInpParam_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("PI" + this.Document_GetTopField(ScriptField.Orientation.ParamInput).ToString("d2"));				
		}

		private void miInsertFieldNextOutParam_Click(object sender, System.EventArgs e)
		{			
			this.Document_InsertField("PO" + this.Document_GetTopField(ScriptField.Orientation.ParamOutput).ToString("d2"));				
		}

		/// <summary>
		/// Passed as text, so Document_InsertTextField quotes it or wraps it as a bracketed string,
		/// depending on context.
		/// </summary>
		private void miInsertFieldNewLine_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertTextField("<NL>");
		}

		private void miInsertFieldTAB_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertTextField("<TAB>");
		}

		private void miInsertFieldQuote_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("Quote");
		}

		private void miInsertFieldOpenSB_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("Obr");
		}

		private void miInsertFieldCloseSB_Click(object sender, System.EventArgs e)
		{
			this.Document_InsertField("Cbr");
		}

		private void miInsertFieldBlock_Click(object sender, System.EventArgs e)
		{
			// The dialog gets the live document to read from; its Output is inserted only on OK,
			// and the dialog is disposed either way.
			Form_InsertFields frmInsertFields = new Form_InsertFields(this.tecSource.Document);

			if (frmInsertFields.ShowDialog(this) == DialogResult.OK)
			{
				this.Document_InsertText(frmInsertFields.Output);
			}
			
			frmInsertFields.Dispose();
		}

		private void miToolsFormat_Click(object sender, System.EventArgs e)
		{
			this.Editor_Format();
		}

		private void miToolsCheck_Click(object sender, System.EventArgs e)
		{
			this.Editor_Check();
		}

		/// <summary>
		/// Works on the whole lines under the selection or caret, replaces them with the stripped
		/// text, selects the result and reports how many comment lines were removed.
		/// </summary>
		private void miToolsRemComments_Click(object sender, System.EventArgs e)
		{
			int nOffset, nLength;
			ScriptStripper scStrip = new ScriptStripper();
			
			this.Document_GetCurrentWholeLines(out nOffset,out nLength);			
			scStrip.ProcessScript(this.tecSource.Document.GetText(nOffset,nLength));			
			this.Document_UpdateText(nOffset,nLength,scStrip.Processed);
			this.Document_SetSelection(nOffset,scStrip.Processed.Length);

			MessageBox.Show(this,scStrip.LinesRemoved.ToString() + " comments removed.","Action Complete");

			this.tecSource.Refresh();
		}

		private void miToolsCheckSelect_Click(object sender, System.EventArgs e)
		{
			// Processes the entire text rather than the selection; Document_UpdateAllText leaves
			// the document untouched when nothing changed.
			ScriptSelectChecker ssCheck = new ScriptSelectChecker();
			ssCheck.ProcessScript(this.tecSource.Text);
			this.Document_UpdateAllText(ssCheck.Processed);

			MessageBox.Show(this,ssCheck.SelectsUpdated.ToString() + " commands updated.","Action Complete");
		}

		private void miToolsRenumTemps_Click(object sender, System.EventArgs e)
		{
			// After renumbering, the script is checked again so the parts tree shows the new field
			// names.
			Form_RenumberTemps frmRenumber = new Form_RenumberTemps(this.tecSource.Document);

			if (frmRenumber.ShowDialog(this) == DialogResult.OK)
			{
				// Updating and checking
				this.Document_UpdateAllText(frmRenumber.Renumber.RenumberFields(this.tecSource.Text));
				this.Editor_Check();
			}
			
			frmRenumber.Dispose();
		}

		private void miToolsOptions_Click(object sender, System.EventArgs e)
		{
			// Settings may have changed, so editor style and colours are reloaded, markers redrawn
			// and the snippet locations rebuilt.
			Form_Settings frmSettings = new Form_Settings();

			frmSettings.ShowDialog(this);

			SettingStorage.Style_LoadSettings(ExecutionContext.Current.UserSettings,"Appearance\\Editor",this.tecSource);
			SettingStorage.Colors_LoadSettings(ExecutionContext.Current.UserSettings,"Appearance\\Colours",this.hcColors);

			this.Highlight_Update();

			
			this.Editor_EnableSnippets(this.bDocumentMode);
			
			frmSettings.Dispose();
		}

		private void miAbout_Click(object sender, System.EventArgs e)
		{
            // The message contains placeholder tokens that the about dialog fills in; the logo is
            // taken from the form icon.
            using (AboutDialog frmAbout = new AboutDialog())
            {
                StringBuilder strAbout = new StringBuilder();
                strAbout.Append("<br><p>Thank you for using <%ProductAnchor%>. Feel free to use it as you wish; we hope that it will be useful to you.</p>");
                strAbout.Append("<p><%ProductAnchor%> has been designed to be simple and efficient to use, but if you have any suggestions or other feedback please feel free to contact us by visiting the <%MakeFeedbackURL('website')%>, or clicking the feedback link.</p>");
                strAbout.Append("<p>To check for updates please visit <%CompanyAnchor%>.</p>");

                frmAbout.HTMLMessage = strAbout.ToString();
                frmAbout.AboutLogo = Icon.ToBitmap();

                frmAbout.ShowDialog(this);
            }
		}

        private void miHelpCheckUpdates_Click(object sender, System.EventArgs e)
        {
            // Disposed by the using block once the modal dialog closes.
            using (VersionCheck frmVersCheck = new VersionCheck())
            {
                frmVersCheck.Icon = this.Icon;

                frmVersCheck.ShowDialog(this);
            }
        }

		#endregion

		#region Toolbar Event Handlers
        
		/// <summary>
		/// Toolbar buttons call the same Editor_ methods as the matching menu items.
		/// </summary>
		private void tbbOpenSource_Click(object sender, System.EventArgs e)
		{
			this.Editor_OpenWindow();			
		}

		private void tbbOpenFile_Click(object sender, System.EventArgs e)
		{
			this.Editor_Open();
		}
        
		private void tbbSave_Click(object sender, System.EventArgs e)
		{	        
			this.Editor_Save();
		}

		private void tbbPrint_Click(object sender, System.EventArgs e)
		{	
			this.Editor_Print();
		}

		/// <summary>
		/// Same behaviour as miEditCut_Click; UpdateGUI keeps the button's enabled state equal to
		/// that menu item's.
		/// </summary>
		private void tbbCut_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetText(this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText);
			this.tecSource.ActiveTextAreaControl.SelectionManager.RemoveSelectedText();
		}

		private void tbbCopy_Click(object sender, System.EventArgs e)
		{
			Clipboard.SetText(this.tecSource.ActiveTextAreaControl.SelectionManager.SelectedText);
		}

		private void tbbPaste_Click(object sender, System.EventArgs e)
		{
			this.tecSource.ActiveTextAreaControl.TextArea.ClipboardHandler.Paste(sender,e);
		}

		private void tbbUndo_Click(object sender, System.EventArgs e)
		{
			tecSource.Undo();
        }

		private void tbbRedo_Click(object sender, System.EventArgs e)
		{
			tecSource.Redo();
		}		

		private void tbbIndent_Click(object sender, System.EventArgs e)
		{
			this.Editor_Indent();
		}

		private void tbbOutdent_Click(object sender, System.EventArgs e)
		{
			this.Editor_Outdent();			
		}

		private void tbbComment_Click(object sender, System.EventArgs e)
		{
			this.Editor_Comment();
		}

		private void tbbUnComment_Click(object sender, System.EventArgs e)
		{
			this.Editor_UnComment();
		}

		private void tbbWhitespace_Click(object sender, System.EventArgs e)
		{
			this.Editor_ToggleWhitespace();
		}

		private void tbbFormat_Click(object sender, System.EventArgs e)
		{
			this.Editor_Format();
		}

		private void tbbSPCheck_Click(object sender, System.EventArgs e)
		{
			this.Editor_Check();
		}

		private void tbbSPClear_Click(object sender, System.EventArgs e)
		{
			this.Editor_Clear(true);
		}

		/// <summary>
		/// Runs a fresh check of the current text instead of reading the tree, so the copied block
		/// matches the text even if the tree is stale. Passing true keeps the data on the clipboard
		/// after the program exits.
		/// </summary>
		private void tbbSPCopy_Click(object sender, System.EventArgs e)
		{
			ScriptChecker scCheck = new ScriptChecker();

            scCheck.ProcessScript(this.tecSource.Text);

			Clipboard.SetDataObject(scCheck.MakeCopyBlock(),true);
		}

		/// <summary>
		/// Starting one past the selection start skips the marker that is already selected. Markers
		/// are visited in list order, and the first one at or after that point is selected and
		/// scrolled into view; if none qualifies, nothing changes.
		/// </summary>
		private void tbbSPNext_Click(object sender, System.EventArgs e)
		{
			int nSelectionOffset = this.Document_GetSelectionPosition() + 1;
			int nMarkerOffset, nMarkerLength;
		
			foreach(TextMarker tmComp in this.tecSource.Document.MarkerStrategy.TextMarker)
			{
				nMarkerOffset = tmComp.Offset;
				nMarkerLength = tmComp.Length;

				if (nMarkerOffset >= nSelectionOffset)
				{
					this.Document_SetSelection(nMarkerOffset,nMarkerLength);
					this.tecSource.ActiveTextAreaControl.ScrollTo(this.tecSource.Document.GetLineNumberForOffset(tmComp.Offset));
					break;
				}
			}
		}

		private void tbbSPPrev_Click(object sender, System.EventArgs e)
		{
			// Mirrors Next: the list is walked from the end, and only markers starting strictly
			// before the selection start are taken.
			int nSelectionOffset = this.Document_GetSelectionPosition();
			int nMarkerOffset, nMarkerLength;

			// Example: with markers at 5, 20 and 40 and the selection at 20, Prev selects 5, and
			// Next searches from 21 and selects 40.
			for (int i = this.tecSource.Document.MarkerStrategy.TextMarker.Count - 1; i >= 0; i--)
			{
				TextMarker tmComp = this.tecSource.Document.MarkerStrategy.TextMarker[i];
				 
				nMarkerOffset = tmComp.Offset;
				nMarkerLength = tmComp.Length;

				if (nMarkerOffset < nSelectionOffset)
				{
					this.Document_SetSelection(nMarkerOffset,nMarkerLength);
					this.tecSource.ActiveTextAreaControl.ScrollTo(this.tecSource.Document.GetLineNumberForOffset(tmComp.Offset));
					break;
				}
			}
		}


		/// <summary>
		/// Refresh re-runs the script check, the same as the Check toolbar button.
		/// </summary>
		private void pmiRefresh_Click(object sender, System.EventArgs e)
		{
			this.Editor_Check();
		}

		/// <summary>
		/// Clears the tree, resets every root tick and redraws without markers.
		/// </summary>
		private void pmiClear_Click(object sender, System.EventArgs e)
		{
			this.Editor_Clear(true);
		}
		
		private void pmiCopy_Click(object sender, System.EventArgs e)
		{
			ScriptChecker scCheck = new ScriptChecker();

            scCheck.ProcessScript(this.tecSource.Text);

			Clipboard.SetDataObject(scCheck.MakeCopyBlock(),true);
		}

		#endregion

		#region Editor Event Handlers

		/// <summary>
		/// Updates the size and line counts in the status bar, counts the edit, and moves the title
		/// star if the dirty state flipped.
		/// </summary>
		private void Document_DocumentChanged(object sender, ICSharpCode.TextEditor.Document.DocumentEventArgs e)
		{
			sbpSize.Text = this.tecSource.Text.Length.ToString();
			sbpLines.Text = this.tecSource.Document.TotalNumberOfLines.ToString();
			nChangeCount++;
			Window_ChangeCheck();

			this.UpdateGUI();
		}

		private void UndoStack_ActionRedone(object sender, EventArgs e)
		{
			this.UpdateGUI();
		}

		/// <summary>
		/// Subtracts two because the undone edit also passes through Document_DocumentChanged,
		/// which adds one; if it does, the net effect of an undo is minus one.
		/// </summary>
		private void UndoStack_ActionUndone(object sender, EventArgs e)
		{
			nChangeCount-=2;
			Window_ChangeCheck();
			this.UpdateGUI();
		}

		/// <summary>
		/// Caret lines are zero-based, so one is added for display; the column is shown unchanged.
		/// </summary>
		private void Caret_PositionChanged(object sender, EventArgs e)
		{
			this.sbpLine.Text = string.Format("{0}",this.tecSource.ActiveTextAreaControl.Caret.Line + 1);
			this.sbpColumn.Text = this.tecSource.ActiveTextAreaControl.Caret.Column.ToString();
		}

		/// <summary>
		/// While the search dialog is open, a selection made by the user becomes the new search
		/// scope, unless the search code itself set it under bHoldScopeUpdate.
		/// </summary>
		private void SelectionManager_SelectionChanged(object sender, EventArgs e)
		{
			if (this.srdSearchReplace.IsDialogVisible())
			{
				if (!this.bHoldScopeUpdate)
				{
					this.nSRScopeOffset = this.Document_GetSelectionPosition();
					this.nSRScopeLength = this.Document_GetSelectionSize();
				}
			}

			this.UpdateGUI();
		}

		/// <summary>
		/// Refreshes menus after a copy so that Paste becomes enabled once the clipboard holds
		/// text.
		/// </summary>
		private void ClipboardHandler_CopyText(object sender, ICSharpCode.TextEditor.CopyTextEventArgs e)
		{
			this.UpdateGUI();
		}

		#endregion
		
		#region Snippet Event Handlers

		/// <summary>
		/// Shows or hides document-only File and Tools entries and the Snippet menu, then switches
		/// the snippet panel to match the mode.
		/// </summary>
		private void UpdateGUISnippet()
		{
			if (this.bDocumentMode)
			{

				// Document Mode

				this.miFileNew.Visible = true;
				this.miFileOpen.Visible = true;
				this.miFileOpenSource.Visible = true;
				this.miFileSaveSource.Visible = true;
				this.miFileSaveAsSnippet.Visible = true;
				this.miFileSaveSelAsSnippet.Visible = true;

				this.miFileSep1.Visible = true;
				this.miFileSep2.Visible = true;
		
				this.miToolsOptions.Visible = true;
				this.miToolsSep2.Visible = true;

				this.tmiSnippet.Visible = true;
			}
			else
			{
				// Snippet Mode

				this.miFileNew.Visible = false;
				this.miFileOpen.Visible = false;
				this.miFileOpenSource.Visible = false;
				this.miFileSaveSource.Visible = false;
				this.miFileSaveAsSnippet.Visible = false;
				this.miFileSaveSelAsSnippet.Visible = false;

				this.miFileSep1.Visible = false;
				this.miFileSep2.Visible = false;
		
				this.miToolsOptions.Visible = false;
				this.miToolsSep2.Visible = false;

				this.tmiSnippet.Visible = false;
			}

			this.Editor_EnableSnippets(this.bDocumentMode);
		}

		/// <summary>
		/// Recomputes the enabled state of every command from three facts: whether there is text,
		/// whether something is selected, and whether the clipboard holds text. A read-only storage
		/// also disables the text area itself.
		/// </summary>
		private void UpdateGUI()
		{
			bool bContent = this.tecSource.Text.Length > 0;
			bool bSelected = this.tecSource.ActiveTextAreaControl.TextArea.SelectionManager.HasSomethingSelected;
			bool bClipboard = Clipboard.ContainsText();
			bool bReadOnly = false;

			if (this.ssCurrent != null)
			{
				bReadOnly = this.ssCurrent.ReadOnly;
			}

			// A read-only storage makes the text area unable to take input, on top of the disabled
			// menu items below.
			this.tecSource.ActiveTextAreaControl.TextArea.Enabled = !bReadOnly;

			// File Menu

			this.miFileExit.Enabled = true;
			this.miFileNew.Enabled = true;
			this.miFileOpen.Enabled = true;
			this.miFileOpenSource.Enabled = true;
			this.miFilePageSetup.Enabled = true;
			this.miFilePrint.Enabled = bContent;
			this.miFilePrintPreview.Enabled = bContent;
			this.miFileSave.Enabled = bContent && !bReadOnly;
			this.miFileSaveAs.Enabled = bContent;
			this.miFileSaveAsSnippet.Enabled = bContent;
			this.miFileSaveSelAsSnippet.Enabled = bSelected;
			this.miFileSaveSource.Enabled = bContent && !bReadOnly;
			

			// Edit Menu
            
			this.miEditCut.Enabled = (!bReadOnly) && bSelected;
			this.miEditCopy.Enabled = bSelected;
			this.miEditCopyAll.Enabled = bContent;
			this.miEditCopyFormatted.Enabled = bSelected;
			this.miEditPaste.Enabled = (!bReadOnly) && bClipboard;

			this.miEditUndo.Enabled = this.tecSource.Document.UndoStack.CanUndo;
			this.miEditRedo.Enabled = this.tecSource.Document.UndoStack.CanRedo;

			this.miEditCaseCapitalise.Enabled = (!bReadOnly) && bSelected;
			this.miEditCaseLower.Enabled = (!bReadOnly) && bSelected;
			this.miEditCaseUpper.Enabled = (!bReadOnly) && bSelected;
			this.miEditComment.Enabled = (!bReadOnly) && bContent;
			this.miEditUnComment.Enabled = (!bReadOnly) && bContent;
			this.miEditFind.Enabled = bContent;
			this.miEditFindNext.Enabled = bContent;
			this.miEditReplace.Enabled = (!bReadOnly) && bContent;
			this.miEditIndentDec.Enabled = (!bReadOnly) && bContent;
			this.miEditIndentInc.Enabled = (!bReadOnly) && bContent;
			this.miEditSelectAll.Enabled = bContent;
			this.miEditWhiteSpace.Enabled = true;

			// Insert Menu

			this.miInsertField.Enabled = !bReadOnly;
			this.miInsertText.Enabled = !bReadOnly;
			this.miInsertFieldBlock.Enabled = (!bReadOnly) && bContent;

			// Tools Menu

			this.miToolsCheck.Enabled = (!bReadOnly) && bContent;
			this.miToolsCheckSelect.Enabled = (!bReadOnly) && bContent;
			this.miToolsFormat.Enabled = (!bReadOnly) && bContent;
			this.miToolsRemComments.Enabled = (!bReadOnly) && bSelected;
			this.miToolsRenumTemps.Enabled = (!bReadOnly) && bContent;
			this.miToolsOptions.Enabled = true;

			this.miHelpAbout.Enabled = true;
			
			// Document Menu

			this.cmDocCaseCapitalise.Enabled = (!bReadOnly) && bSelected;
			this.cmDocCaseLower.Enabled = (!bReadOnly) && bSelected;
			this.cmDocCaseUpper.Enabled = (!bReadOnly) && bSelected;
			this.cmDocumentCopy.Enabled = bSelected;
			this.cmDocumentCut.Enabled = (!bReadOnly) && bSelected;
			this.cmDocumentPaste.Enabled = (!bReadOnly) && bClipboard;
			this.cmDocumentCopyAll.Enabled = bContent;
			this.cmDocumentSelectAll.Enabled = bContent;
			this.cmDocumentChangeCase.Enabled = (!bReadOnly) && bSelected;

			this.cmDocumentInsertText.Enabled = (!bReadOnly);
			this.cmDocumentInsertField.Enabled = (!bReadOnly);
			
			// Toolbar

			this.tbbCut.Enabled = this.miEditCut.Enabled;
			this.tbbCopy.Enabled = this.miEditCopy.Enabled;
			this.tbbPaste.Enabled = this.miEditPaste.Enabled;
			this.tbbUndo.Enabled = this.miEditUndo.Enabled;
			this.tbbRedo.Enabled = this.miEditRedo.Enabled;

			this.tbbFormat.Enabled = (!bReadOnly) && bContent;
			this.tbbIndent.Enabled = (!bReadOnly) && bContent;
			this.tbbOutdent.Enabled = (!bReadOnly) && bContent;
			this.tbbComment.Enabled = (!bReadOnly) && bContent;
			this.tbbUnComment.Enabled = (!bReadOnly) && bContent;
			this.tbbOpenFile.Enabled = true;
			this.tbbOpenSource.Enabled = true;
			this.tbbPrint.Enabled = bContent;
			this.tbbSave.Enabled = bContent && !bReadOnly;
			this.tbbWhitespace.Enabled = true;

			// Update Toolbar

			this.tbbSPCheck.Enabled = true;
			this.tbbSPClear.Enabled = true;
			this.tbbSPCopy.Enabled = true;
			this.tbbSPNext.Enabled = true;
			this.tbbSPPrev.Enabled = true;
		}
		
		/// <summary>
		/// Turns a tick change in the parts tree into a highlight refresh. The expression is
		/// discarded only for the side that changed: commands when the node is the Commands root or
		/// one of its children, fields otherwise. Error ticks are read directly by
		/// Highlight_Update.
		/// </summary>
		private void tvScriptParts_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (!this.bInRootHighlight)
			{
				if (e.Node.Parent == null)
				{
					// Raised before the children are ticked, because each child's change raises
					// AfterCheck again and must fall through the guard.
					this.bInRootHighlight = true;
					this.Highlight_CheckAll(e.Node,e.Node.Checked);
					e.Node.Expand();
				}

				// Error nodes also land in the else branch; rebuilding the field expression then
				// is harmless, since it only reflects field ticks.
				if ((e.Node == this.tnCommands) || (e.Node.Parent == this.tnCommands))
				{
					this.reHighlightCommands = null;
				}
				else
				{
					this.reHighlightFields = null;
				}

				Highlight_Update();
				this.bInRootHighlight = false;
			}
		}
		#endregion

		#region SearchReplaceDialog Event Handlers

		/// <summary>
		/// Restores saved search settings, then picks the scope. A selection spanning more than one
		/// line break becomes the search scope; otherwise the word at the caret, or the selected
		/// text, is proposed and the whole document is searched.
		/// </summary>
		private void srdSearchReplace_DialogOpened(object sender, System.EventArgs e)
		{		
			bool bScopeUpdated = false;
            CommonStorage.SearchReplace_LoadSettings(ExecutionContext.Current.UserSettings,"SearchReplace",this.srdSearchReplace,true);

			if (this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
			{
				ICSharpCode.TextEditor.Document.ISelection sSelection = this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection[0];

				// Example: a three-line selection holds two breaks and gives Selection scope; a
				// single selected word gives Document scope with that word in FindWhat.
				if (Format.LineBreak.Matches(sSelection.SelectedText).Count > 1)
				{
					this.srdSearchReplace.SearchScope = SearchReplace.Scope.Selection;
					nSRScopeOffset = this.Document_GetSelectionPosition();
					nSRScopeLength = this.Document_GetSelectionSize();

					bScopeUpdated = true;
				}
			}
			
			if (!bScopeUpdated)
			{
				// Got to set something that does not get included when a 
				// word breaks, otherwise we will end up selecting the wrong word.

				char[] acExtras = "_".ToCharArray();
				this.srdSearchReplace.FindWhat = this.Document_GetCurrentWord(acExtras,acExtras);
			
				this.srdSearchReplace.SearchScope = SearchReplace.Scope.Document;
			}
		}

		private void srdSearchReplace_DialogClosed(object sender, System.EventArgs e)
		{
            CommonStorage.SearchReplace_SaveSettings(ExecutionContext.Current.UserSettings,"SearchReplace",this.srdSearchReplace,true);
		}

		/// <summary>
		/// Performs Find, Replace or Replace All for the dialog, then reports "not found" or the
		/// replacement count and hands focus back to the dialog.
		/// </summary>
		private void srdSearchReplace_SearchAction(object sender, SearchReplace.SearchActionEventArgs saeaArguments)
		{
			bool bNotFound = false;
			this.nReplaceCount = 0;

			switch (saeaArguments.SearchAction)
			{
				case SearchReplace.SearchActionEventArgs.Action.Find:
				
					Regex reFind;
                    Match mTest;
					// Searches start at the selection start, or at the caret when nothing is
					// selected.
					int nTestPos = this.Document_GetSelectionPosition();
                    int nTestOffset, nTestLength;

					if (this.srdSearchReplace.SearchDirection == SearchReplace.Direction.Forward)
					{						
						if (this.Document_GetSelectionSize() > 0)
						{				
							// Moving one past the start of a non-empty selection stops a forward
							// search from finding the current match again.
							nTestPos++;
						}
					}

					if (this.srdSearchReplace.SearchScope == SearchReplace.Scope.Selection)
					{
						// Clamps the start into the scope range; for example, with scope 100 to
						// 160 and the caret at 30, the search starts at 100.
						nTestPos = Math.Max(nTestPos,nSRScopeOffset);
						nTestPos = Math.Min(nTestPos,nSRScopeOffset + this.nSRScopeLength);
						
						if (this.srdSearchReplace.SearchDirection == SearchReplace.Direction.Forward)
						{		
							nTestOffset = nTestPos;
							// Forward searches run from the start to the end of the scope;
							// backward searches cover the scope start up to the start position.
							nTestLength = (nSRScopeOffset + this.nSRScopeLength) - nTestPos;
						}
						else
						{
							nTestOffset = nSRScopeOffset;
							nTestLength = nTestPos - nSRScopeOffset;
						}
					}
					else
					{
						if (this.srdSearchReplace.SearchDirection == SearchReplace.Direction.Forward)
						{
							nTestOffset = nTestPos;
							nTestLength = this.tecSource.Text.Length - nTestPos;
						}
						else
						{
							nTestOffset = 0;
							nTestLength = nTestPos;
						}
					}

					reFind = this.srdSearchReplace.GetSearchRegex();
					// Searches only the computed substring range; which match a backward search
					// returns depends on the options GetSearchRegex builds.
					mTest = reFind.Match(this.tecSource.Text,nTestOffset,nTestLength);

					if (mTest.Success)
					{
						// A zero-length match is treated as not found, so patterns that can match
						// nothing never select an empty range.
						if (mTest.Length > 0)
						{
							// Holds the scope while the found text is selected, so the scope is
							// not shrunk to the match.
							this.bHoldScopeUpdate = true;	
							Document_SetSelection(mTest.Index,mTest.Length);
							this.bHoldScopeUpdate = false;
						}
						else
						{
							bNotFound = true;
						}
					}
					else
					{
						bNotFound = true;
					}
					break;

				case SearchReplace.SearchActionEventArgs.Action.Replace:

					// Replace acts on the current selection, normally the last match found; with
					// nothing selected it does nothing and reports nothing.
					int nReplaceLength = this.Document_GetSelectionSize();

					if (nReplaceLength > 0)
					{
						this.bHoldScopeUpdate = true;
						this.Document_InsertText(this.srdSearchReplace.ReplaceWithExp);						

						if (this.srdSearchReplace.SearchScope == SearchReplace.Scope.Selection)
						{					
							// Keeps the scope end in place as the text length changes; for
							// example, scope length 100, replacing 5 characters with 8, gives 103.
							this.nSRScopeLength += (this.srdSearchReplace.ReplaceWithExp.Length - nReplaceLength);
						}

						this.bHoldScopeUpdate = false;
					}
					break;

				case SearchReplace.SearchActionEventArgs.Action.Replace_All:
					
					// Replace All reports "not found" when the replacement leaves the text
					// unchanged, since Document_UpdateText then returns false. ReplaceCallback
					// counts each match for the summary message.
					Regex reReplace = this.srdSearchReplace.GetSearchRegex();

					// Test for document scope replacement

					if (this.srdSearchReplace.SearchScope == SearchReplace.Scope.Selection)
					{
						// Select appropriate text

						string strInsert = reReplace.Replace(this.tecSource.Document.GetText(this.nSRScopeOffset,this.nSRScopeLength),new MatchEvaluator(this.ReplaceCallback));
						// Only the scope text is rewritten; it is then reselected, and the new
						// selection becomes the scope for further actions.
						if (this.Document_UpdateText(this.nSRScopeOffset,this.nSRScopeLength,strInsert))
						{
							this.Document_SetSelection(this.nSRScopeOffset,strInsert.Length);

							this.nSRScopeOffset = this.Document_GetSelectionPosition();
							this.nSRScopeLength = this.Document_GetSelectionSize();
						}
						else
						{
							bNotFound = true;
						}
					}
					else
					{
						// Otherwise replace across the whole document

						bNotFound = ! this.Document_UpdateAllText(reReplace.Replace(this.tecSource.Text,new MatchEvaluator(this.ReplaceCallback)));
					}
					break;				
			}

			// Show results

			if (bNotFound)
			{
				// Reports the text searched for, not the regex built from it.
				MessageBox.Show(this,"The text '" + this.srdSearchReplace.FindWhat + "' was not found.","VisualFiles Script Editor Message",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.srdSearchReplace.Activate();
			}
			
			if (this.nReplaceCount > 0)
			{
				MessageBox.Show(this,nReplaceCount.ToString() + " instances of '" + this.srdSearchReplace.FindWhat + "' replaced with '" + this.srdSearchReplace.ReplaceWith + "'.","VisualFiles Script Editor Message",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
				this.srdSearchReplace.Activate();
			}
		}

		/// <summary>
		/// Called once per match by Regex.Replace, and counts every replacement made.
		/// </summary>
		private string ReplaceCallback(Match m)
		{
			// Count replacements

			this.nReplaceCount++;
			return this.srdSearchReplace.ReplaceWithExp;
		}

		#endregion

		/// <summary>
		/// Inserts the snippet the panel executed, reusing the same path as the Snippet menu's
		/// Insert command.
		/// </summary>
		private void cntrlSnippets_Executed(Control_Snippets.SnippetEventArgs saeaArguments)
		{
			this.Snippet_Insert(saeaArguments.FullPath);
		}

		/// <summary>
		/// F1 in the editor opens the configured help file at the keyword under the caret; without
		/// that file the event is left unhandled for default processing.
		/// </summary>
		private void tecSource_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			string strHelpFile = ExecutionContext.Current.AppSettings.GetValue<string>("Integration\\HelpFile",string.Empty);
			bool bHelpKeyPrefix = ExecutionContext.Current.AppSettings.GetValue<bool>("Integration\\HelpKeywordPrefix",true);

			if (File.Exists(strHelpFile))
			{
				char[] acAllExtras;
				char[] acRealExtras = "_-".ToCharArray();

				// With the prefix option on, ':' and '&' may lead the word as well as '_' and '-',
				// so a command keeps its prefix in the lookup; only '_' and '-' may follow it.
				if (bHelpKeyPrefix)
				{
					acAllExtras = "_-:&".ToCharArray();
				}
				else
				{
					acAllExtras = acRealExtras;
				}

				Help.ShowHelp(this,strHelpFile,HelpNavigator.KeywordIndex,this.Document_GetCurrentWord(acAllExtras,acRealExtras));

				hlpevent.Handled = true;
			}
		}

		#endregion

		#region Editor Method

		/// <summary>
		/// Offers to save unsaved changes, then loads a file chosen in the open dialog; cancelling
		/// either dialog leaves the current document in place.
		/// </summary>
		private void Editor_Open()
		{
			DialogResult drCheck = this.Window_SaveCheck();
				
			if (drCheck != DialogResult.Cancel)
			{
				// Handle Save & Cancel

				if (drCheck == DialogResult.Yes)
				{
					this.Editor_Save();
				}

				// Get open filename

				if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					this.ssCurrent = new SS_FileSystem(openFileDialog.FileName);
					this.Editor_LoadSource();
				}
			}
		}

		/// <summary>
		/// Writes back to the current storage when its destination exists; otherwise, including
		/// when there is no storage, it falls through to Save As.
		/// </summary>
		private void Editor_Save()
		{
			bool bSaved = false;

			if (this.ssCurrent != null)
			{
				if (this.ssCurrent.DestinationExists())
				{
					// Got source to save back to

					this.Editor_SaveSource();

					bSaved = true;
				}
			}
			
			if (!bSaved)
			{
				// Do save as...

				this.Editor_SaveAs();
			}
		}

		/// <summary>
		/// Asks for a target (the snippet save dialog in snippet mode, the file dialog in document
		/// mode), then makes the target the current storage and saves into it.
		/// </summary>
		private void Editor_SaveAs()
		{
			string strFilename = string.Empty;

			if (!this.bDocumentMode)
			{
				// Snippet Mode

				Form_SaveSnippet frmSaveSnippet = new Form_SaveSnippet();

				// Personal snippets come first, followed by the locations listed in user settings.
				frmSaveSnippet.SnippetLocations.Add("My Snippets",this.Snippet_PersonalLocation());
				SettingStorage.SnippetLocations_Load(ExecutionContext.Current.UserSettings,"Snippets",frmSaveSnippet.SnippetLocations);

				if (frmSaveSnippet.ShowDialog(this) == DialogResult.OK)
				{
					strFilename = frmSaveSnippet.FileName;
				}
			
				frmSaveSnippet.Dispose();
			}
			else
			{
				// Document Mode

				saveFileDialog.FileName = this.Document_GetName();

				// The file dialog is pre-filled with the current storage name.
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					strFilename = saveFileDialog.FileName;
				}
			}

			// An empty name means the dialog was cancelled, and the storage is left unchanged.
			if (strFilename.Length > 0)
			{  
				// OK button pushed

				this.ssCurrent = new SS_FileSystem(strFilename);
				this.Editor_SaveSource();
			}
		}

		/// <summary>
		/// Like Editor_Open, but the new storage is picked from the source picker.
		/// </summary>
		private void Editor_OpenWindow()
		{	
			DialogResult drCheck = this.Window_SaveCheck();
				
			if (drCheck != DialogResult.Cancel)
			{
				// Handle Save & Cancel

				if (drCheck == DialogResult.Yes)
				{
					this.Editor_Save();
				}

				// Get open from source

				OpenSourceDialog osSelection = new OpenSourceDialog();
					
				if (osSelection.ShowSelection(this,true) == System.Windows.Forms.DialogResult.OK)
				{
					this.ssCurrent = osSelection.Selected;
					this.Editor_LoadSource();
				}
			}
		}

		private void Editor_SaveWindow()
		{   
			// Get source from source

			OpenSourceDialog osSelection = new OpenSourceDialog();
					
			// The false flag asks the picker for a save target, where opening passes true.
			if (osSelection.ShowSelection(this,false) == System.Windows.Forms.DialogResult.OK)
			{
				this.ssCurrent = osSelection.Selected;
				this.Editor_SaveSource();
			}
		}

		/// <summary>
		/// Replaces the text with the storage content and marks the document clean. The change
		/// count is reset after the text update because that update itself raises DocumentChanged.
		/// </summary>
		private void Editor_LoadSource()
		{
			if (this.ssCurrent != null)
			{   
				this.tecSource.BeginUpdate();

				// Line endings are repaired before the text is set; Form_Main_Activated applies
				// the same repair, so the digests it compares stay consistent.
				this.Document_UpdateAllText(Format.RepairCRFormat(this.ssCurrent.Load()));
				
				this.tecSource.ActiveTextAreaControl.ScrollTo(0);

				this.strSourceDigest = Identifier.CreateMD5Hash(this.tecSource.Text,true);
				this.nChangeCount = 0;
				// Clearing the undo stack keeps undo from stepping back past the load into the
				// previous document.
				this.tecSource.Document.UndoStack.ClearAll();

				// Called after the count reset, so the title shows no star.
				this.Window_SetName(this.ssCurrent.Name);

				this.tecSource.EndUpdate();

				// Runs the checker so the parts tree matches the newly loaded text.
				this.Editor_Check();
			}
		}

		/// <summary>
		/// Saves the text to the current storage and, on success, records the digest and clears the
		/// dirty state. On failure it only shows the error, leaving nChangeCount nonzero;
		/// Form_Main_Closing relies on this to keep the window open.
		/// </summary>
		private void Editor_SaveSource()
		{
			if (this.ssCurrent != null)
			{
				try
				{
					this.ssCurrent.Save(this.tecSource.Text);				

					this.strSourceDigest = Identifier.CreateMD5Hash(this.tecSource.Text,true);
					this.nChangeCount = 0;

					this.Window_SetName(this.ssCurrent.Name);
				}

				catch (Exception exNewException)
				{
					MessageBox.Show(this,"The following error occurred saving the script:\n\n" + exNewException.Message,"VisualFiles Script Editor Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}
		
		/// <summary>
		/// File-based storages, and a missing storage, go through Editor_Save, which can fall back
		/// to Save As; other storages are written back directly.
		/// </summary>
		private void Editor_SaveLast()
		{			
			bool bLastSource = true;
			if (this.ssCurrent != null)
			{
				bLastSource = this.ssCurrent is SS_FileSystem;
			}
			
			if (bLastSource)
			{
				this.Editor_Save();
			}
			else
			{
				this.Editor_SaveSource();
			}
		}

		/// <summary>
		/// Loads stored print settings, shows the print dialog, and prints on OK; print errors are
		/// shown rather than thrown.
		/// </summary>
		private void Editor_Print()
		{
			CommonStorage.Printing_LoadSettings(ExecutionContext.Current.AppSettings,"Printing",this.tecSource.PrintDocument);

			this.printDialog.Document = this.tecSource.PrintDocument;
            this.printDialog.Document.DocumentName = "VisualFiles Script - " + this.strDocumentName;
			
			ScriptPrintDocument spdTemp = new ScriptPrintDocument(this.tecSource.PrintDocument);
			spdTemp.DocumentName = this.strDocumentName;
			spdTemp.CompanyName = "www.welmelio.eu";
			
			if( printDialog.ShowDialog(this) == DialogResult.OK ) 
			{
				try
				{
					printDialog.Document.Print();
				}
				catch (Exception exText)
				{
					MessageBox.Show(this,"The following error occured whilst printing: " + exText.ToString() + ".","VisualFiles Script Editor Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Indents the whole lines under the selection or caret and reselects the result, so the
		/// command can be repeated on the same block.
		/// </summary>
		private void Editor_Indent()
		{
			int nOffset, nLength;
			string strIndented;

			this.Document_GetCurrentWholeLines(out nOffset,out nLength);
			strIndented = Format.BlockIndent(this.tecSource.Document.GetText(nOffset,nLength));			
			this.Document_UpdateText(nOffset,nLength,strIndented);
			this.Document_SetSelection(nOffset,strIndented.Length);
		}

		/// <summary>
		/// Mirror of Editor_Indent using Format.BlockOutdent.
		/// </summary>
		private void Editor_Outdent()
		{
			int nOffset, nLength;
			string strOutdented;

			this.Document_GetCurrentWholeLines(out nOffset,out nLength);
			strOutdented = Format.BlockOutdent(this.tecSource.Document.GetText(nOffset,nLength));			
			this.Document_UpdateText(nOffset,nLength,strOutdented);
			this.Document_SetSelection(nOffset,strOutdented.Length);
		}

		/// <summary>
		/// Comments out the whole lines under the selection or caret and reselects them.
		/// </summary>
		private void Editor_Comment()
		{
			int nOffset, nLength;
			string strCommented;

			this.Document_GetCurrentWholeLines(out nOffset,out nLength);
			strCommented = ScriptParser.CommentOut(this.tecSource.Document.GetText(nOffset,nLength));
			this.Document_UpdateText(nOffset,nLength,strCommented);
			this.Document_SetSelection(nOffset,strCommented.Length);
		}

		/// <summary>
		/// Mirror of Editor_Comment using ScriptParser.UncommentOut.
		/// </summary>
		private void Editor_UnComment()
		{
			int nOffset, nLength;
			string strUncommented;

			this.Document_GetCurrentWholeLines(out nOffset,out nLength);
			strUncommented = ScriptParser.UncommentOut(this.tecSource.Document.GetText(nOffset,nLength));
			this.Document_UpdateText(nOffset,nLength,strUncommented);
			this.Document_SetSelection(nOffset,strUncommented.Length);
		}

		/// <summary>
		/// Rebuilds the parts tree from a fresh check and keeps the user's ticks. Each new node's
		/// tick is taken from the highlight expression that is still compiled from the old ticks;
		/// the expressions are then discarded and rebuilt.
		/// </summary>
		private void Editor_Check()
		{ 
			ScriptChecker scCheck = new ScriptChecker();
			scCheck.ProcessScript(this.tecSource.Text);

			// The tree is cleared only after the new check has run, with roots left expanded and
			// ticked because false is passed.
			this.Editor_Clear(false);

			ScriptChecker.Error[] ceErrors = scCheck.GetErrors();
			TreeNode tnNewNode;

			foreach (ScriptChecker.Error erError in ceErrors)
			{
				tnNewNode = new TreeNode(erError.Description);
				tnNewNode.Tag = erError;

				this.tnErrors.Nodes.Add(tnNewNode);
			}

			if (ceErrors.Length > 0)
			{
				this.tnErrors.Expand();
			}

			foreach (string strCommand in scCheck.GetCommands())
			{
				tnNewNode = new TreeNode(strCommand);
				if (this.nCountCommands > 0)
				{
					// The trailing space satisfies the expression's closing (?=\W) lookahead, so a
					// whole command such as "&SET " matches.
					tnNewNode.Checked = this.reHighlightCommands.IsMatch("&" + strCommand + " ");
				}
				this.tnCommands.Nodes.Add(tnNewNode);
			}

			foreach (string strRef in scCheck.GetReferences())
			{
				tnNewNode = new TreeNode(strRef);
				if (this.nCountFields > 0)
				{
					// Spaces on both sides satisfy the field expression's lookbehind and
					// lookahead.
					tnNewNode.Checked = this.reHighlightFields.IsMatch(" " + strRef + " ");
				}
				this.tnReferences.Nodes.Add(tnNewNode);
			}

			ScriptField sfNew;

			for (int i = 0; i < scCheck.Fields.Count; i++)
			{
				sfNew = scCheck.Fields[i];
				tnNewNode = new TreeNode(sfNew.ToString());
				if (this.nCountFields > 0)
				{
					tnNewNode.Checked = this.reHighlightFields.IsMatch(" " + sfNew.ToString() + " ");
				}

				// Import and parameter fields go under Parameter Fields, local, session and global
				// temporaries under Temporary Fields, and anything else under Data Fields.
				switch (sfNew.VFType)
				{
					case ScriptField.Orientation.Import:
					case ScriptField.Orientation.ParamInput:
					case ScriptField.Orientation.ParamOutput:
						this.tnFieldsParam.Nodes.Add(tnNewNode);
						break;
					case ScriptField.Orientation.TemporaryLocal:
					case ScriptField.Orientation.TemporarySession:
					case ScriptField.Orientation.TemporaryGlobal:
						this.tnFieldsTemp.Nodes.Add(tnNewNode);
						break;
					default:
						this.tnFieldsData.Nodes.Add(tnNewNode);
						break;
				}
			}

			// Update Highlighting

			this.reHighlightCommands = null;
			// Nulled after the nodes are rebuilt, so the next colouring pass compiles from the new
			// tree.
			this.reHighlightFields = null;

			this.Highlight_Update();
		}

		/// <summary>
		/// Empties every category. With bUpdate true it also collapses the roots, unticks them and
		/// redraws without markers; Editor_Check passes false to keep the user's view.
		/// </summary>
		private void Editor_Clear(bool bUpdate)
		{
			this.tnErrors.Collapse();
			this.tnErrors.Nodes.Clear();

			this.tnCommands.Nodes.Clear();
			this.tnReferences.Nodes.Clear();
			this.tnFieldsData.Nodes.Clear();
			this.tnFieldsParam.Nodes.Clear();
			this.tnFieldsTemp.Nodes.Clear();

			if (bUpdate)
			{
				this.tnCommands.Collapse();
				this.tnReferences.Collapse();
				this.tnFieldsData.Collapse();
				this.tnFieldsParam.Collapse();
				this.tnFieldsTemp.Collapse();

				this.tnErrors.Checked = false;
				this.tnCommands.Checked = false;
				this.tnReferences.Checked = false;
				this.tnFieldsData.Checked = false;
				this.tnFieldsParam.Checked = false;
				this.tnFieldsTemp.Checked = false;

				this.Highlight_Update();
			}
		}

		/// <summary>
		/// Reformats the whole text, then redraws markers because their offsets no longer fit the
		/// new text.
		/// </summary>
		private void Editor_Format()
		{
			ScriptFormater scFormat = new ScriptFormater();
			scFormat.ProcessScript(this.tecSource.Text);
			this.Document_UpdateAllText(scFormat.Processed);

			this.Highlight_Update();
		}

		/// <summary>
		/// EOL-marker visibility is the single value the toggle, the saved setting and
		/// Editor_WhiteSpaceVisible all read.
		/// </summary>
		private void Editor_ToggleWhitespace()
		{
			this.Editor_SetWhiteSpace(!this.tecSource.ShowEOLMarkers);
		}

		/// <summary>
		/// Sets all three marker kinds together and keeps the menu item's and toolbar button's
		/// check marks in step.
		/// </summary>
		private void Editor_SetWhiteSpace(bool bSet)
		{
			this.tecSource.ShowEOLMarkers = bSet;
			this.tecSource.ShowSpaces = bSet;
			this.tecSource.ShowTabs = bSet;	
	
			this.miEditWhiteSpace.Checked = bSet;
			this.tbbWhitespace.Checked = bSet;
		}

		private bool Editor_WhiteSpaceVisible()
		{
			return this.tecSource.ShowEOLMarkers;
		}

		/// <summary>
		/// Document mode shows the snippet panel and rebuilds its locations, personal folder first,
		/// then the user's extra locations. Snippet mode hides the panel and switches the window
		/// icon.
		/// </summary>
		private void Editor_EnableSnippets(bool bEnable)
		{
			if (bEnable)
			{
				// Document mode normally Seashell

				this.tvScriptParts.BackColor = Color.SeaShell;
				this.cntrlSnippets.BackColor = Color.SeaShell;

				this.spltrHorizontal.Visible = true;
				this.cntrlSnippets.Visible = true;

				this.cntrlSnippets.SnippetLocations.Clear();
				this.cntrlSnippets.SnippetLocations.Add("My Snippets",this.Snippet_PersonalLocation());
				SettingStorage.SnippetLocations_Load(ExecutionContext.Current.UserSettings,"Snippets",this.cntrlSnippets.SnippetLocations);
			}
			else
			{
				// Snippet mode normally LightYellow

				this.tvScriptParts.BackColor = Color.LightYellow;
				this.cntrlSnippets.BackColor = Color.LightYellow;

				this.spltrHorizontal.Visible = false;
				this.cntrlSnippets.Visible = false;
				this.Icon = Properties.Resource.Snippet;				
			}
		}
		
		#endregion

		#region Document Methods

		private string Document_GetName()
		{
			// Used for file-missing-dialog defaults

			if (ssCurrent != null)
			{
				return this.ssCurrent.Name;
			}

			return string.Empty;
		}

		/// <summary>
		/// Inserts plain text: quoted inside an instruction, bare inside a string or anywhere else.
		/// </summary>
		private void Document_InsertString(string strInsert)
		{
			switch (this.Document_CheckContext())
			{
				case ScriptParser.ScriptContext.Instruction:
					this.Document_InsertText("\"" + strInsert + "\"");					
					break;
				case ScriptParser.ScriptContext.String:
				default:
					this.Document_InsertText(strInsert);
					break;
			}
		}

		/// <summary>
		/// Inserts text that must become a string: bare inside a string, quoted in an instruction,
		/// and otherwise as a bracketed string such as ["&lt;TAB&gt;"].
		/// </summary>
		private void Document_InsertTextField(string strInsert)
		{
			switch (this.Document_CheckContext())
			{
				case ScriptParser.ScriptContext.String:
					this.Document_InsertText(strInsert);
					break;
				case ScriptParser.ScriptContext.Instruction:
					this.Document_InsertText("\"" + strInsert + "\"");					
					break;
				default:
					this.Document_InsertText("[\"" + strInsert + "\"]");					
					break;
			}
		}

		/// <summary>
		/// Inserts a field reference. Inside a string it closes the string, concatenates the field
		/// and reopens the string, e.g. " + Date + "; inside an instruction it goes in bare;
		/// elsewhere it is wrapped as [Date].
		/// </summary>
		private void Document_InsertField(string strInsert)
		{
			switch (this.Document_CheckContext())
			{
				case ScriptParser.ScriptContext.String:
					this.Document_InsertText("\" + " + strInsert + " + \"");
					break;
				case ScriptParser.ScriptContext.Instruction:
					this.Document_InsertText(strInsert);
					break;
				default:
					this.Document_InsertText("[" + strInsert + "]");					
					break;
			}	
		}

		/// <summary>
		/// InsertString replaces any selection with the text, which the case commands and Replace
		/// depend on.
		/// </summary>
		private void Document_InsertText(string strText)
		{
			this.tecSource.ActiveTextAreaControl.TextArea.InsertString(strText);
		}

		/// <summary>
		/// Replaces a range only when the new text differs. An identical replacement is skipped, so
		/// it adds no undo step, no DocumentChanged and no change count. The return value tells
		/// callers whether anything changed.
		/// </summary>
		private bool Document_UpdateText(int nOffset, int nLength, string strText)
		{	
			bool bUpdateSource = true;

			// Equal lengths with an ordinal, case-sensitive comparison of the range means no
			// change.
			if ((nLength == strText.Length) && (string.Compare(this.tecSource.Text,nOffset,strText,0,nLength,false) == 0))
			{
				bUpdateSource = false;
			}

			if (bUpdateSource)
			{				
				this.tecSource.Document.Replace(nOffset,nLength,strText);
			}

			return bUpdateSource;
		}

		private bool Document_UpdateAllText(string strText)
		{
			return this.Document_UpdateText(0,this.tecSource.Text.Length,strText);
		}

		/// <summary>
		/// The context is judged from the character just before the selection start, or just before
		/// the caret when nothing is selected.
		/// </summary>
		private ScriptParser.ScriptContext Document_CheckContext()
		{
			if (this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
			{
				ICSharpCode.TextEditor.Document.ISelection sSelection = this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection[0];

				return ScriptParser.DetectContext(this.tecSource.Document.TextContent,sSelection.Offset - 1);
			}
			else
			{
				return ScriptParser.DetectContext(this.tecSource.Document.TextContent,this.tecSource.ActiveTextAreaControl.Caret.Offset - 1);				
			}
		}

		private void Document_GetCurrentWholeLines(out int nOffset, out int nLength)
		{
			int nLine1, nLine2;

			if (this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
			{
				ICSharpCode.TextEditor.Document.ISelection sSelection = this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection[0];
				nLine1 = this.tecSource.Document.GetLineNumberForOffset(sSelection.Offset);
				nLine2 = this.tecSource.Document.GetLineNumberForOffset(sSelection.Offset + sSelection.Length);
			}
			else
			{
				nLine1 = this.tecSource.ActiveTextAreaControl.Caret.Line;
				nLine2 = this.tecSource.ActiveTextAreaControl.Caret.Line;
			}
						
			nOffset = this.tecSource.Document.GetLineSegment(nLine1).Offset;
			// The end uses the last line's text length, so the range stops before that line's
			// delimiter.
			nLength = this.tecSource.Document.GetLineSegment(nLine2).Offset + this.tecSource.Document.GetLineSegment(nLine2).Length - nOffset;
		}

		/// <summary>
		/// Start of the first selection, or the caret offset when nothing is selected.
		/// </summary>
		private int Document_GetSelectionPosition()
		{
			int nPosition;
			
			if (this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
			{
				ICSharpCode.TextEditor.Document.ISelection sSelection = this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection[0];
				nPosition = sSelection.Offset;
			}
			else
			{
				nPosition = this.tecSource.ActiveTextAreaControl.Caret.Offset;
			}

			return nPosition;
		}

		/// <summary>
		/// Length of the first selection; zero when nothing is selected.
		/// </summary>
		private int Document_GetSelectionSize()
		{
			int nSize = 0;

			if (this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
			{
				ICSharpCode.TextEditor.Document.ISelection sSelection = this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection[0];
				nSize = sSelection.Length;
			}

			return nSize;
		}

		/// <summary>
		/// Returns the selected text if any; otherwise the word around the caret, where the two
		/// character sets widen what counts as a word before and after it.
		/// </summary>
		private string Document_GetCurrentWord(char[] acPreExtras, char[] acPostExtras)
		{
			if (this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection.Count > 0)
			{
				return this.tecSource.ActiveTextAreaControl.SelectionManager.SelectionCollection[0].SelectedText;
			}
			else
			{
				return Format.ExtractWord(this.tecSource.Text,this.tecSource.ActiveTextAreaControl.Caret.Offset,acPreExtras,acPostExtras);
			}
		}

		/// <summary>
		/// Selects a range by offset and puts the caret at its end; a length of zero just moves the
		/// caret there.
		/// </summary>
		private void Document_SetSelection(int nOffset, int nLength)
		{
			Point fnStart = this.tecSource.Document.OffsetToPosition(nOffset);
			Point fnEnd = this.tecSource.Document.OffsetToPosition(nOffset + nLength);

			this.tecSource.ActiveTextAreaControl.SelectionManager.SetSelection(fnStart,fnEnd);
			this.tecSource.ActiveTextAreaControl.Caret.Position = fnEnd;			
		}

		/// <summary>
		/// Runs a fresh check and finds the highest index among fields of the requested kind; a
		/// field whose Index throws FormatException is skipped.
		/// </summary>
		private int Document_GetTopField(ScriptField.Orientation ftNeeded)
		{
			ScriptChecker scCheck = new ScriptChecker();
			ScriptField sfTemp;

			int nTopField = 0;

			scCheck.ProcessScript(this.tecSource.Text);

			for (int i = 0; i < scCheck.Fields.Count; i++)
			{
				sfTemp = scCheck.Fields[i];

				if (sfTemp.VFType == ftNeeded)
				{
					try
					{
						if (sfTemp.Index > nTopField)
						{
							nTopField = sfTemp.Index;
						}
					}
					catch (FormatException)
					{
						// Dump it
					}
				}
			}

			// One above the highest index, so 1 when no field of that kind exists.
			return nTopField + 1;		
		}

		#endregion

		#region Snippet Methods

		/// <summary>
		/// Personal snippet folder under the user data path; CreateDirectory does nothing when the
		/// folder already exists, so calling this each time is fine.
		/// </summary>
		private string Snippet_PersonalLocation()
		{
			string strLocation = ExecutionContext.Current.UserDataPath + "\\Snippets";
			Directory.CreateDirectory(strLocation);

			return strLocation;
		}

		/// <summary>
		/// Enables snippet commands from the selected node: new, new folder and refresh need any
		/// node; insert and edit need a snippet; rename and delete take a snippet or a folder.
		/// Insert is also blocked for read-only storages.
		/// </summary>
		private void Snippet_CheckMenu()
		{
			Control_Snippets.SnippetNode sNodeType = this.cntrlSnippets.CurrentNode;

			bool bReadOnly = false;

			if (this.ssCurrent != null)
			{
				bReadOnly = this.ssCurrent.ReadOnly;
			}

			this.miSnippetNewFolder.Enabled = (sNodeType != Control_Snippets.SnippetNode.None);
			this.miSnippetNew.Enabled = (sNodeType != Control_Snippets.SnippetNode.None);
			this.miSnippetRefresh.Enabled = (sNodeType != Control_Snippets.SnippetNode.None);

			this.miSnippetInsert.Enabled = (!bReadOnly) && (sNodeType == Control_Snippets.SnippetNode.Snippet);
			this.miSnippetEdit.Enabled = (sNodeType == Control_Snippets.SnippetNode.Snippet);
			this.miSnippetRename.Enabled = (sNodeType == Control_Snippets.SnippetNode.Snippet) || (sNodeType == Control_Snippets.SnippetNode.Folder);
			this.miSnippetDelete.Enabled = (sNodeType == Control_Snippets.SnippetNode.Snippet) || (sNodeType == Control_Snippets.SnippetNode.Folder);
		}

		/// <summary>
		/// Compiles a snippet file against the current text and places the result. The compiler
		/// gets the whole-line selection, the full document and its name, and its Replace decides
		/// where the output goes; the caret then moves to the compiler's Position, counted from
		/// where the output begins.
		/// </summary>
		private void Snippet_Insert(string strSnippetPath)
		{
			bool bReadOnly = false;

			if (this.ssCurrent != null)
			{
				bReadOnly = this.ssCurrent.ReadOnly;
			}

			if (!bReadOnly)
			{
				StreamReader srTemp = null;
				SnippetCompiler scTemp;
			
				int nOffset, nLength, nInsert;

				try
				{
					srTemp = new StreamReader(strSnippetPath);
					scTemp = new SnippetCompiler();
				
					this.Document_GetCurrentWholeLines(out nOffset,out nLength);
					scTemp.Selection = this.tecSource.Document.GetText(nOffset,nLength);

					scTemp.Document = this.tecSource.Text;
					scTemp.DocumentName = this.Document_GetName();

					scTemp.ProcessScript(srTemp.ReadToEnd());

					// None inserts at the selection start, Selection replaces the whole lines
					// captured above, and Document (or any other value) replaces the entire text.
					switch (scTemp.Replace)
					{
						case SnippetCompiler.ReplaceScope.None:
							nInsert = this.Document_GetSelectionPosition();
							this.Document_InsertText(scTemp.Processed);
							break;
						case SnippetCompiler.ReplaceScope.Selection:
							nInsert = nOffset;
							this.Document_UpdateText(nOffset,nLength,scTemp.Processed);
							break;
						case SnippetCompiler.ReplaceScope.Document:
						default:
							nInsert = 0;
							this.Document_UpdateAllText(scTemp.Processed);
							break;
					}

					this.Document_SetSelection(nInsert + scTemp.Position,0);

					this.tecSource.Refresh();
					this.tecSource.Focus();
				}

				catch (Exception exTextException)
				{
					MessageBox.Show(this,"The following error occurred processing the snippet:\n\n" + exTextException.Message,"VisualFiles Script Editor Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				}

				finally
				{
					// The reader is closed whether compiling succeeded or failed.
					if (srTemp != null)
					{
						srTemp.Close();
						srTemp = null;
					}
				}
			}
		}

		/// <summary>
		/// Saves given text as a snippet file chosen through the snippet dialog, then opens that
		/// file in snippet mode. Cancelling the dialog or empty text writes nothing.
		/// </summary>
		private void Snippet_SaveAs(string strSnippet)
		{
			StreamWriter swTemp = null;
			string strFilename = string.Empty;

			if (strSnippet.Length > 0)
			{
				Form_SaveSnippet frmSaveSnippet = new Form_SaveSnippet();

				frmSaveSnippet.SnippetLocations.Add("My Snippets",this.Snippet_PersonalLocation());				
				SettingStorage.SnippetLocations_Load(ExecutionContext.Current.UserSettings,"Snippets",frmSaveSnippet.SnippetLocations);

				if (frmSaveSnippet.ShowDialog(this) == DialogResult.OK)
				{
					strFilename = frmSaveSnippet.FileName;
				}
			
				frmSaveSnippet.Dispose();
			}

			if (strFilename.Length > 0)
			{  
				// OK button pushed

				try
				{
					// Overwrites an existing file (append is false); the finally block closes the
					// writer even when the catch returns early.
					swTemp = new StreamWriter(strFilename,false);

					swTemp.Write(strSnippet);
				}

				catch (Exception exNewException)
				{
					MessageBox.Show(this,"The following error occurred saving the snippet:\n\n" + exNewException.Message,"VisualFiles Script Editor Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					// The snippet was not written, so it is not opened.
					return;
				}

				finally
				{
					if (swTemp != null)
					{
						swTemp.Close();
						swTemp = null;
					}
				}

				// Done, open the file

				ExecutionContext.Current.OpenDocument(strFilename,false);
			}
		}

		#endregion

		#region Window Methods

		/// <summary>
		/// Updates the title when the name changes or when the star no longer matches the dirty
		/// state.
		/// </summary>
		private void Window_SetName(string strName)
		{
			if ((string.Compare(this.strDocumentName,strName) != 0) || (this.Window_NeedChangeUpdate()))
			{
				this.strDocumentName = strName;
				this.Text = "VisualFiles Script Editor - " + this.strDocumentName + ((nChangeCount == 0) ? string.Empty : " *");
			}
		}

		/// <summary>
		/// Rewrites the title only when the star has to appear or disappear, keeping title updates
		/// off most keystrokes.
		/// </summary>
		private void Window_ChangeCheck()
		{   
			if (this.Window_NeedChangeUpdate())
			{
				this.Text = "VisualFiles Script Editor - " + this.strDocumentName + ((nChangeCount == 0) ? string.Empty : " *");
			}
		}

		/// <summary>
		/// True when the title's star and nChangeCount disagree: a star with zero changes, or no
		/// star with nonzero changes.
		/// </summary>
		private bool Window_NeedChangeUpdate()
		{
			if (this.Text.EndsWith("*"))
			{
				return nChangeCount == 0;
			}
			else
			{
				return nChangeCount != 0;
			}
		}

		/// <summary>
		/// Yes/No/Cancel when there are unsaved changes, otherwise No; callers save on Yes and
		/// abort on Cancel.
		/// </summary>
		private DialogResult Window_SaveCheck()
		{
			if (nChangeCount != 0)
			{
				return MessageBox.Show(this,"The current script has been changed. Would you like to save the changes ?","VisualFiles Script Editor Query", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			}			
			else
			{
				return DialogResult.No;
			}
		}

		#endregion

		#region Keyword Methods

		/// <summary>
		/// Redraws all highlight markers. It removes every marker, colours ticked commands and
		/// fields inside each bracketed command, then adds a block for each ticked error. Updates
		/// are batched between BeginUpdate and EndUpdate under a wait cursor.
		/// </summary>
		private void Highlight_Update()
		{
			Cursor ccTemp = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			string strScript = this.tecSource.Text; 

			this.tecSource.BeginUpdate();
			// The predicate accepts every marker, so all existing markers are removed.
			this.tecSource.Document.MarkerStrategy.RemoveAll(this._RemoveMarker);

			// reCommands finds bracketed blocks: "[", an optional "&", letters or digits, then
			// optional whitespace and parameters running up to the first "]". Each block is
			// coloured separately.
			foreach (Match mTemp in this.reCommands.Matches(strScript))
			{
				this.Coloring_ProcessCommand(strScript,mTemp.Index,mTemp.Length);
			}    

			foreach (TreeNode tnTemp in this.tnErrors.Nodes)
			{
				if (tnTemp.Checked)
				{
					ScriptChecker.Error erError = tnTemp.Tag as ScriptChecker.Error;

					if (erError != null)
					{
						// Each error block trims one character from each end of the error's span;
						// AddMarker then drops spans of two characters or fewer.
						this.AddMarker(erError.Position + 1,erError.Length - 2,TextMarkerType.SolidBlock,Color.LightPink); 			
					}
				}
			}
			
			this.tecSource.EndUpdate();
			this.tecSource.Refresh();
			Cursor.Current = ccTemp;
		}

		/// <summary>
		/// Predicate for RemoveAll that accepts every marker.
		/// </summary>
		private bool _RemoveMarker(TextMarker tmComp)
		{
			return true;
		}

		/// <summary>
		/// Colours ticked names within one bracketed block. Match positions are relative to the
		/// block's text, so the block's offset is added back. Example: in "[&amp;SET LF01]" with
		/// SET ticked, "&amp;SET" matches at 1 and the marker covers "SET".
		/// </summary>
		private void Coloring_ProcessCommand(string strSourceText, int nOffset, int nLength)
		{
			if (nLength > 0)
			{
				string strCommand = strSourceText.Substring(nOffset,nLength);
				
				// Rebuilds only expressions that were nulled, so the regex work happens once per
				// Highlight_Update, not once per block.
				Highlight_CheckExpression();

				// Highlight asked keywords

				if (this.nCountCommands > 0)
				{
					foreach (Match mTemp in reHighlightCommands.Matches(strCommand))
					{
						Group gTemp = mTemp.Groups["cmd"];

						if (gTemp.Value.Length > 1)
						{
							// The "&" of each command need not be highlighted and if we try to
							// highlight it the offset will be "1" last valid bit of each Command
							// is never highlighted.

							AddMarker(nOffset + gTemp.Index + 1,gTemp.Length - 1,TextMarkerType.SolidBlock,hcColors.Commands);
						}
					}
				}

				if (this.nCountFields > 0)
				{
					foreach (Match mTemp in reHighlightFields.Matches(strCommand))
					{
						Group gTemp = mTemp.Groups["fld"];

						// Fields are coloured by the kind ScriptField.GetOrientation reports for
						// the matched text, using the same grouping as the parts tree.
						if (gTemp.Value.Length > 0)
						{                
							switch (ScriptField.GetOrientation(gTemp.Value))
							{
								case ScriptField.Orientation.Import:
								case ScriptField.Orientation.ParamInput:
								case ScriptField.Orientation.ParamOutput:
									AddMarker(nOffset + gTemp.Index,gTemp.Length,TextMarkerType.SolidBlock,hcColors.ParamFields);
									break;
								case ScriptField.Orientation.TemporaryLocal:
								case ScriptField.Orientation.TemporarySession:
								case ScriptField.Orientation.TemporaryGlobal:
									AddMarker(nOffset + gTemp.Index,gTemp.Length,TextMarkerType.SolidBlock,hcColors.TempFields);
									break;
								default:
									AddMarker(nOffset + gTemp.Index,gTemp.Length,TextMarkerType.SolidBlock,hcColors.DataFields);
									break;
							}
						}
					}      
				}
			}
		}

		/// <summary>
		/// Ignores spans with a negative offset or a length below one, so callers can pass computed
		/// spans without checking them.
		/// </summary>
		private void AddMarker(int offset, int length, TextMarkerType textMarkerType, Color color)
		{
			if (offset < 0)
				return;

			if (length < 1)
				return;

			this.tecSource.Document.MarkerStrategy.AddMarker(new TextMarker(offset, length, textMarkerType, color));
		}

		/// <summary>
		/// Checks or Unchecks all the child nodes of the target node
		/// </summary>
		/// <param name="tnTarget">Target node</param>
		/// <param name="bChecked">Check state to apply to child nodes</param>
		/// <returns>Returns "true" if any child node state changed</returns>
		private bool Highlight_CheckAll(TreeNode tnTarget, bool bChecked)
		{
			bool bChanged = false;

			for (int i = 0; i < tnTarget.Nodes.Count; i++)
			{
				// Only nodes whose state actually differs are changed, which also limits the
				// AfterCheck events raised.
				if (tnTarget.Nodes[i].Checked != bChecked)
				{
					tnTarget.Nodes[i].Checked = bChecked;
					bChanged = true;
				}
			}

			return bChanged;
		}

		/// <summary>
		/// Updates the regular expression used to highlight the script.
		/// </summary>
		private void Highlight_CheckExpression()
		{
			// Each expression is one named group of alternatives with \W lookarounds, so only
			// whole names match. Example: with SET and IF ticked the command expression is
			// (?<cmd>&SET|&IF)(?=\W).
			StringBuilder sbRegEx = new StringBuilder();

			if (this.reHighlightCommands == null)
			{                
				this.nCountCommands = 0;

				sbRegEx.Length = 0;
				// The count is reset here and rebuilt by Highlight_CompileList as ticked nodes are
				// appended.
				sbRegEx.Append("(?<cmd>");
				this.Highlight_CompileList(sbRegEx,this.tnCommands,true);
				sbRegEx.Append(")(?=\\W)");

				this.reHighlightCommands = new Regex(sbRegEx.ToString(),RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
			}

			if (this.reHighlightFields == null)
			{
				sbRegEx.Length = 0;
				this.nCountFields = 0;

				// The lookbehind keeps a field from matching inside a longer word.
				sbRegEx.Append("(?<=\\W)(?<fld>");
				this.Highlight_CompileList(sbRegEx,this.tnReferences,false);
				this.Highlight_CompileList(sbRegEx,this.tnFieldsData,false);
				this.Highlight_CompileList(sbRegEx,this.tnFieldsParam,false);
				this.Highlight_CompileList(sbRegEx,this.tnFieldsTemp,false);
				sbRegEx.Append(")(?=\\W)");

				this.reHighlightFields = new Regex(sbRegEx.ToString(),RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
			}
		}

		/// <summary>
		/// Appends one alternative per ticked node and counts it. Commands get an "&amp;" prefix.
		/// Text that parses as a field becomes its prefix, "[0]*" and its index, so a field with
		/// index 3 also matches forms with leading zeros such as 03 or 003.
		/// </summary>
		private void Highlight_CompileList(StringBuilder sbTarget, TreeNode tnSource, bool bCommand)
		{
			foreach (TreeNode tnTemp in tnSource.Nodes)
			{
				if (tnTemp.Checked)
				{
					// Add the pipes properly

					if (sbTarget.Length > 1)
					{
						// A "|" goes between alternatives, but not straight after the group opener
						// "(?<cmd>" or "(?<fld>", which ends in ">".
						switch (sbTarget[sbTarget.Length - 1])
						{
							case ')':
							case '>':
								// Close bracket or ">" 
								break;
							default:
								sbTarget.Append("|");
								break;
						}
					}

					if (bCommand)
					{
						sbTarget.Append("&");
						this.nCountCommands++;
					}
					else
					{
						this.nCountFields++;
					}

					try
					{
						// Try and compile it as a ScriptField

						ScriptField sfTemp = ScriptField.Parse(tnTemp.Text);

						sbTarget.Append(sfTemp.Prefix);
						sbTarget.Append("[0]*");
						sbTarget.Append(sfTemp.Index.ToString());
					}
					catch
					{
						// Ok it must be just a simple string so add it as it is

						sbTarget.Append(tnTemp.Text);
					}
				}
			}
		}
		#endregion

        #region Window Accessories

		/// <summary>
		/// Gives the print preview dialog the form's icon.
		/// </summary>
		private void LoadImages()
		{
			this.printPreviewDialog.Icon = this.Icon;
		}

		/// <summary>
		/// Loads the logo image embedded under the form's namespace plus ".Images.Logo.png".
		/// </summary>
		private Image LoadLogo()
		{
			Assembly asTemp = Assembly.GetExecutingAssembly();
			string strNamespace = this.GetType().Namespace;

			return new Bitmap(asTemp.GetManifestResourceStream(strNamespace + ".Images.Logo.png"));
		}

		#endregion

		#region Draging and Droping

		/// <summary>
		/// Enables dropping on the control and each of its children, recursively; controls added
		/// after construction are not covered.
		/// </summary>
		private void MakeAllDropable(Control cnrlTarget)
		{
			cnrlTarget.AllowDrop = true;
			cnrlTarget.DragEnter += new DragEventHandler(cnrlTarget_DragEnter);
			cnrlTarget.DragDrop += new DragEventHandler(cnrlTarget_DragDrop);

			foreach (Control cnrlChild in cnrlTarget.Controls)
			{
				this.MakeAllDropable(cnrlChild);
			}
		}

		/// <summary>
		/// Accepts a drop as a copy only when it carries at least one file path.
		/// </summary>
		private void cnrlTarget_DragEnter(Object sender, DragEventArgs e)
		{
			DragDropEffects dde = DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				if (((string[])e.Data.GetData(DataFormats.FileDrop)).Length > 0)
				{
					dde = DragDropEffects.Copy;
				}
			}

			e.Effect = dde;
		}
    
		/// <summary>
		/// Dropped files load here while the editor is empty and go to other documents otherwise.
		/// Example: dropping three files into an empty editor loads the first here, and the other
		/// two are passed to OpenDocument because the text is no longer empty (unless the first
		/// file was empty).
		/// </summary>
		private void cnrlTarget_DragDrop(Object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				foreach (string strFile in (string[])e.Data.GetData(DataFormats.FileDrop))
				{
					if (this.tecSource.Text.Length == 0)
					{
						// Load this file
						this.ssCurrent = new SS_FileSystem(strFile);
						this.Editor_LoadSource();
					}
					else
					{
						// Document already open - open in another instance
						ExecutionContext.Current.OpenDocument(strFile,true);
					}
				}
			}
		}
		#endregion
		
		/// <summary>
		/// Orders text segments by offset, and segments with equal offsets by length, shorter
		/// first.
		/// </summary>
		private class SegmentComparer: IComparer
		{
			public int Compare(Object objLeft, Object objRight)
			{
				ISegment sTemp1 = objLeft as ISegment;
				ISegment sTemp2 = objRight as ISegment;

				if (sTemp1.Offset == sTemp2.Offset)
				{
					return sTemp1.Length - sTemp2.Length;
				}
				else
				{
					return sTemp1.Offset - sTemp2.Offset;
				}
			}
		}
		
	}
	
}
