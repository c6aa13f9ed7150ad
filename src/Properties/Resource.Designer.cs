namespace GalroRo.Utility.VisualFiles.ScriptEditor.Properties
{
    /// <summary>
    /// Strongly typed access to the images and icon in Resource.resx.
    /// </summary>
    internal class Resource
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal static System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new System.Resources.ResourceManager("GalroRo.Utility.VisualFiles.ScriptEditor.Properties.Resource", typeof(Resource).Assembly));

        internal static System.Globalization.CultureInfo Culture
        {
            get => resourceCulture;
            set => resourceCulture = value;
        }

        internal static System.Drawing.Bitmap Comment => (System.Drawing.Bitmap)ResourceManager.GetObject("Comment", resourceCulture);

        internal static System.Drawing.Bitmap CopyHS => (System.Drawing.Bitmap)ResourceManager.GetObject("CopyHS", resourceCulture);

        internal static System.Drawing.Bitmap CutHS => (System.Drawing.Bitmap)ResourceManager.GetObject("CutHS", resourceCulture);

        internal static System.Drawing.Bitmap DeleteHS => (System.Drawing.Bitmap)ResourceManager.GetObject("DeleteHS", resourceCulture);

        internal static System.Drawing.Bitmap DoubleLeftArrowHS => (System.Drawing.Bitmap)ResourceManager.GetObject("DoubleLeftArrowHS", resourceCulture);

        internal static System.Drawing.Bitmap DoubleRightArrowHS => (System.Drawing.Bitmap)ResourceManager.GetObject("DoubleRightArrowHS", resourceCulture);

        internal static System.Drawing.Bitmap Edit_RedoHS => (System.Drawing.Bitmap)ResourceManager.GetObject("Edit_RedoHS", resourceCulture);

        internal static System.Drawing.Bitmap Edit_UndoHS => (System.Drawing.Bitmap)ResourceManager.GetObject("Edit_UndoHS", resourceCulture);

        internal static System.Drawing.Bitmap EditInformationHS => (System.Drawing.Bitmap)ResourceManager.GetObject("EditInformationHS", resourceCulture);

        internal static System.Drawing.Bitmap FindHS => (System.Drawing.Bitmap)ResourceManager.GetObject("FindHS", resourceCulture);

        internal static System.Drawing.Bitmap FindNextHS => (System.Drawing.Bitmap)ResourceManager.GetObject("FindNextHS", resourceCulture);

        internal static System.Drawing.Bitmap IndentHS => (System.Drawing.Bitmap)ResourceManager.GetObject("IndentHS", resourceCulture);

        internal static System.Drawing.Bitmap NewCardHS => (System.Drawing.Bitmap)ResourceManager.GetObject("NewCardHS", resourceCulture);

        internal static System.Drawing.Bitmap NewDocumentHS => (System.Drawing.Bitmap)ResourceManager.GetObject("NewDocumentHS", resourceCulture);

        internal static System.Drawing.Bitmap NewFolderHS => (System.Drawing.Bitmap)ResourceManager.GetObject("NewFolderHS", resourceCulture);

        internal static System.Drawing.Bitmap openHS => (System.Drawing.Bitmap)ResourceManager.GetObject("openHS", resourceCulture);

        internal static System.Drawing.Bitmap OpenSelectedItemHS => (System.Drawing.Bitmap)ResourceManager.GetObject("OpenSelectedItemHS", resourceCulture);

        internal static System.Drawing.Bitmap OptionsHS => (System.Drawing.Bitmap)ResourceManager.GetObject("OptionsHS", resourceCulture);

        internal static System.Drawing.Bitmap OutdentHS => (System.Drawing.Bitmap)ResourceManager.GetObject("OutdentHS", resourceCulture);

        internal static System.Drawing.Bitmap PasteHS => (System.Drawing.Bitmap)ResourceManager.GetObject("PasteHS", resourceCulture);

        internal static System.Drawing.Bitmap PrintHS => (System.Drawing.Bitmap)ResourceManager.GetObject("PrintHS", resourceCulture);

        internal static System.Drawing.Bitmap PrintPreviewHS => (System.Drawing.Bitmap)ResourceManager.GetObject("PrintPreviewHS", resourceCulture);

        internal static System.Drawing.Bitmap PrintSetupHS => (System.Drawing.Bitmap)ResourceManager.GetObject("PrintSetupHS", resourceCulture);

        internal static System.Drawing.Bitmap RefreshDocViewHS => (System.Drawing.Bitmap)ResourceManager.GetObject("RefreshDocViewHS", resourceCulture);

        internal static System.Drawing.Bitmap RenameFolderHS => (System.Drawing.Bitmap)ResourceManager.GetObject("RenameFolderHS", resourceCulture);

        internal static System.Drawing.Bitmap saveHS => (System.Drawing.Bitmap)ResourceManager.GetObject("saveHS", resourceCulture);

        internal static System.Drawing.Bitmap ShowMarkers => (System.Drawing.Bitmap)ResourceManager.GetObject("ShowMarkers", resourceCulture);

        internal static System.Drawing.Bitmap ShowRulelinesHS => (System.Drawing.Bitmap)ResourceManager.GetObject("ShowRulelinesHS", resourceCulture);

        internal static System.Drawing.Bitmap SychronizeListHS => (System.Drawing.Bitmap)ResourceManager.GetObject("SychronizeListHS", resourceCulture);

        internal static System.Drawing.Bitmap Uncomment => (System.Drawing.Bitmap)ResourceManager.GetObject("Uncomment", resourceCulture);

        internal static System.Drawing.Bitmap Webcontrol_PageMenu => (System.Drawing.Bitmap)ResourceManager.GetObject("Webcontrol_PageMenu", resourceCulture);

        internal static System.Drawing.Icon Snippet => (System.Drawing.Icon)ResourceManager.GetObject("Snippet", resourceCulture);
    }
}
