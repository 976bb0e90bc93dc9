// Replacement of the container manager library (ContainerDialogs.CompareDialog): the dialog that
// lists a component's catalog files for comparison with the project.
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using CatalogFile = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.CompareDialog
{
    /// <summary>Lists the files of the local catalog; Compare hands the selected one to CompareAction.</summary>
    public class CompareDialog : ContainerDialogForm
    {
        protected readonly Label labelCatalog;
        protected readonly Button buttonClose;

        private string catalogDirectory;

        public CompareDialog(string containerSetPath)
            : base(containerSetPath, "Compare Container")
        {
            this.labelCatalog = new Label { Name = "labelCatalog", AutoSize = true, Location = new Point(8, 12), Text = "Catalog: none" };
            this.panelTop.Controls.Add(this.labelCatalog);

            this.buttonClose = this.AddButton("buttonClose", "Close", (sender, e) => this.Close());
            this.CancelButton = this.buttonClose;
        }

        /// <summary>
        /// Lists the files of the catalog. An empty path gives an empty list; a missing catalog is
        /// a warning and an unreadable one an error in the message pool.
        /// </summary>
        public void ImportLocalCatalog(string catalogPath)
        {
            this.listViewFiles.Items.Clear();
            this.labelCatalog.Text = "Catalog: none";
            var path = UriTools.FullPathOrNull(catalogPath);
            if (path == null)
            {
                return;
            }

            if (!File.Exists(path))
            {
                ApiMessages.Warning(ApiMessages.FileMissing, "The catalog file does not exist.", path);
                return;
            }

            var catalog = ContainerFiles.LoadCatalog(path);
            if (catalog == null)
            {
                this.RaiseErrorInMessagePool();
                return;
            }

            this.labelCatalog.Text = "Catalog: " + path;
            this.catalogDirectory = Path.GetDirectoryName(path);
            foreach (var entry in ContainerFiles.AllFiles(catalog))
            {
                var name = UriTools.Normalize(entry.Value);
                var exists = File.Exists(UriTools.GetAbsoluteFileName(this.catalogDirectory, name));
                this.listViewFiles.Items.Add(new ListViewItem(new[] { name, exists ? string.Empty : "Missing" }) { Tag = entry });
            }

            this.UpdateCompareButton();
        }

        protected override bool GetCompareFile(ListViewItem item, out string file, out string name)
        {
            var entry = (CatalogFile)item.Tag;
            name = UriTools.Normalize(entry.Value);
            file = UriTools.GetAbsoluteFileName(this.catalogDirectory, name);
            return true;
        }
    }
}
