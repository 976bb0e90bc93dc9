/*
 * Imports the AUTOSAR and A2L files of a container catalog into a SystemDesk project. Initialize
 * stores the catalog and its file path, and Import then works on the two update lists as they
 * stand at that moment. It runs the AUTOSAR import plug-in first and the A2L import second. A
 * successful AUTOSAR import is followed by rewriting the code file references of matching atomic
 * components so they are relative to the catalog folder. Both steps find their elements by
 * matching the package groups of the target's project against the AUTOSAR file names listed for
 * the catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using torneTec.SystemDesk.ImportExportBasics;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.Core.MessageHelper;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.Implementation;
using torneTec.SystemDesk.Entities.SoftwareSystems.IdeConfiguration;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Components.ContainerManagement.Dialogs;
using File = torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File;


namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    internal class ContainerImportController
    {
        /// <summary>
        /// Read by CollectCodeFilesFromCatalog during path correction; set only through Initialize.
        /// </summary>
        private torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.Catalog catalogToImport;
        private string catalogToImportFilePath;
        private IImportExportManager importExportManager;
        private IProjectManager projectManager;
        /// <summary>
        /// Guards Import: until Initialize has run, Import does nothing, because the catalog and
        /// its path would still be unset.
        /// </summary>
        private bool isInitialized = false;

        /// <summary>   
        /// List of files that were updated AUTOSAR XML files
        /// </summary>
        public IList<string> UpdatedAutosarFiles { get { return _updatedAutosarFiles; } }
        /// <summary>
        /// List of files that were updated with A2L
        /// </summary>
        public IList<string> UpdatedA2lFiles { get { return _updatedA2lFiles; } }
        /// <summary>
        /// The getters hand out these list objects themselves, so entries added through
        /// UpdatedAutosarFiles or UpdatedA2lFiles land here; the class itself only reads them.
        /// </summary>
        private IList<string> _updatedAutosarFiles = new List<string>();
        private IList<string> _updatedA2lFiles = new List<string>();
        private string localContainerSet;
        private IVariableDescriptionServices variableDescriptionService;
        private IBaseElement _importTarget;
        /// <summary>
        /// Value that indicates where the container content will be imported. This must be an ASW handled by SystemDesk.
        /// </summary>
        public IBaseElement ImportTarget
        {
            get
            {
                // An unset target falls back to the active project on every read, so assigning
                // null restores that fallback rather than disabling imports. The null checks in
                // the import methods only stop the import when no project is active either.
                if (_importTarget == null)
                {
                    return projectManager.Projects.Active;
                }
                else
                {
                    return _importTarget;
                }
            }
            set
            {
                _importTarget = value;
            }
        }


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="projectManager"></param>
        /// <param name="importExportManager"></param>
        /// <param name="variableDescriptionService"></param>
        public ContainerImportController(IProjectManager projectManager, IImportExportManager importExportManager, IVariableDescriptionServices variableDescriptionService)
        {
            this.projectManager = projectManager;
            this.importExportManager = importExportManager;
            this.variableDescriptionService = variableDescriptionService;
        }

        /// <summary>
        /// Initializes the Import Controller with Container Data and Target Informations
        /// </summary>
        /// <param name="catalogToImport"></param>
        /// <param name="catalogToImportFilePath"></param>
        /// <param name="localContainerSet"></param>
        public void Initialize(torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.Catalog catalogToImport, string catalogToImportFilePath, string localContainerSet)
        {
            this.catalogToImport = catalogToImport;
            this.catalogToImportFilePath = catalogToImportFilePath;
            this.localContainerSet = localContainerSet;
            // Initialize may be called again to point the controller at another catalog; it does
            // not clear the update lists.
            this.isInitialized = true;

        }


        /// <summary>
        /// Import the Container into the target. 
        /// </summary>
        /// <param name="AutomationImport">shows a question dialog only for Automation</param>
        public void Import(bool AutomationImport)
        {
            if (isInitialized)
            {
                // The AUTOSAR step runs before the A2L step, so the A2L search runs on the project
                // as the AUTOSAR import left it.
                ImportUpdatedAutosarFiles(AutomationImport);
                ImportUpdatedA2LFiles(AutomationImport);
            }
        }


        private void ImportUpdatedAutosarFiles(bool AutomationImport)
        {
            if (UpdatedAutosarFiles.Count == 0)
            {
                //nothing to do, so return
                return;
            }
            if (ImportTarget == null)
            {
                //no target specified => no import of AUTOSAR
                return;
            }
            // If no plug-in is registered under this name, the AUTOSAR files are skipped without a
            // message, and the A2L step still runs afterwards.
            IImport autosarImport = importExportManager.GetImportPluginByName("AUTOSARImport");
            if (autosarImport == null)
            {
                //no plug-in, so return
                return;
            }
            autosarImport.FileNames = UpdatedAutosarFiles.ToArray();
            // The as cast yields null when the target is not a BaseElement, and that null is what
            // the plug-in then receives as its target.
            autosarImport.ImportTarget = ImportTarget as BaseElement;
            autosarImport.OverwriteExistingElements = true;
            autosarImport.ProjectRoot = projectManager.Projects.Active;
            // The advanced property and the null first argument below go straight to the plug-in;
            // the message adapter it returns is not read here.
            autosarImport.AddAdvancedProperty("SuppressOpenFileDialog", true);
            bool autosarImported = false;
            SubmittedMessageAdapter submittedMessageAdapter;
            // Automation uses the non-interactive import and otherwise the interactive DoImport is
            // used; in both cases only the returned success flag is checked.
            if (AutomationImport)
            {
                autosarImported = autosarImport.DoImportNonInteractive(null, out submittedMessageAdapter);
            }
            else
            {
                autosarImported = autosarImport.DoImport(null, out submittedMessageAdapter);
            }

            if (autosarImported)
            {
                // Only a reported success leads to path correction; a failed or cancelled import
                // leaves the code references as they are.
                CorrectCodeFilePaths();
            }
        }

        /// <summary>
        /// correct the Code file paths, as the AUTOSAR Import will always replace the old file path with an absolute file path
        /// to the ECU Build Project source folder
        /// </summary>
        private void CorrectCodeFilePaths()
        {
            // A package group that matches several catalog AUTOSAR files yields its components
            // several times, and each pass repeats the same rewrite on them.
            IList<AtomicSoftwareComponentType> imported = SearchAtomicSoftwareComponents();
            foreach (var atomic in imported)
            {

                if (atomic != null)
                {
                    List<CodeDescriptor> codeDescriptors = CollectCodeDescriptors(atomic);

                    // The catalog file list is rebuilt for each component even though it does not
                    // depend on the component.
                    List<File> files = CollectCodeFilesFromCatalog();

                   
                    foreach (var cd in codeDescriptors)
                    {
                        // Descriptors whose owner is not an ImplementationEntity are left
                        // untouched, including their code file references.
                        ImplementationEntity impl = cd.Owner as ImplementationEntity;
                        if (impl != null)
                        {
                            // basePath is the absolute folder holding the catalog file; workingDir
                            // is the folder part of the catalog's file name taken relative to the
                            // project root.
                            string basePath = Path.GetDirectoryName(catalogToImportFilePath);
                            string workingDir = Path.GetDirectoryName(UriTools.GetRelativeFileName(EnvironmentManager.ProjectRoot, catalogToImportFilePath));

                            //Set the working directory of the ECU build project if no directory matches
                            if (!basePath.Equals(impl.WorkingDirectory,StringComparison.OrdinalIgnoreCase) 
                                && !workingDir.Equals(impl.WorkingDirectory,StringComparison.OrdinalIgnoreCase))
                            {
                                // The working directory is only replaced when it equals neither
                                // the absolute nor the relative catalog folder, compared without
                                // case; an implementation without IDE configuration gets a new one
                                // first.
                                if (impl.IdeProjectConfigData != null)
                                {
                                    impl.IdeProjectConfigData.WorkingDirectory = workingDir;
                                }
                                else
                                {
                                    impl.IdeProjectConfigData = new IdeProjectConfig(impl);
                                    impl.IdeProjectConfigData.WorkingDirectory = workingDir;
                                }
                            }
                            // Each reference is matched by bare file name, compared with case, so
                            // a reference ending in src/ctrl.c matches a catalog entry
                            // D:\Cont\ctrl.c. Because the inner loop never stops early, the last
                            // catalog file with that name wins.
                            foreach (var codeFile in cd.CodeFileURIs)
                            {
                                string fileName = Path.GetFileName(codeFile.URIdentifier.OriginalString);

                                foreach (var file in files)
                                {
                                    string catalogFileName = Path.GetFileName(file.Value);
                                    if (catalogFileName == fileName) // find  the file reference in the code descriptors
                                    {
                                        // get the UriPath relative to the working directory of the links
                                        codeFile.URIdentifier = UriTools.GetRelativeUri(basePath, file.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }        
        }


        /// <summary>
        /// The file list in the Container catalog contains the absolute file paths. Only these path can be found 
        /// int the CodeDescriptors
        /// </summary>
        /// <returns>The complete list of files from the Container catalog</returns>
        private List<File> CollectCodeFilesFromCatalog()
        {
            List<File> files = new List<File>();
            // Missing block or file collections are skipped, so an empty catalog yields an empty
            // list rather than an exception.
            if (catalogToImport.Ablocks != null && catalogToImport.Ablocks.AblockCollection != null)
            {
                foreach (Ablock ab in catalogToImport.Ablocks.AblockCollection)
                {
                    if (ab.Files != null && ab.Files.FileCollection != null)
                    {
                        foreach (File f in ab.Files.FileCollection)
                        {
                            // Array Contains compares with case, so a file named MAIN.C is left
                            // out while main.c and lib.lib are kept.
                            if (codeFileExtensions.Contains(Path.GetExtension(f.Value)))
                            {
                                files.Add(f);
                            }
                        }
                    }
                }
            }
            return files;
        }


        /// <summary>
        /// Collect all code files from the CodeDescriptors of the Implementation Role
        /// </summary>
        /// <param name="atomic">The ATOMIC which was imported</param>
        /// <returns>All Code  Descriptors in the Atomic internal behavior</returns>
        private List<CodeDescriptor> CollectCodeDescriptors(AtomicSoftwareComponentType atomic)
        {
            // Descriptors of all behaviours and implementations are flattened into one list in
            // order; null implementations are skipped, and duplicates are kept.
            List<CodeDescriptor> codeDescriptors = new List<CodeDescriptor>();
            foreach (var internalBehavior in atomic.InternalBehaviours)
            {
                foreach (var implementation in internalBehavior.Implementations)
                {
                    if (implementation != null)
                    {
                        foreach (var codeDescriptor in implementation.CodeDescriptors)
                        {
                            codeDescriptors.Add(codeDescriptor);
                        }
                    }
                }
            }
            return codeDescriptors;
        }




        /// <summary>
        /// Compared against Path.GetExtension, which includes the leading dot, so the entries must
        /// carry it as well.
        /// </summary>
        private string[] codeFileExtensions = new string[] { ".c", ".h", ".lib" };

        private void ImportUpdatedA2LFiles(bool AutomationImport)
        {
            if (UpdatedA2lFiles.Count == 0)
            {
                //nothing to do, so return
                return;
            }
            if (ImportTarget == null)
            {
                return;
            }
            // If the catalog's AUTOSAR files match no behaviour in the project, none of the A2L
            // files are imported.
            var imported = SearchInternalBehaviours();
            if (imported == null || imported.Count == 0)
            {
                return;
            }
            // With a single behaviour there is nothing to choose, so only the first A2L file is
            // imported and no dialog is shown. This holds even in automation mode. With several,
            // automation shows no dialog, as nobody could answer it, and leaves the A2L files out.
            if (imported.Count == 1)
            {
                variableDescriptionService.ImportA2LFile(imported.First(), UpdatedA2lFiles[0]);
            }
            else if (!AutomationImport)
            {
                // Each A2L file gets its own selection dialog listing every behaviour found;
                // cancelling one skips only that file, and the using block disposes each dialog
                // before the next is shown.
                foreach (string a2lFile in UpdatedA2lFiles)
                {
                    using (var importDialog = new InternalBehaviorSelectionDialog())
                    {
                        importDialog.Initialize(a2lFile, imported);
                        if (importDialog.ShowDialog() == DialogResult.OK)
                        {
                            variableDescriptionService.ImportA2LFile(importDialog.InternalBehaviorForImport, a2lFile);
                        }
                    }
                }
            }
        }

        private IList<AtomicSoftwareComponentType> SearchAtomicSoftwareComponents()
        {
            IList<string> autosarFiles = ContainerApiHelpers.GetAutosarFiles(this.catalogToImportFilePath, true);
            IList<AtomicSoftwareComponentType> toImport = new List<AtomicSoftwareComponentType>();
            var allPackages = GetAllPackages();

            List<PackageGroup> packageFits = new List<PackageGroup>();

            foreach (var package in allPackages)
            {
                // A group fits when any AUTOSAR file path contains its derived file name anywhere
                // in the string, not only at the start; it is added once per such file, so
                // packageFits can hold it several times.
                string autosarFileStart = ContainerAdministrator.GetAutosarFileNameForPackageGroup(package);
                foreach (string autosarFile in autosarFiles)
                {
                    if (autosarFile.Contains(autosarFileStart))
                    {
                        packageFits.Add(package);
                    }
                }
            }


            foreach (var package in packageFits)
            {
                foreach (var packageElement in package.PackageElements)
                {
                    // Only the direct elements of a fitting group are checked; components nested
                    // deeper are not found.
                    if (packageElement is AtomicSoftwareComponentType)
                    {
                        toImport.Add(packageElement as AtomicSoftwareComponentType);
                    }
                }
            }
            return toImport;
        }

        /// <summary>
        /// Uses the same group matching as SearchAtomicSoftwareComponents and gathers both
        /// behaviours owned by atomic components and behaviours stored directly in a group.
        /// </summary>
        private IList<InternalBehaviourEntity> SearchInternalBehaviours()
        {
            IList<string> autosarFiles = ContainerApiHelpers.GetAutosarFiles(this.catalogToImportFilePath, true);
            IList<InternalBehaviourEntity> internalBehaviorImport = new List<InternalBehaviourEntity>();
            var allPackages = GetAllPackages();
            List<PackageGroup> packageFits = new List<PackageGroup>();

            foreach (var package in allPackages)
            {
                string autosarFileStart = ContainerAdministrator.GetAutosarFileNameForPackageGroup(package);
                foreach (string autosarFile in autosarFiles)
                {
                    if (autosarFile.Contains(autosarFileStart))
                    {
                        packageFits.Add(package);
                    }
                }
            }
            foreach (var package in packageFits)
            {
                foreach (var packageElement in package.PackageElements)
                {
                    if (packageElement is AtomicSoftwareComponentType)
                    {
                        AtomicSoftwareComponentType atomic = packageElement as AtomicSoftwareComponentType;
                        foreach (var behavior in atomic.InternalBehaviours)
                        {
                            // The Contains checks drop the repeats that multiple group matches
                            // would cause, so the count tested in ImportUpdatedA2LFiles is of
                            // distinct behaviours.
                            if (!internalBehaviorImport.Contains(behavior))
                            {
                                internalBehaviorImport.Add(behavior);
                            }
                        }
                    }
                    if (packageElement is InternalBehaviourEntity)
                    {
                        InternalBehaviourEntity behavior = packageElement as InternalBehaviourEntity;
                        if (!internalBehaviorImport.Contains(behavior))
                        {
                            internalBehaviorImport.Add(behavior);
                        }
                    }
                }
            }
            return internalBehaviorImport;
        }

        private IEnumerable<PackageGroup> GetAllPackages()
        {
            // The walk starts at the root package of the target's project, so it covers the whole
            // project and not just the target element.
            return GetPackages(ImportTarget.GetProject().RootPackage);
        }

        private static IEnumerable<PackageGroup> GetPackages(Package package)
        {
            // Lazy depth-first walk: sub-packages are searched recursively and package groups are
            // yielded as they are met, without looking inside them; a null or empty package yields
            // nothing.
            if (package != null && package.OwnedEntities != null && package.OwnedEntities.Count() > 0)
            {
                foreach (var element in package.OwnedEntities)
                {
                    if (element is Package)
                    {
                        // Because the result is a lazy iterator, the FirstOrDefault test below
                        // walks the start of the subtree and the foreach then walks it again from
                        // the beginning.
                        var subPackageGroups = GetPackages(element as Package);
                        // A subpackage that yields no groups is skipped; later siblings are still
                        // walked.
                        if (subPackageGroups.FirstOrDefault() == null)
                        {
                            continue;
                        }
                        foreach (var packageGroup in subPackageGroups)
                        {
                            yield return packageGroup;
                        }
                    }
                    else if (element is PackageGroup)
                    {
                        yield return element as PackageGroup;
                    }
                }
            }
        }
    }
}
