// Replacement of the container manager library (ContainerDialogs.HelperClasses): small dialog helpers.
using System.Windows.Forms;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses
{
    public static class ContainerManagerHelper
    {
        /// <summary>Lets the user choose a file; returns its name, or "" when cancelled.</summary>
        public static string ShowFileOpenDialog(string initialDirectory, string filter, string title)
        {
            using (var dialog = new OpenFileDialog { InitialDirectory = initialDirectory, Filter = filter, Title = title })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }
    }
}
