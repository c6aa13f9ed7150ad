/*
 * Common contract so the editor can load and save script text from files or windows alike.
 */
using System;

namespace GalroRo.Utility.VisualFiles.ScriptEditor.ScriptStorage
{
    public interface IScriptStorage
    {
        String Source { get; }
        String Name { get; }
        bool ReadOnly { get; }

        String Load();
        void Save(String strOutput);
        bool IsWindow();
        bool DestinationExists();
    }
}
