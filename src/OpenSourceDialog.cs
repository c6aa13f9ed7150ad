using System;
using System.Windows.Forms;
using System.Collections;

using WelmeLio.Windows.API.Wrapper;

using SS = GalroRo.Utility.VisualFiles.ScriptEditor.ScriptStorage;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
	/// <summary>
	/// Handles the selection of the instance of the editor to open, by enumerating the available instances.
	/// </summary>
	public class OpenSourceDialog
	{
		#region Class Fields

		private Boolean bOpen;
		/// <summary>
		/// -1 means nothing is selected; Selected returns null while it holds -1.
		/// </summary>
		private Int32 nSelected = -1;
		private ArrayList alAvailable;
		private SS.IScriptStorage[] assAvailable;
		private OpenSourceDialog_Form srfCurrent;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new selector.
		/// </summary>
		public OpenSourceDialog()
		{
			Refresh();
		}

		#endregion

		#region Class Properties

		/// <summary>
		/// Indicates if the control is open or for saving. (true == open)
		/// </summary>
		public Boolean Open
		{
			get
			{
				return bOpen;
			}
		}

		/// <summary>
		/// Available windows.
		/// </summary>
		public SS.IScriptStorage[] Available
		{
			get
			{
				return assAvailable;
			}
		}

		/// <summary>
		/// Selected script.
		/// </summary>
		public SS.IScriptStorage Selected
		{
			get
			{
				// Both checks are needed because Refresh resets the index to -1 and rebuilds the
				// array, and a stale index must not reach the new array.
				if (assAvailable != null && nSelected != -1)
				{
					return assAvailable[nSelected];
				}

				return null;
			}
		}

		/// <summary>
		/// Index of the selected script in Available
		/// </summary>
		public System.Int32 SelectedIndex
		{
			get
			{
				return nSelected;
			}
		}

		#endregion

		#region Class Methods

		/// <summary>
		/// Refreshes the fields that are enumerated.
		/// </summary>
		public void Refresh()
		{
			// The selection is cleared first because the indexes from the previous enumeration are
			// no longer valid.
			nSelected = -1;
			alAvailable = new ArrayList();

			// Clear the Available windows. Start the enumeration.
			alAvailable.Clear();
			GetWindows(null);

			// Transfer the identified windows to actual arrays.
			assAvailable = (SS.IScriptStorage[])alAvailable.ToArray(typeof(SS.IScriptStorage));

			// Clear the available... we no longer need it.
			alAvailable.Clear();
			alAvailable = null;

			// Tell the open source dialog to regenerate its view.
			if (srfCurrent != null)
			{
				// This only runs while ShowSelection has a form open; otherwise srfCurrent is
				// null.
				srfCurrent._UpdateList();
			}
		}

		/// <summary>
		/// Launches the form in a modal mode to select the window.
		/// </summary>
		public DialogResult ShowSelection(Form frmParent, Boolean bOpen)
		{
			this.bOpen = bOpen;

			// Create the form and link to us.
			srfCurrent = new OpenSourceDialog_Form(this);
			// The list is filled before the modal loop starts, so the form shows the current
			// windows as soon as it opens.
			srfCurrent._UpdateList();

			// Show the form.
			DialogResult drResult = srfCurrent.ShowDialog(frmParent);
			// The form reference is dropped so a later Refresh call does not try to update a
			// closed form.
			srfCurrent = null;

			return drResult;
		}

		/// <summary>
		/// Sets the Selected field from the form.
		/// </summary>
		internal Int32 _Selected
		{
			set
			{
				nSelected = value;
			}
		}
		/// <summary>
		/// Enumerates the Visual Files program windows looking for script entry windows.
		/// </summary>
		/// <param name="weParent">Window whose children are enumerated, or null for the top level windows.</param>
		private void GetWindows(WindowExternal weParent)
		{
			// This walks only one level at a time; the method calls itself to go deeper.
			foreach (WindowExternal weEnum in new WindowEnumerator(weParent, false, true))
			{
				// Root window will be visible. Traverse to the child windows of a main window.
				if (weParent == null)
				{
					// At the top level every window is descended into without testing its class or
					// title.
					GetWindows(weEnum);
					continue;
				}

				// Traverse into frame windows.
				if (String.Compare(weEnum.GetClassName(), "ProFrame", true) == 0)
				{
					// A ProFrame window is searched rather than matched, so editors nested inside
					// it are still found.
					GetWindows(weEnum);
					continue;
				}

				// A child counts only when its direct parent's title starts with "Script"
				// (case-sensitive, at index 0). The parent's title also becomes the name of the
				// storage.
				if (weParent.Title.IndexOf("Script") == 0)
				{
					// Identify Visual Files editors.
					if (String.Compare(weEnum.GetClassName(), "RichEdit", true) == 0||
						String.Compare(weEnum.GetClassName(), "RichEdit20W", true) == 0)
					{
						// A window that matches more than one test is added once for each test it
						// passes, so duplicates are possible.
						alAvailable.Add(new SS.SS_VisualFiles(weParent.Title, weEnum.WindowHandle));
					}

					// Identify Sol/Case editors.
					if (String.Compare(weEnum.GetClassName(), "Edit", true) == 0 &&
						(weEnum.GetStyle() & WindowStyle.Multiline) != 0)
					{
						// A plain Edit control qualifies only when it is multiline, which leaves
						// single-line fields out.
						alAvailable.Add(new SS.SS_SolCase(weParent.Title, weEnum.WindowHandle));
					}
				}
			}
		}
		#endregion
	}
}
