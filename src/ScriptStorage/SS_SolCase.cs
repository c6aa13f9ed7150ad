/*
 * Exposes a script held in another window as storage. Load and Save read and replace that window's
 * text through the TextEdit helper, using the handle given at construction. The caller supplies
 * the display name, and ReadOnly is always false.
 */
using System;

using WelmeLio.Windows.API.Helper;
using WelmeLio.Windows.API.Wrapper;

using System.Windows.Forms;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptStorage
{
    public class SS_SolCase : IScriptStorage
    {
        private String strName;
        private WindowExternal weWindow;

        public SS_SolCase(String strName, IntPtr hWnd)
        {
            this.strName = strName;
            this.weWindow = new WindowExternal(hWnd);
        }

        public String Source { get { return ("SolCase"); } }
        public String Name { get { return (this.strName); } }
        public bool ReadOnly { get { return (false); } }

        public String Load()
        {
            return (TextEdit.GetText_Ext(this.weWindow.WindowHandle));
        }

        public void Save(String strOutput)
        {
            TextEdit.SetText_Ext(this.weWindow.WindowHandle, strOutput);
        }

        public bool IsWindow()
        {
            return (true);
        }

        /// <summary>
        /// Existence here is whatever the wrapper's IsWindow reports for the stored handle, not a
        /// file check.
        /// </summary>
        public bool DestinationExists()
        {
            return (this.weWindow.IsWindow());
        }
    }
}
