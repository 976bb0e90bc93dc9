// Replacement of the container manager library (ContainerDialogs.Automation): creating catalog and
// container set files, and the export and import without dialogs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Internal;
using File = System.IO.File;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation
{
    /// <summary>Creates new catalog and container set files and associates them.</summary>
    public static class AutomationHelper
    {
        /// <summary>
        /// Writes an empty catalog named after the file. False, with an error in the message pool,
        /// when the file exists or cannot be written.
        /// </summary>
        public static bool WriteNewCatalogFile(string catalogFilePath)
        {
            var path = CheckNewFile(catalogFilePath, "catalog");
            if (path == null)
            {
                return false;
            }

            var catalog = new Catalog
            {
                ShortName = new ShortName { Value = Path.GetFileNameWithoutExtension(path) },
                S = Guid.NewGuid().ToString(),
                Creator = WorkflowManager.ApplicationName
            };
            catalog.AddNewAblocks();
            return ContainerFiles.SaveCatalog(catalog, path);
        }

        /// <summary>Writes an empty container set; false, with an error, as for a catalog.</summary>
        public static bool WriteNewContainerSetFile(string containerSetFilePath)
        {
            var path = CheckNewFile(containerSetFilePath, "container set");
            return path != null && ContainerFiles.SaveContainerSet(new ContainerSet(), path);
        }

        /// <summary>Adds a container for the catalog (its short name and UUID) to the set.</summary>
        public static bool AssociateContainerSetAndCatalog(string containerSetFilePath, string catalogFilePath)
        {
            var setPath = UriTools.FullPathOrNull(containerSetFilePath);
            var catalogPath = UriTools.FullPathOrNull(catalogFilePath);
            if (setPath == null || !File.Exists(setPath))
            {
                ApiMessages.Error(ApiMessages.FileMissing, "The container set file does not exist.", setPath);
                return false;
            }

            var catalog = catalogPath == null ? null : ContainerFiles.LoadCatalog(catalogPath);
            if (catalog == null)
            {
                if (catalogPath == null)
                {
                    ApiMessages.Error(ApiMessages.FileMissing, "The catalog file does not exist.", null);
                }

                return false;
            }

            var container = new Container { ShortName = catalog.ShortName?.Value, Uuid = catalog.S };
            return ContainerFiles.EnterContainer(setPath, container, catalogPath);
        }

        /// <summary>The full path for a new file, or null (reported) when it is empty or exists.</summary>
        private static string CheckNewFile(string filePath, string kind)
        {
            var path = UriTools.FullPathOrNull(filePath);
            if (path == null)
            {
                ApiMessages.Error(ApiMessages.FileNotWritten, "No " + kind + " file name was given.", null);
                return null;
            }

            if (File.Exists(path))
            {
                ApiMessages.Error(ApiMessages.FileExists, "The " + kind + " file exists already.", path);
                return null;
            }

            return path;
        }
    }

    /// <summary>
    /// Exports a virtual catalog without a dialog into the given catalog, then enters the
    /// container into the set when one is given.
    /// </summary>
    public class AutomationExport
    {
        private readonly string targetContainerSet;
        private readonly string targetCatalogFile;
        private CatalogSynchronizer synchronizer;
        private string autosarPath;
        private string sdId;

        /// <param name="targetContainerSet">The set to enter the container into; null or empty for none.</param>
        /// <param name="targetCatalogFile">The catalog to export into when Initialize is given none.</param>
        public AutomationExport(string targetContainerSet, string targetCatalogFile)
        {
            this.targetContainerSet = targetContainerSet;
            this.targetCatalogFile = targetCatalogFile;
        }

        public event EventHandler OnErrorInMessagePoolOccured;

        /// <summary>The absolute target paths of the export's AUTOSAR files.</summary>
        public IList<string> UpdatedAutosarFiles
        {
            get { return this.synchronizer == null ? new List<string>() : this.synchronizer.UpdatedAutosarFiles; }
        }

        /// <summary>Compares the virtual catalog with the target; returns whether there is anything to export.</summary>
        public bool Initialize(Catalog virtualCatalog, Uri targetCatalog, string autosarPath, string sdId)
        {
            this.autosarPath = autosarPath;
            this.sdId = sdId;
            var target = targetCatalog != null ? targetCatalog.LocalPath : this.targetCatalogFile;
            if (string.IsNullOrEmpty(target))
            {
                ApiMessages.Error(ApiMessages.FileMissing, "No target catalog was given for the export.", null);
                this.RaiseErrorInMessagePool();
                return false;
            }

            this.synchronizer = CatalogSynchronizer.Create(virtualCatalog, target);
            if (this.synchronizer == null)
            {
                this.RaiseErrorInMessagePool();
                return false;
            }

            return this.synchronizer.Files.Any();
        }

        /// <summary>Writes the target catalog and, when a set is given, enters the container.</summary>
        public bool SynchronizeExport()
        {
            if (this.synchronizer != null && this.synchronizer.Synchronize(this.targetContainerSet, this.autosarPath, this.sdId))
            {
                return true;
            }

            this.RaiseErrorInMessagePool();
            return false;
        }

        private void RaiseErrorInMessagePool()
        {
            this.OnErrorInMessagePoolOccured?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Imports an external catalog without a dialog into the local project's container set.
    /// </summary>
    public class AutomationImport
    {
        private readonly CatalogImport import;

        public AutomationImport(string containerSetPath)
        {
            this.import = new CatalogImport(containerSetPath);
        }

        public event EventHandler OnErrorInMessagePoolOccured;

        public Catalog LocalCatalog
        {
            get { return this.import.LocalCatalog; }
        }

        public string LocalCatalogFilePath
        {
            get { return this.import.LocalCatalogFilePath; }
        }

        /// <summary>The absolute paths of the AUTOSAR files copied by the import.</summary>
        public IList<string> UpdatedAutosarFiles
        {
            get { return this.import.UpdatedAutosarFiles; }
        }

        /// <summary>
        /// Loads the catalog to import; a missing or unreadable one is an error. The external set
        /// is read when synchronizing.
        /// </summary>
        public bool ImportExternalCatalog(string externalContainerSet, string externalCatalog)
        {
            if (this.import.LoadExternalCatalog(externalCatalog))
            {
                return true;
            }

            this.RaiseErrorInMessagePool();
            return false;
        }

        /// <summary>Records the local catalog; null or empty lets the import choose it.</summary>
        public void ImportLocalCatalog(string catalogPath)
        {
            if (!this.import.SetLocalCatalog(catalogPath))
            {
                this.RaiseErrorInMessagePool();
            }
        }

        /// <summary>
        /// Copies the external catalog's files next to the local catalog, writes it and enters it
        /// into the local set. False when the external catalog could not be loaded.
        /// </summary>
        public bool SynchronizeImport(string externalContainerSet, string externalCatalog)
        {
            var path = UriTools.FullPathOrNull(externalCatalog);
            if (path != this.import.ExternalCatalogPath)
            {
                if (!this.ImportExternalCatalog(externalContainerSet, externalCatalog))
                {
                    return false;
                }
            }
            else if (this.import.ExternalCatalog == null)
            {
                return false;
            }

            if (this.import.Synchronize(externalContainerSet))
            {
                return true;
            }

            this.RaiseErrorInMessagePool();
            return false;
        }

        private void RaiseErrorInMessagePool()
        {
            this.OnErrorInMessagePoolOccured?.Invoke(this, EventArgs.Empty);
        }
    }
}
