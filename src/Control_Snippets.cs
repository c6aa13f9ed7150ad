/*
 * Shows the snippet folders of a SnippetLocationCollection as a lazily loaded tree and lets the
 * user create, rename, delete and open .vfs snippet files from a context menu. Each item in the
 * collection becomes a root node, kept at the same index through the collection's ArrayChanged
 * event. A folder is read from disk only when first expanded, through a placeholder child. Nodes
 * and disk paths are converted back and forth by NodeToFilePath, GetTreePath and TreePathToNode.
 * The last node selected or right-clicked, held in tnLast, is what the public commands and the
 * Current_* properties act on. Selecting a node raises Navigated, and double-clicking an existing
 * snippet raises Executed.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GalroRo.Utility.VisualFiles.ScriptEditor.Snippet;
using GalroRo.Utility.VisualFiles.ScriptEditor.Properties;
using GalroRo.Interior.Collections;
using System.Text.RegularExpressions;
using System.Drawing.Design;
using System.Text;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	#region Snippet Control

	/// <summary>
	/// Node kinds are told apart by image index alone: 0 is a readable folder or root, 2 a snippet
	/// file, 3 a root whose directory was missing when it was added. A folder whose only child is
	/// the "_#Refresh#_" placeholder has not been read from disk yet.
	/// </summary>
	public class Control_Snippets : UserControl
	{
		/// <summary>
		/// Source of the root nodes; its ArrayChanged handler adds, removes and updates roots at
		/// the same index in tvBrowser.Nodes.
		/// </summary>
		private Snippet.SnippetLocationCollection	slcSnippets;
		private Regex								reFileFilter = new Regex(@".*\.vfs", RegexOptions.IgnoreCase|RegexOptions.Compiled);
		/// <summary>
		/// Only decides whether the Edit item is shown in the context menu.
		/// </summary>
		private bool								bEditMode = false;
		private TreeView tvBrowser;
		private ImageList imageList;
		/// <summary>
		/// The node every command acts on. It is set on selection and on right-click, so it can
		/// differ from tvBrowser.SelectedNode, and it can be null after a right-click on empty
		/// space.
		/// </summary>
		private TreeNode							tnLast;
		private ContextMenuStrip cmSnippets;
		private ToolStripMenuItem cmSnippetNewFolder;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem cmSnippetEdit;
		private ToolStripMenuItem cmSnippetRename;
		private ToolStripMenuItem cmSnippetDelete;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem cmSnippetRefresh;
		private System.ComponentModel.IContainer components;

		#region Form Designer Code

		public Control_Snippets()
		{
			InitializeComponent();

			// Runs after InitializeComponent because the collection's change handler adds nodes to
			// tvBrowser, which must already exist.
			Initialize();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Control_Snippets));
			this.tvBrowser = new System.Windows.Forms.TreeView();
			this.cmSnippets = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.cmSnippetNewFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cmSnippetEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.cmSnippetRename = new System.Windows.Forms.ToolStripMenuItem();
			this.cmSnippetDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.cmSnippetRefresh = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.cmSnippets.SuspendLayout();
			this.SuspendLayout();
			// 
			// tvBrowser
			// 
			this.tvBrowser.ContextMenuStrip = this.cmSnippets;
			this.tvBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvBrowser.FullRowSelect = true;
			this.tvBrowser.HideSelection = false;
			this.tvBrowser.HotTracking = true;
			this.tvBrowser.ImageIndex = 0;
			this.tvBrowser.ImageList = this.imageList;
			this.tvBrowser.Indent = 19;
			this.tvBrowser.LabelEdit = true;
			this.tvBrowser.LineColor = System.Drawing.Color.Sienna;
			this.tvBrowser.Location = new System.Drawing.Point(0, 0);
			this.tvBrowser.Name = "tvBrowser";
			this.tvBrowser.SelectedImageIndex = 1;
			this.tvBrowser.Size = new System.Drawing.Size(192, 232);
			this.tvBrowser.TabIndex = 0;
			this.tvBrowser.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvBrowser_BeforeExpand);
			this.tvBrowser.DoubleClick += new System.EventHandler(this.tvBrowser_DoubleClick);
			this.tvBrowser.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvBrowser_AfterLabelEdit);
			this.tvBrowser.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvBrowser_AfterSelect);
			this.tvBrowser.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvBrowser_BeforeLabelEdit);
			this.tvBrowser.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvBrowser_MouseDown);
			// 
			// cmSnippets
			// 
			this.cmSnippets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmSnippetNewFolder,
            this.toolStripSeparator1,
            this.cmSnippetEdit,
            this.cmSnippetRename,
            this.cmSnippetDelete,
            this.toolStripSeparator2,
            this.cmSnippetRefresh});
			this.cmSnippets.Name = "cmSnippets";
			this.cmSnippets.Size = new System.Drawing.Size(140, 126);
			this.cmSnippets.Opening += new System.ComponentModel.CancelEventHandler(this.cmSnippets_Opening);
			// 
			// cmSnippetNewFolder
			// 
			this.cmSnippetNewFolder.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.NewFolderHS;
			this.cmSnippetNewFolder.Name = "cmSnippetNewFolder";
			this.cmSnippetNewFolder.Size = new System.Drawing.Size(139, 22);
			this.cmSnippetNewFolder.Text = "New Folder";
			this.cmSnippetNewFolder.Click += new System.EventHandler(this.miSnippetNewFolder_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(136, 6);
			// 
			// cmSnippetEdit
			// 
			this.cmSnippetEdit.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.EditInformationHS;
			this.cmSnippetEdit.Name = "cmSnippetEdit";
			this.cmSnippetEdit.Size = new System.Drawing.Size(139, 22);
			this.cmSnippetEdit.Text = "Edit";
			this.cmSnippetEdit.Click += new System.EventHandler(this.miSnippetEdit_Click);
			// 
			// cmSnippetRename
			// 
			this.cmSnippetRename.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.RenameFolderHS;
			this.cmSnippetRename.Name = "cmSnippetRename";
			this.cmSnippetRename.Size = new System.Drawing.Size(139, 22);
			this.cmSnippetRename.Text = "Rename";
			this.cmSnippetRename.Click += new System.EventHandler(this.miSnippetRename_Click);
			// 
			// cmSnippetDelete
			// 
			this.cmSnippetDelete.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.DeleteHS;
			this.cmSnippetDelete.Name = "cmSnippetDelete";
			this.cmSnippetDelete.Size = new System.Drawing.Size(139, 22);
			this.cmSnippetDelete.Text = "Delete";
			this.cmSnippetDelete.Click += new System.EventHandler(this.miSnippetDelete_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(136, 6);
			// 
			// cmSnippetRefresh
			// 
			this.cmSnippetRefresh.Image = global::GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource.RefreshDocViewHS;
			this.cmSnippetRefresh.Name = "cmSnippetRefresh";
			this.cmSnippetRefresh.Size = new System.Drawing.Size(139, 22);
			this.cmSnippetRefresh.Text = "Refresh";
			this.cmSnippetRefresh.Click += new System.EventHandler(this.miSnippetRefresh_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "VSFolder_closed.bmp");
			this.imageList.Images.SetKeyName(1, "VSFolder_open.bmp");
			this.imageList.Images.SetKeyName(2, "VSProject_script.bmp");
			this.imageList.Images.SetKeyName(3, "VSFolder_closed_hidden.bmp");
			// 
			// Control_Snippets
			// 
			this.Controls.Add(this.tvBrowser);
			this.Name = "Control_Snippets";
			this.Size = new System.Drawing.Size(192, 232);
			this.Load += new System.EventHandler(this.Control_Snippets_Load);
			this.cmSnippets.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Public Items

		public Snippet.SnippetLocationCollection SnippetLocations
		{
			get{return slcSnippets;}
		}

		public bool EditMode
		{
			get{return bEditMode;}
			set{bEditMode = value;}
		}

		/// <summary>
		/// Works like CurrentLocation, but the root contributes its display name instead of its
		/// directory, so it gives "Snips\Util" rather than "C:\Snips\Util". The folder is not
		/// checked on disk, and a selected file gives the file's folder.
		/// </summary>
		public string CurrentLocalLocation
		{
			get
			{
				TreeNode tnCurrent = Current_Directory;
				if(tnCurrent != null)
				{
					string strPath = NodeToFilePath(tnCurrent, false);
					if(strPath.Length > 0)
					{
						return strPath;
					}
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gives the full directory of the selected folder, or of the folder holding the selected
		/// file. It is empty when nothing is selected or the directory no longer exists.
		/// </summary>
		public string CurrentLocation
		{
			get
			{
				TreeNode tnCurrent = Current_Directory;
				if(tnCurrent != null)
				{
					string strPath = NodeToFilePath(tnCurrent, true);
					if(strPath.Length > 0 && Directory.Exists(strPath))
					{
						return strPath;
					}
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Gives the full path of the selected snippet, including ".vfs". It is empty when a folder
		/// or nothing is selected, or when the file is gone.
		/// </summary>
		public string CurrentPath
		{
			get
			{
				TreeNode tnCurrent = Current_File;
				if(tnCurrent != null)
				{
					string strPath = NodeToFilePath(tnCurrent, true);
					if(strPath.Length > 0 && File.Exists(strPath))
					{
						return strPath;
					}
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// A file node wins over its folder, and a directory node without a parent is a root.
		/// </summary>
		public SnippetNode CurrentNode
		{
			get
			{
				TreeNode tnCurrent;

				tnCurrent = Current_File;
				if(tnCurrent != null)
				{
					return SnippetNode.Snippet;
				}

				tnCurrent = Current_Directory;
				if(tnCurrent != null)
				{
					if(tnCurrent.Parent == null)
					{
						return SnippetNode.Root;
					}
					return SnippetNode.Folder;
				}

				return SnippetNode.None;
			}
		}

		/// <summary>
		/// Works in the selected folder, or in the selected file's folder, and puts the new node
		/// straight into label editing so the user can name it.
		/// </summary>
		public void NewFolder()
		{
			TreeNode tnCurrent = Current_Directory;

			if(tnCurrent != null)
			{
				string strPath = NodeToFilePath(tnCurrent, true);

				if(strPath.Length > 0)
				{
					string strName = "New Folder";

					// generate folder name
					string strFullPath;
					// Picks the first free name: "New Folder", then "New Folder (1)", "New Folder
					// (2)" and so on. With "New Folder" and "New Folder (1)" already present, the
					// result is "New Folder (2)".
					int nNewFolder = 1;
					strFullPath = strPath + Path.DirectorySeparatorChar + strName;
					while(Directory.Exists(strFullPath))
					{
						strName = string.Format("New Folder ({0})", nNewFolder++);
						strFullPath = strPath + Path.DirectorySeparatorChar + strName;
					}

					try
					{
						Directory.CreateDirectory(strFullPath);
						TreeNode tnNewNode = Node_AddBranch(tnCurrent, strName);
						tnCurrent.Expand();
						// A folder not read yet gets no node added; expanding it reads the new one.
						if(tnNewNode == null)
						{
							tnNewNode = TreePathToNode(tnCurrent, strName);
						}
						tnNewNode.BeginEdit();
					}
					catch(Exception ex)
					{
						MessageBox.Show(this, "The following error occurred creating the folder:\n\n" + ex.Message,
							"Snippet Error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Hand );
					}
				}
			}
		}

		/// <summary>
		/// Root labels are blocked by tvBrowser_BeforeLabelEdit, so this starts no edit for a root.
		/// </summary>
		public void EditCurrent()
		{
			if(tnLast != null)
			{
				tnLast.BeginEdit();
			}
		}

		/// <summary>
		/// Only the first root whose directory prefixes strFullPath is searched. A path equal to a
		/// root's directory, or one matching no node, starts no edit.
		/// </summary>
		public void EditPath(string strFullPath)
		{
			string strPath;
			TreeNode tnCurrent = null;
			foreach(TreeNode tnRoot in tvBrowser.Nodes)
			{
				strPath = GetTreePath(tnRoot, strFullPath);
				if(strPath.Length > 0)
				{
					tnCurrent = TreePathToNode(tnRoot, strPath);
					break;
				}
			}

			if(tnCurrent != null)
			{
				tnCurrent.BeginEdit();
			}
		}

		/// <summary>
		/// Re-reads the selected folder, or the selected file's folder, from disk; its subfolders
		/// come back collapsed and unread.
		/// </summary>
		public void RefreshCurrent()
		{
			TreeNode tnCurrent = Current_Directory;
			if(tnCurrent != null)
			{
				FileSystem_RefreshNode(tnCurrent);
			}
		}

		/// <summary>
		/// A file is tried first; otherwise the current folder is deleted with everything in it. A
		/// snippet whose file is gone deletes nothing.
		/// </summary>
		public void DeleteCurrent()
		{
			string strPath;
			bool bIsFolder = false;

			strPath = CurrentPath;

			if(strPath.Length == 0 && Current_File == null)
			{
				strPath = CurrentLocation;
				bIsFolder = true;
			}

			if(strPath.Length > 0)
			{
				if(MessageBox.Show(this, "Are you sure you want to delete the " + (bIsFolder ? "folder" : "snippet") + " '" + Path.GetFileNameWithoutExtension(strPath) + "' ?",
					"Snippet Query",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					try
					{
						if(bIsFolder)
						{
							// The delete is recursive, so the folder's subfolders and snippets go
							// with it.
							Directory.Delete(strPath, true);
						}
						else
						{
							File.Delete(strPath);
						}

						// The node removed is tnLast, the folder or file whose path was just
						// deleted.
						TreeNode tnCurrent = Current_Node;
						if(tnCurrent != null)
						{
							tnCurrent.Remove();
						}
					}
					catch(Exception ex)
					{
						MessageBox.Show(this, "The following error occurred deleting the snippet:\n\n" + ex.Message,
							"Snippet Error",
							MessageBoxButtons.OK,
							MessageBoxIcon.Hand );
					}
				}
			}
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Raised on every selection with the node's full path, whether or not that path exists on
		/// disk.
		/// </summary>
		public event SnippetEventDelegate Navigated
		{
			add{eventNavigated+=value;}
			remove{eventNavigated-=value;}
		}

		protected internal virtual void OnNavigated(string strFullPath)
		{
			if(eventNavigated != null)
			{
				eventNavigated(new SnippetEventArgs(strFullPath));
			}
		}

		private event SnippetEventDelegate eventNavigated;

		/// <summary>
		/// Raised only on a double-click on a non-root node whose file exists.
		/// </summary>
		public event SnippetEventDelegate Executed
		{
			add{eventExecuted+=value;}
			remove{eventExecuted-=value;}
		}

		protected internal virtual void OnExecuted(string strFullPath)
		{
			if(eventExecuted != null)
			{
				eventExecuted(new SnippetEventArgs(strFullPath));
			}
		}

		private event SnippetEventDelegate eventExecuted;

		#endregion

		#region Event Handlers

		private void Control_Snippets_Load(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Selection moves tnLast and reports the full path: a directory for folders and roots, a
		/// .vfs path for files.
		/// </summary>
		private void tvBrowser_AfterSelect(object sender, TreeViewEventArgs e)
		{
			tnLast = e.Node;

			string strPath = NodeToFilePath(e.Node, true);
			OnNavigated(strPath);
		}

		/// <summary>
		/// Right-click does not move the tree selection, so tnLast is updated here for the context
		/// menu. Clicking empty space sets it to null, which disables the menu's items.
		/// </summary>
		private void tvBrowser_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// Select the clicked node
				tnLast = tvBrowser.GetNodeAt(new Point(e.X, e.Y));
			}
		}

		private void tvBrowser_DoubleClick(object sender, EventArgs e)
		{
			// The cursor is mapped to this control's client area, which matches the tree's because
			// tvBrowser fills the control from (0, 0).
			TreeNode tnCurrent = tvBrowser.GetNodeAt(PointToClient(Cursor.Position));
			// Roots are skipped, and File.Exists also rules out folders, whose paths carry no
			// .vfs.
			if(tnCurrent != null && tnCurrent.Parent != null)
			{
				string strPath = NodeToFilePath(tnCurrent, true);
				if(File.Exists(strPath))
				{
					OnExecuted(strPath);
				}
			}
		}

		private void tvBrowser_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// Only an unread folder is read, so an already loaded folder keeps its children and
			// their expansion.
			if(Node_IsHolder(e.Node))
			{
				FileSystem_RefreshNode(e.Node);
			}
		}

		private void tvBrowser_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Root names come from their SnippetLocation, so they cannot be renamed here.
			if(e.Node.Parent == null)
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Renames on disk before the tree accepts the new label. Any cancel leaves both the node
		/// text and the disk unchanged.
		/// </summary>
		private void tvBrowser_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			bool bChanged = false;
			// A null label means the user cancelled the edit, and an empty label is refused.
			if(e.Label != null && e.Label.Length > 0)
			{
				// rename file
				try
				{
					// The node's Text still holds the old name at this point, so this is the
					// current path on disk.
					string strPath = NodeToFilePath(e.Node, true);
					string strDir = Path.GetDirectoryName(strPath);
					string strFile = strDir + Path.DirectorySeparatorChar + e.Label;
					if(Directory.Exists(strPath))
					{
						Directory.Move(strPath, strFile);
					}
					else
					{
						// Files get the extension back: renaming "C:\Snips\Util\Trim.vfs" to "Pad"
						// moves it to "C:\Snips\Util\Pad.vfs".
						File.Move(strPath, strFile + ".vfs");
					}
					bChanged = true;
				}
				catch(Exception ex)
				{
					MessageBox.Show(this, "The following error occurred renaming the file:\n\n" + ex.Message,
						"Snippet Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand );
					e.CancelEdit = true;
				}
			}
			if(!bChanged)
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// Keeps each root node at the same index as its collection item.
		/// </summary>
		private void slcSnippets_ArrayChanged(object sender, ArrayChangedEventArgs e)
		{
			switch(e.Change)
			{
				case ArrayChangeType.Added:
					Node_AddRoot(e.Index);
					break;
				case ArrayChangeType.Cleared:
					// After a clear, the roots are rebuilt from whatever the collection still
					// holds.
					while(tvBrowser.Nodes.Count > 0)
						Node_RemoveRoot(0);
					// add
					for(int i = 0;i < slcSnippets.Count;++i)
						Node_AddRoot(i);
					break;
				case ArrayChangeType.Removed:
					Node_RemoveRoot(e.Index);
					break;
				case ArrayChangeType.Changed:
					Node_UpdateRoot(e.Index);
					break;
			}
		}

		#endregion

		#region Alt Event Handlers

		/// <summary>
		/// Sets the menu items' enabled state for tnLast just before the menu shows.
		/// </summary>
		private void cmSnippets_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			UpdateGUI();
		}

		private void miSnippetNew_Click(object sender, EventArgs e)
		{
			ExecutionContext.Current.NewDocument(false);
		}

		private void miSnippetNewFolder_Click(object sender, EventArgs e)
		{
			NewFolder();
		}

		/// <summary>
		/// Opens the snippet only when a snippet file is selected and exists.
		/// </summary>
		private void miSnippetEdit_Click(object sender, EventArgs e)
		{
			string strPath = CurrentPath;
			if(strPath.Length > 0)
			{
				ExecutionContext.Current.OpenDocument(strPath, false);
			}
		}

		private void miSnippetRename_Click(object sender, EventArgs e)
		{
			EditCurrent();
		}

		private void miSnippetDelete_Click(object sender, EventArgs e)
		{
			DeleteCurrent();
		}

		private void miSnippetRefresh_Click(object sender, EventArgs e)
		{
			RefreshCurrent();
		}

		#endregion

		#region Forms Specific

		/// <summary>
		/// Keeps the tree's background in step with the control's.
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e)
		{
			tvBrowser.BackColor = this.BackColor;

			base.OnBackColorChanged(e);
		}

		#endregion

		#region Initialization

		private void Initialize()
		{
			slcSnippets = new Snippet.SnippetLocationCollection();
			slcSnippets.ArrayChanged += new ArrayChangedEventHandler(slcSnippets_ArrayChanged);
		}

		/// <summary>
		/// Folder actions need a current directory. Rename and Delete are off for roots and when
		/// nothing is selected.
		/// </summary>
		private void UpdateGUI()
		{
			TreeNode tnDir = Current_Directory;
			TreeNode tnFile = Current_File;
			bool bDirAvail = false;
			bool bFileAvail = false;
			bool bRoot = false;

			if(tnDir != null)
			{
				bDirAvail = true;
				bRoot = tnDir.Parent == null;
			}

			bFileAvail = tnFile != null;

			cmSnippetNewFolder.Enabled = bDirAvail;
			cmSnippetRefresh.Enabled = bDirAvail;

			cmSnippetEdit.Enabled = bFileAvail;
			cmSnippetRename.Enabled = bFileAvail || (bDirAvail && !bRoot);
			cmSnippetDelete.Enabled = bFileAvail || (bDirAvail && !bRoot);

			// Edit stays hidden outside edit mode even when it would be enabled.
			cmSnippetEdit.Visible = bEditMode;
		}

		#endregion

		#region File Nodes

		private TreeNode Current_Node
		{
			get
			{
				if(tnLast != null)
				{
					return tnLast;
				}
				return null;
			}
		}

		/// <summary>
		/// Gives tnLast when its image index is not 0, otherwise null.
		/// </summary>
		private TreeNode Current_File
		{
			get
			{
				if(tnLast != null && !Node_IsDirectory(tnLast))
				{
					return tnLast;
				}
				return null;
			}
		}

		/// <summary>
		/// For a file node this is its parent folder, so both file and folder selections resolve to
		/// a directory.
		/// </summary>
		private TreeNode Current_Directory
		{
			get
			{
				if(tnLast != null)
				{
					if(Node_IsDirectory(tnLast))
					{
						return tnLast;
					}
					return tnLast.Parent;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds a node for a path created on disk under tnRoot, unless a node already exists. The
		/// parent folder must already have a node, and an unread parent gets nothing added because
		/// expanding it will read the new entry.
		/// </summary>
		private void FileSystem_Created(TreeNode tnRoot, string strFullPath)
		{
			string strPath;

			strPath = GetTreePath(tnRoot, strFullPath);

			TreeNode tnNode = TreePathToNode(tnRoot, strPath);
			if(tnNode != null)
			{
				// node already exists
				return;
			}

			strPath = GetTreePath(tnRoot, Path.GetDirectoryName(strFullPath));

			tnNode = TreePathToNode(tnRoot, strPath);
			if(tnNode != null)
			{
				// The disk decides the kind: an existing directory becomes a folder node, and
				// anything else becomes a file node named without its extension.
				if(Directory.Exists(strFullPath))
				{
					tnNode = Node_AddBranch(tnNode, Path.GetFileName(strFullPath));
				}
				else
				{
					tnNode = Node_AddFile(tnNode, Path.GetFileNameWithoutExtension(strFullPath));
				}
			}
		}

		/// <summary>
		/// Removes the node that the path maps to under tnRoot, if there is one.
		/// </summary>
		private void FileSystem_Deleted(TreeNode tnRoot, string strFullPath)
		{
			string strPath;

			strPath = GetTreePath(tnRoot, strFullPath);

			TreeNode tnNode = TreePathToNode(tnRoot, strPath);
			if(tnNode != null)
			{
				tnNode.Remove();
			}
		}

		/// <summary>
		/// Clearing first also removes the placeholder, so Node_AddBranch and Node_AddFile below
		/// accept children. A missing directory leaves the node with no children.
		/// </summary>
		private void FileSystem_RefreshNode(TreeNode tnParent)
		{
			tnParent.Nodes.Clear();

			string strPath = NodeToFilePath(tnParent, true);
			if(Directory.Exists(strPath))
			{
				// add folders first
				string[] strFolders = Directory.GetDirectories(strPath);
				// Each folder is inserted in case-insensitive order and gets its own placeholder,
				// so only one level is read at a time.
				for(int i = 0;i < strFolders.Length;++i)
				{
					TreeNode tnNode = Node_AddBranch(tnParent, Path.GetFileName(strFolders[i]));
				}

				// add files
				strFolders = Directory.GetFiles(strPath, "*.vfs");
				// Files go after all folders, again in case-insensitive order.
				for(int i = 0;i < strFolders.Length;++i)
				{
					TreeNode tnNode = Node_AddFile(tnParent, Path.GetFileNameWithoutExtension(strFolders[i]));
				}
			}
		}

		/// <summary>
		/// Walks from the node up to its root, stacking names, then pops them root-first joined by
		/// the separator. With bFullPath the root gives its SnippetLocation.Directory, otherwise
		/// its display name. For example, file "Trim" in folder "Util" under root "Snips" at
		/// "C:\Snips" gives "C:\Snips\Util\Trim.vfs" or "Snips\Util\Trim.vfs".
		/// </summary>
		private string NodeToFilePath(TreeNode tnCheck, bool bFullPath)
		{
			StringBuilder sbPath = new StringBuilder();
			Stack skPath = new Stack();
			TreeNode tnParent = tnCheck;
			SnippetLocation slRoot;

			// Only the starting node decides whether ".vfs" is appended.
			bool bDir = this.Node_IsDirectory(tnParent);

			while(tnParent != null)
			{
				slRoot = tnParent.Tag as SnippetLocation;
				if(slRoot != null)
				{
					skPath.Push(bFullPath ? slRoot.Directory : tnParent.Text);
				}
				else
				{
					skPath.Push(tnParent.Text);
				}

				tnParent = tnParent.Parent;
			}

			while(skPath.Count > 0)
			{
				if(sbPath.Length > 0)
				{
					sbPath.Append(Path.DirectorySeparatorChar);
				}
				sbPath.Append((string)skPath.Pop());
			}

			if(!bDir)
			{
				sbPath.Append(".vfs");
			}

			return sbPath.ToString();
		}

		/// <summary>
		/// Inverse of NodeToFilePath for one root: "C:\Snips\Util\Trim.vfs" under "C:\Snips" gives
		/// "Util\Trim". A root without a SnippetLocation tag, or whose directory does not begin
		/// strExtPath, gives an empty string.
		/// </summary>
		private string GetTreePath(TreeNode tnRoot, string strExtPath)
		{
			string strPath = string.Empty;

			SnippetLocation slRoot = tnRoot.Tag as SnippetLocation;

			// A case-insensitive prefix test of strExtPath against the root directory.
			if(slRoot != null && string.Compare(strExtPath, 0, slRoot.Directory, 0, slRoot.Directory.Length, true) == 0)
			{
				strPath = strExtPath.Remove(0, slRoot.Directory.Length).Trim(new char[]{ Path.DirectorySeparatorChar } );

				// Only a lower-case ".vfs" ending is removed.
				if(strPath.EndsWith(".vfs"))
				{
					strPath = strPath.Substring(0, strPath.Length - 4);
				}
			}

			return strPath;
		}

		/// <summary>
		/// Follows each separator-split segment down from tnRoot, matching node text
		/// case-insensitively and taking the first match. An empty path gives tnRoot, and a missing
		/// segment gives null; "Util\Trim" finds folder Util, then its child Trim. Folders sort
		/// first, so a folder wins over a file with the same name.
		/// </summary>
		private TreeNode TreePathToNode(TreeNode tnRoot, string strPath)
		{
			TreeNode tnParent = tnRoot;

			if(strPath.Length > 0)
			{
				string[] strFolders = strPath.Split(new char[]{Path.DirectorySeparatorChar});

				for(int i = 0;i < strFolders.Length;++i)
				{
					TreeNode tnNode = tnParent.FirstNode;
					while(tnNode != null)
					{
						if(string.Compare(strFolders[i], tnNode.Text, true) == 0)
						{
							break;
						}

						tnNode = tnNode.NextNode;
					}

					tnParent = tnNode;

					if(tnParent == null)
					{
						break;
					}
				}
			}

			return tnParent;
		}

		/// <summary>
		/// A root whose directory exists gets folder images, its location as Tag and a placeholder,
		/// so it is read on first expand. Otherwise it gets image 3, no Tag and no children, so it
		/// cannot expand and GetTreePath maps no path to it.
		/// </summary>
		private TreeNode Node_AddRoot(int nIndex)
		{
			SnippetLocation slLoc = slcSnippets[nIndex];

			TreeNode tnRoot;

			if(Directory.Exists(slLoc.Directory))
			{
				tnRoot = new TreeNode(slLoc.Name);
				tnRoot.ImageIndex = 0;
				tnRoot.SelectedImageIndex = 1;
				tnRoot.Tag = slLoc;
				tnRoot.Nodes.Add(new TreeNode("_#Refresh#_"));
				tvBrowser.Nodes.Insert(nIndex, tnRoot);
			}
			else
			{
				tnRoot = new TreeNode(slLoc.Name);
				tnRoot.ImageIndex = 3;
				tnRoot.SelectedImageIndex = 3;
				tnRoot.Tag = null;
				tvBrowser.Nodes.Insert(nIndex, tnRoot);
			}

			return tnRoot;
		}

		/// <summary>
		/// Resetting to the placeholder makes the next expand read the new directory; text stays
		/// as it was, and a root whose directory now exists gets the folder image.
		/// </summary>
		private void Node_UpdateRoot(int nIndex)
		{
			SnippetLocation slLoc = slcSnippets[nIndex];

			TreeNode tnRoot = tvBrowser.Nodes[nIndex];
			if(Directory.Exists(slLoc.Directory))
			{
				tnRoot.ImageIndex = 0;
				tnRoot.SelectedImageIndex = 1;
			}
			// The Tag is set even when the directory is missing.
			tnRoot.Tag = slLoc;
			tnRoot.Nodes.Clear();
			tnRoot.Nodes.Add(new TreeNode("_#Refresh#_"));
		}

		private void Node_RemoveRoot(int nIndex)
		{
			TreeNode tnRoot = tvBrowser.Nodes[nIndex];
			tnRoot.Tag = null;
			tvBrowser.Nodes.RemoveAt(nIndex);
		}

		/// <summary>
		/// Returns null without adding anything when the parent is unread, since reading it later
		/// creates the node. Otherwise folders stay before files in case-insensitive order: with
		/// folders A and C and file x as children, "B" goes in at index 1.
		/// </summary>
		private TreeNode Node_AddBranch(TreeNode tnParent, string strName)
		{
			TreeNode tnBranch;
			int nIndex = 0;

			if(Node_IsHolder(tnParent))
			{
				return null;
			}

			tnBranch = new TreeNode(strName);
			tnBranch.ImageIndex = 0;
			tnBranch.SelectedImageIndex = 1;
			tnBranch.Nodes.Add(new TreeNode("_#Refresh#_"));

			while(nIndex < tnParent.Nodes.Count)
			{
				if(!Node_IsDirectory(tnParent.Nodes[nIndex]) || string.Compare(strName, tnParent.Nodes[nIndex].Text, true) < 0)
				{
					break;
				}

				++nIndex;
			}

			tnParent.Nodes.Insert(nIndex, tnBranch);

			return tnBranch;
		}

		/// <summary>
		/// Follows the same null rule for unread parents. It scans back from the last child and
		/// inserts after the first folder or smaller name: with children Dir, a and c, "b" stops at
		/// "a" and goes in at index 2.
		/// </summary>
		private TreeNode Node_AddFile(TreeNode tnParent, string strName)
		{
			TreeNode tnBranch;
			int nIndex = tnParent.Nodes.Count - 1;

			if(Node_IsHolder(tnParent))
			{
				return null;
			}

			tnBranch = new TreeNode(strName);
			tnBranch.ImageIndex = 2;
			tnBranch.SelectedImageIndex = 2;

			while(nIndex >= 0)
			{
				if(Node_IsDirectory(tnParent.Nodes[nIndex]) || string.Compare(strName, tnParent.Nodes[nIndex].Text, true) > 0)
				{
					break;
				}

				--nIndex;
			}

			tnParent.Nodes.Insert(nIndex + 1, tnBranch);

			return tnBranch;
		}

		/// <summary>
		/// A folder is unread only when it has exactly one child carrying the placeholder text; a
		/// read, empty folder has no children and is not a holder.
		/// </summary>
		private bool Node_IsHolder(TreeNode tnCheck)
		{
			if(tnCheck.Nodes.Count == 1 &&
				tnCheck.Nodes[0].Text == "_#Refresh#_")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Image index 0 is set on every folder and readable root, and on no file node.
		/// </summary>
		private bool Node_IsDirectory(TreeNode tnCheck)
		{
			return tnCheck.ImageIndex == 0;
		}

		#endregion

		#region Events

		/// <summary>
		/// The kind of tnLast, as reported by CurrentNode.
		/// </summary>
		public enum SnippetNode
		{
			Root,
			Folder,
			Snippet,
			None,
		}

		public delegate void SnippetEventDelegate(SnippetEventArgs saeaArguments);

		public class SnippetEventArgs : EventArgs
		{
			/// <summary>
			/// The constructor is internal, so only this assembly creates these arguments.
			/// </summary>
			internal SnippetEventArgs(string strFullPath)
			{
				m_strFullPath = strFullPath;
			}

			public string FullPath
			{
				get{return m_strFullPath;}
			}

			private string m_strFullPath;
		}

		#endregion
	}

	#endregion
}
