// Replacement of the container manager library (ContainerApi.Internal): the import synchronizer
// shared by the import dialog and the automated import.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using CatalogFile = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;
using File = System.IO.File;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.Internal
{
    /// <summary>
    /// Imports an external catalog into the local project: copies its files next to the local
    /// catalog, writes the local catalog and enters it into the local container set.
    /// </summary>
    internal class CatalogImport
    {
        private readonly string localContainerSetPath;
        private string givenLocalCatalogPath;
        private Catalog givenLocalCatalog;

        public CatalogImport(string localContainerSetPath)
        {
            this.localContainerSetPath = UriTools.FullPathOrNull(localContainerSetPath);
            this.UpdatedAutosarFiles = new List<string>();
        }

        public Catalog ExternalCatalog { get; private set; }

        /// <summary>The external catalog last asked for, whether it could be loaded or not.</summary>
        public string ExternalCatalogPath { get; private set; }

        public Catalog LocalCatalog { get; private set; }

        public string LocalCatalogFilePath { get; private set; }

        public IList<string> UpdatedAutosarFiles { get; private set; }

        /// <summary>Records the local catalog; null or empty leaves the choice to synchronization.</summary>
        public bool SetLocalCatalog(string path)
        {
            this.givenLocalCatalogPath = UriTools.FullPathOrNull(path);
            this.givenLocalCatalog = null;
            if (this.givenLocalCatalogPath != null && File.Exists(this.givenLocalCatalogPath))
            {
                this.givenLocalCatalog = ContainerFiles.LoadCatalog(this.givenLocalCatalogPath);
                if (this.givenLocalCatalog == null)
                {
                    return false;
                }
            }

            this.LocalCatalog = this.givenLocalCatalog;
            this.LocalCatalogFilePath = this.givenLocalCatalogPath;
            return true;
        }

        public bool LoadExternalCatalog(string path)
        {
            this.ExternalCatalogPath = UriTools.FullPathOrNull(path);
            this.ExternalCatalog = null;
            if (this.ExternalCatalogPath == null)
            {
                ApiMessages.Error(ApiMessages.FileMissing, "No catalog to import was given.", null);
                return false;
            }

            this.ExternalCatalog = ContainerFiles.LoadCatalog(this.ExternalCatalogPath);
            return this.ExternalCatalog != null;
        }

        /// <summary>
        /// Imports the loaded external catalog. Nothing is changed when a file of it is missing or
        /// a container set cannot be read; that is reported and false returned.
        /// </summary>
        public bool Synchronize(string externalContainerSetPath)
        {
            var external = this.ExternalCatalog;
            if (external == null)
            {
                return false;
            }

            Container externalContainer;
            ContainerSet.V1.ContainerSet localSet;
            if (!this.FindExternalContainer(externalContainerSetPath, out externalContainer) || !this.ReadLocalSet(out localSet))
            {
                return false;
            }

            var externalDirectory = Path.GetDirectoryName(this.ExternalCatalogPath);
            var missing = ContainerFiles.AllFiles(external).Where(f => !File.Exists(UriTools.GetAbsoluteFileName(externalDirectory, f.Value))).ToList();
            foreach (var file in missing)
            {
                ApiMessages.Error(ApiMessages.ImportRefused, "A file of the catalog to import does not exist.", UriTools.GetAbsoluteFileName(externalDirectory, file.Value));
            }

            if (missing.Count > 0)
            {
                return false;
            }

            var localPath = this.ResolveLocalCatalogPath(localSet);
            var local = localPath == this.givenLocalCatalogPath ? this.givenLocalCatalog : null;
            if (local == null)
            {
                local = File.Exists(localPath) ? ContainerFiles.LoadCatalog(localPath) : new Catalog();
            }

            if (local == null)
            {
                return false;
            }

            var updated = new List<string>();
            if (!CopyFiles(external, externalDirectory, local, Path.GetDirectoryName(localPath), updated))
            {
                return false;
            }

            local.S = external.S;
            local.ShortName = new ShortName { Value = external.ShortName?.Value };
            local.Category = new Category { Value = external.Category?.Value };
            local.Creator = local.Creator ?? external.Creator;
            local.CreatorVersion = local.CreatorVersion ?? external.CreatorVersion;
            if (!ContainerFiles.SaveCatalog(local, localPath))
            {
                return false;
            }

            if (this.localContainerSetPath != null)
            {
                var container = new Container
                {
                    ShortName = external.ShortName?.Value,
                    Uuid = external.S,
                    AutosarPath = externalContainer?.AutosarPath,
                    SdId = externalContainer?.SdId
                };
                if (!ContainerFiles.EnterContainer(this.localContainerSetPath, container, localPath))
                {
                    return false;
                }
            }

            this.LocalCatalog = local;
            this.LocalCatalogFilePath = localPath;
            this.UpdatedAutosarFiles = updated;
            return true;
        }

        /// <summary>Copies each external file next to the local catalog and merges its entry.</summary>
        private static bool CopyFiles(Catalog external, string externalDirectory, Catalog local, string localDirectory, IList<string> updated)
        {
            if (local.Ablocks == null)
            {
                local.AddNewAblocks();
            }

            foreach (var ablock in external.Ablocks == null ? new List<Ablock>() : external.Ablocks.AblockCollection)
            {
                var localAblock = CatalogSynchronizer.GetOrAddAblock(local, ablock.ShortName);
                foreach (var file in ablock.Files == null ? new List<CatalogFile>() : ablock.Files.FileCollection)
                {
                    var value = UriTools.Normalize(file.Value);
                    var name = Path.IsPathRooted(value) ? Path.GetFileName(value) : value;
                    var source = UriTools.GetAbsoluteFileName(externalDirectory, value);
                    var target = UriTools.GetAbsoluteFileName(localDirectory, name);
                    try
                    {
                        if (!UriTools.SameFile(source, target))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            File.Copy(source, target, true);
                        }
                    }
                    catch (Exception e)
                    {
                        ApiMessages.Error(ApiMessages.FileNotWritten, "A file of the catalog cannot be copied: " + e.Message, target);
                        return false;
                    }

                    if (!ContainerFiles.AllFiles(local).Any(f => UriTools.Normalize(f.Value) == name))
                    {
                        localAblock.Files.FileCollection.Add(new CatalogFile { Value = name, Creator = file.Creator });
                    }

                    if (name.EndsWith(".arxml", StringComparison.OrdinalIgnoreCase))
                    {
                        updated.Add(target);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The given local catalog, else the catalog of the local set's container for the external
        /// catalog (by UUID or short name), else a new catalog name in the set's folder.
        /// </summary>
        private string ResolveLocalCatalogPath(ContainerSet.V1.ContainerSet localSet)
        {
            if (this.givenLocalCatalogPath != null)
            {
                return this.givenLocalCatalogPath;
            }

            var external = this.ExternalCatalog;
            var setDirectory = this.localContainerSetPath == null ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(this.localContainerSetPath);
            var container = localSet?.Containers.FirstOrDefault(c => !string.IsNullOrEmpty(c.CatalogFile)
                && ((!string.IsNullOrEmpty(external.S) && string.Equals(c.Uuid, external.S, StringComparison.OrdinalIgnoreCase))
                    || (external.ShortName?.Value != null && c.ShortName == external.ShortName.Value)));
            if (container != null)
            {
                return UriTools.GetAbsoluteFileName(setDirectory, container.CatalogFile);
            }

            var category = external.Category?.Value ?? WorkflowManager.GetDefaultContainerCategory("Autosar", ContainerWorkflow.V110.ScopeEnum.include);
            return UriTools.GetAbsoluteFileName(setDirectory, WorkflowManager.GetNewTargetCatalogRelativeName(external.ShortName?.Value, category) + ".ctlg");
        }

        /// <summary>The external set's container for the external catalog; a missing set is a warning.</summary>
        private bool FindExternalContainer(string externalContainerSetPath, out Container container)
        {
            container = null;
            if (string.IsNullOrEmpty(externalContainerSetPath))
            {
                return true;
            }

            var setPath = UriTools.GetAbsoluteFileName(string.Empty, externalContainerSetPath);
            if (!File.Exists(setPath))
            {
                ApiMessages.Warning(ApiMessages.FileMissing, "The container set of the catalog to import does not exist.", setPath);
                return true;
            }

            var externalSet = ContainerFiles.LoadContainerSet(setPath);
            if (externalSet == null)
            {
                return false;
            }

            var setDirectory = Path.GetDirectoryName(setPath);
            container = externalSet.Containers.FirstOrDefault(c => !string.IsNullOrEmpty(c.CatalogFile)
                    && UriTools.SameFile(UriTools.GetAbsoluteFileName(setDirectory, c.CatalogFile), this.ExternalCatalogPath))
                ?? externalSet.Containers.FirstOrDefault(c => ContainerApiHelpers.Matches(c, this.ExternalCatalog.S, null));
            return true;
        }

        private bool ReadLocalSet(out ContainerSet.V1.ContainerSet localSet)
        {
            localSet = null;
            if (this.localContainerSetPath == null || !File.Exists(this.localContainerSetPath))
            {
                return true;
            }

            localSet = ContainerFiles.LoadContainerSet(this.localContainerSetPath);
            return localSet != null;
        }
    }
}
