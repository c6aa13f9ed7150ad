/*
 * Starts the script editor and keeps one Form_Main window per open script, all held in the
 * inherited Forms collection. Paths given at startup or through ApplicationStartInstance go
 * through ProcessFileList, which reuses a window already showing that file or a window with no
 * document before creating a new one. If none of the paths names an existing file, a blank editor
 * window is shown instead. OpenDocument and NewDocument open or create single windows and report
 * failure as false.
 */
using WelmeLio.ApplicationCore.Common.Local;
using WelmeLio.ApplicationCore.Forms;
using WelmeLio.ApplicationCore.Forms.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using Windows = WelmeLio.Windows.API;

namespace GalroRo.Utility.VisualFiles.ScriptEditor
{
    public class ExecutionContext : ExecutionContextForm
    {
        // CONSTRUCTORS
        public ExecutionContext() : base("FREE") { }

        // PROPERTIES
        public static new ExecutionContext Current => (ExecutionContext)ExecutionContextForm.Current;
        public override bool AllowPortable => true;
        public override string ProductCode => "VF-SCPTED";

        // INITIALISATION
        protected override void ApplicationInitialise()
        {
            // The handlers are registered before any window exists, so failures while opening
            // command-line files already reach them.
            ErrorHandlers.Add(new WelmeLio.ApplicationCore.Common.ErrorHandlers.EnvironmentCapture());
            ErrorHandlers.Add(new WelmeLio.ApplicationCore.Forms.ErrorHandlers.ScreenCapture());
            ErrorHandlers.Add(new WelmeLio.ApplicationCore.Forms.ErrorHandlers.ErrorDialog());

            // Only paths that exist on disk count, so a command line of missing files still leads
            // to the blank window below.
            if (ProcessFileList(CommandLine.Entries, null, true) == 0)
            {
                var document = new Form_Main();
                Forms.Add(document);
                document.MakeFormVisible();
            }
            // The base initialisation runs only after the first windows are built.
            base.ApplicationInitialise();
        }

        public override int ApplicationStartInstance(string[] args)
        {
            var handled = ProcessFileList(args, null, true);
            if (handled == 0)
            {
                var document = new Form_Main();
                Forms.Add(document);
                document.MakeFormVisible();
                // Returns 1 only when no arguments were given; for args ["missing.txt"] a blank
                // window still opens, but 0 is returned.
                handled = args.Length == 0 ? 1 : 0;
            }
            return handled;
        }

        // INTERFACE
        public bool OpenDocument(string strFileName, bool bDocumentMode)
        {
            bool bOpened = false;
            Form_Main document = null;

            // An exception is shown, and the caller sees false unless a window was opened first.
            try
            {
                // The path is expanded to its long form so the lookup in FindDocument compares the
                // same spelling that ProcessFileList stores.
                var filename = Windows.Helper.Shell.GetLongFilename(strFileName);
                if (File.Exists(filename))
                {
                    document = FindDocument(filename);
                    if (document == null)
                    {
                        // Passing false means a new window is always made here, never an empty one
                        // reused.
                        document = CreateDocumentWindow(false);
                        document.DocumentEditMode = bDocumentMode;
                        document.DocumentPath = filename;
                        document.MakeFormVisible();
                        bOpened = true;
                    }
                    document.Activate();
                }
            }
            catch (Exception ex)
            {
                // A window made for a file that failed to load was never shown; it is dropped.
                if (document != null && !document.Visible)
                {
                    Forms.Remove(document);
                    document.Dispose();
                }
                System.Windows.Forms.MessageBox.Show("The following error occurred opening the script:\n\n" + ex.Message, "VisualFiles Script Editor Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            return bOpened;
        }

        /// <summary>
        /// Any exception is swallowed, so false is the only sign of failure.
        /// </summary>
        public bool NewDocument(bool bDocumentMode)
        {
            bool bCreated = false;

            try
            {
                var document = CreateDocumentWindow(false);
                document.DocumentEditMode = bDocumentMode;
                document.MakeFormVisible();
                document.Activate();
                bCreated = true;
            }
            catch (Exception) { }

            return bCreated;
        }

        // INTERNAL
        private int ProcessFileList(IEnumerable<string> astrFiles, CmdLineParsed cmdLineParsed, bool bUseEmpty)
        {
            var handledCount = 0;

            foreach (var file in astrFiles)
            {
                if (File.Exists(file))
                {
                    var document = FindDocument(file);
                    if (document == null)
                    {
                        document = CreateDocumentWindow(bUseEmpty);
                        document.DocumentEditMode = true;
                        document.DocumentPath = file;
                        document.MakeFormVisible();
                    }
                    document.Activate();
                    handledCount++;
                }
            }

            return handledCount;
        }

        private Form_Main FindDocument(string strDocumentPath)
        {
            // The first window that reports the path as current wins; if none does, null is
            // returned.
            for (int i = 0; i < Forms.Count; i++)
            {
                var document = (Form_Main)Forms[i];
                if (document.DocumentIsCurrent(strDocumentPath))
                {
                    return document;
                }
            }
            return null;
        }

        private Form_Main CreateDocumentWindow(bool bUseEmpty)
        {
            if (bUseEmpty)
            {
                // With bUseEmpty, the first window lacking a document is reused; the new window
                // path runs only when none is found.
                for (int i = 0; i < Forms.Count; i++)
                {
                    var document = (Form_Main)Forms[i];
                    if (!document.HaveDocument())
                    {
                        return document;
                    }
                }
            }
            var newDocument = new Form_Main();
            Forms.Add(newDocument);
            return newDocument;
        }

        // ENTRY
        [STAThread]
        private static void Main(string[] args) => Embedded_Main(InstanceMode.USE_CURRENT, args);
    }
}
