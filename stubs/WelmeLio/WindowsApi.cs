// Stand-in for the maker's Win32 wrappers (WelmeLio.Windows.API.*). The VisualFiles and Sol/Case
// programs and their windows cannot be had here, so their windows are the files of the folder named
// by the environment variable SCRIPT_HOST_WINDOWS: each file is one top window titled with the file's
// name less its extension, holding one multiline edit window whose class is the extension
// (RichEdit20W for VisualFiles, Edit for Sol/Case) and whose text is the file's content.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace WelmeLio.Windows.API.Wrapper
{
    [Flags]
    public enum WindowStyle : uint { None = 0, Multiline = 0x0004 }

    public class WindowExternal
    {
        // Top window of file k has handle 2k+1, its edit window 2k+2.
        private static readonly List<string> Files = new List<string>();

        public WindowExternal(IntPtr hWnd) { WindowHandle = hWnd; }

        public IntPtr WindowHandle { get; }

        internal static WindowExternal ForFile(string path, bool edit)
        {
            lock (Files)
            {
                var index = Files.IndexOf(path);
                if (index < 0) { index = Files.Count; Files.Add(path); }
                return new WindowExternal(new IntPtr(2 * index + (edit ? 2 : 1)));
            }
        }

        internal string FilePath { get { lock (Files) return Files[(int)((WindowHandle.ToInt64() - 1) / 2)]; } }
        internal bool IsEdit => WindowHandle.ToInt64() % 2 == 0;

        public string Title => IsEdit ? string.Empty : Path.GetFileNameWithoutExtension(FilePath);
        public string GetClassName() => IsEdit ? Path.GetExtension(FilePath).TrimStart('.') : "HostWindow";
        public WindowStyle GetStyle() => IsEdit ? WindowStyle.Multiline : WindowStyle.None;
        public bool IsWindow() => File.Exists(FilePath);
    }

    /// <summary>The top windows for a null parent, else the parent's child windows.</summary>
    public class WindowEnumerator : IEnumerable
    {
        private readonly WindowExternal parent;

        public WindowEnumerator(WindowExternal parent, bool visibleOnly, bool directChildrenOnly) { this.parent = parent; }

        public IEnumerator GetEnumerator()
        {
            var windows = new List<WindowExternal>();
            if (parent == null)
            {
                var folder = Environment.GetEnvironmentVariable("SCRIPT_HOST_WINDOWS");
                if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                {
                    var files = Directory.GetFiles(folder);
                    Array.Sort(files, StringComparer.Ordinal);
                    foreach (var file in files) windows.Add(WindowExternal.ForFile(file, false));
                }
            }
            else if (!parent.IsEdit && parent.IsWindow())
            {
                windows.Add(WindowExternal.ForFile(parent.FilePath, true));
            }
            return windows.GetEnumerator();
        }
    }
}

namespace WelmeLio.Windows.API.Helper
{
    using WelmeLio.Windows.API.Wrapper;

    public static class TextEdit
    {
        public static string GetText_Ext(IntPtr hWnd) => File.ReadAllText(new WindowExternal(hWnd).FilePath);
        public static void SetText_Ext(IntPtr hWnd, string text) => File.WriteAllText(new WindowExternal(hWnd).FilePath, text, new UTF8Encoding(false));
    }

    public static class RichEdit
    {
        public static string GetText_Ext(IntPtr hWnd) => TextEdit.GetText_Ext(hWnd);
        public static void SetText_Ext(IntPtr hWnd, string text) => TextEdit.SetText_Ext(hWnd, text);
    }

    public static class Shell
    {
        /// <summary>The full long form of a path.</summary>
        public static string GetLongFilename(string path) => Path.GetFullPath(path);
    }
}
