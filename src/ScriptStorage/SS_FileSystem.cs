/*
 * Stores a script as a text file on disk. Load reads the whole file into one string, and Save
 * creates the file or overwrites it. The name, full path and read-only state all come from one
 * FileInfo built from the path given to the constructor.
 */
using System;

using System.IO;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptStorage
{
    public class SS_FileSystem : IScriptStorage
    {
        /// <summary>
        /// FileInfo caches its state, so Exists and IsReadOnly reflect the file as it was when
        /// first queried unless refreshed; DestinationExists refreshes it.
        /// </summary>
        private FileInfo m_fiFile;

        public SS_FileSystem(String strFileName)
        {
            m_fiFile = new FileInfo(strFileName);
        }

        public String Source { get { return ("File System"); } }
        public String Name { get { return (m_fiFile.Name); } }
        public String FullPath { get { return (m_fiFile.FullName); } }
        /// <summary>
        /// Reports false for a file that does not exist yet, so a new path can still be saved to;
        /// both flags come from the cached FileInfo state.
        /// </summary>
        public bool ReadOnly { get { return (m_fiFile.Exists && m_fiFile.IsReadOnly); } }

        public String Load()
        {
            String strReturn = String.Empty;
            StreamReader srReader = null;

            // Any exception from opening or reading, such as a missing file, reaches the caller
            // after the finally block has closed the reader.
            try
            {
                srReader = m_fiFile.OpenText();
                strReturn = srReader.ReadToEnd();
            }
            finally
            {
                if (srReader != null)
                {
                    srReader.Close();
                    srReader = null;
                }
            }

            return (strReturn);
        }

        public void Save(String strOutput)
        {
            StreamWriter swWriter = null;

            try
            {
                // CreateText creates the file or truncates an existing one, so strOutput replaces
                // all previous content.
                swWriter = m_fiFile.CreateText();
                swWriter.Write(strOutput);
            }
            finally
            {
                if (swWriter != null)
                {
                    swWriter.Close();
                    swWriter = null;
                }
            }
        }

        public bool IsWindow()
        {
            return (false);
        }

        public bool DestinationExists()
        {
            m_fiFile.Refresh();
            return (m_fiFile.Exists);
        }
    }
}
