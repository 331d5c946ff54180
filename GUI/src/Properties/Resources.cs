using System.Drawing;

namespace GUI.Properties
{
    /// <summary>
    /// Icons of the GUI buttons (RecordViewer refresh and print, TableViewer clipboard). The
    /// original icons did not ship with the sources: each is the blank placeholder
    /// Resources/Blank.ico, embedded in the assembly.
    /// </summary>
    internal static class Resources
    {
        internal static Icon Refresh
        {
            get { return BlankIcon(); }
        }

        internal static Icon Print
        {
            get { return BlankIcon(); }
        }

        internal static Icon Clipboard
        {
            get { return BlankIcon(); }
        }

        private static Icon BlankIcon()
        {
            return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("GUI.Resources.Blank.ico"));
        }
    }
}
