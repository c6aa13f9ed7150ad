/*
 * Exposes a script held in another window's rich edit control as storage. Load and Save read and
 * replace its text through the RichEdit helper, using the handle given at construction. The caller
 * supplies the display name, and ReadOnly is always false.
 */
using System;

using WelmeLio.Windows.API.Helper;
using WelmeLio.Windows.API.Wrapper;

using System.Windows.Forms;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptStorage
{
    public class SS_VisualFiles : IScriptStorage
    {
        private String strName;
        private WindowExternal weWindow;

        public SS_VisualFiles(String strName, IntPtr hWnd)
        {
            this.strName = strName;
            this.weWindow = new WindowExternal(hWnd);
        }

        public String Source { get { return ("VisualFiles"); } }
        public String Name { get { return (this.strName); } }
        public bool ReadOnly { get { return (false); } }

        public String Load()
        {
            return (RichEdit.GetText_Ext(this.weWindow.WindowHandle));
        }

        public void Save(String strOutput)
        {
            RichEdit.SetText_Ext(this.weWindow.WindowHandle, strOutput);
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
