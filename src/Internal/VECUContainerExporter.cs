/*
 * Builds a V-ECU implementation container for one ECU configuration in two passes over the same
 * model data. The first pass walks the module configurations that are not under the veosNamespace
 * prefix, then the atomic software components. It only lists the files each would contribute,
 * validates that list and shows it in an export dialog unless called from automation. The second
 * pass repeats the same walk but writes AUTOSAR module exports, code-file entries and an A2L file
 * into a per-run temp folder. It then writes a catalog there, zips it to the dialog's file and
 * adds extra files to the archive. Both passes must select modules and components by the same
 * rules, because the shared-file candidates, skipped UUIDs and dialog data from the first pass
 * steer the second.
 */
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.ContainerManagement.Dialogs;
using torneTec.SystemDesk.Components.ContainerManagement.Foundation;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Components.VariableDescriptionServices;
using torneTec.SystemDesk.Components.VariableDescriptionServices.ExportedTypes;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.Foundation;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110;
using torneTec.SystemDesk.ContainerManager.ContainerApi.TypedElements.V110;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ZipContainer;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.DataTypes.ValueSpecifications;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.Simulations.Utilities;
using torneTec.SystemDesk.Entities.SoftwareSystems;
using torneTec.SystemDesk.Entities.SoftwareSystems.Implementation;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Entities.Topology;
using torneTec.SystemDesk.Entities.Topology.EcuInstances;
using torneTec.SystemDesk.Entities.VehicleModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    /// <summary>
    /// Holds the ECU configuration to export and the management part whose message handler,
    /// import/export manager and variable-description service are used throughout. One instance
    /// drives one Export call at a time; all per-run state lives in locals of Export.
    /// </summary>
    public class VECUContainerExporter
    {
        /// <summary>
        /// Container folder that receives every code file whose bare name is among the shared-file
        /// candidates, instead of the owning component's folder.
        /// </summary>
        private const string sharedFolderName = "Shared";        
        /// <summary>
        /// Module configurations whose definition reference, lower-cased, starts with this prefix
        /// are left out of both passes and of the first progress-bar count.
        /// </summary>
        internal const string veosNamespace = "/tornetec_veos/";
        private const string autosarExportFileExtension = ".arxml";
        /// <summary>
        /// Subfolder of the system temp directory; each export adds a random folder name below it,
        /// so concurrent runs do not share a working folder.
        /// </summary>
        private const string tempFoldername = "SystemDesk.ContainerManager.VECU";

        private readonly EcuConfiguration ecuConfiguration;
        private readonly ContainerManagementPart managementPart;

        /// <summary>
        /// A module whose definition reference ends with exactly one entry of this list gets both
        /// an AUTOSAR module export and its code files, instead of one or the other.
        /// </summary>
        private readonly string[] twoWayExportModules =
        {
        };

        /// <summary>
        /// Backs ReduceInfoMessagesInMessageBrwoser.
        /// </summary>
        private bool reduceInfoMessagesInMessageBrwoser;

        /// <summary>
        /// Only stores the two references; nothing is validated or exported until Export is called.
        /// </summary>
        public VECUContainerExporter(EcuConfiguration ecuConfiguration, ContainerManagementPart managementPart)
        {
            this.ecuConfiguration = ecuConfiguration;
            this.managementPart = managementPart;
        }

        /// <summary>
        /// When true, the second pass skips the per-module ExportCodefiles info message. The same
        /// message for atomic software components is still submitted.
        /// </summary>
        public bool ReduceInfoMessagesInMessageBrwoser
        {
            get { return this.reduceInfoMessagesInMessageBrwoser; }
            set { this.reduceInfoMessagesInMessageBrwoser = value; }
        }


        /// <summary>
        /// Runs the platform validation for container export on the stored ECU configuration and
        /// returns its result. If no IValidationManager service is available it returns false,
        /// which makes Export stop before doing anything else.
        /// </summary>
        public bool ExecuteSystemDeskValidator()
        {
            MultiPort mp = new MultiPort();
            IValidationManager vm = mp.GetService(typeof(IValidationManager)) as IValidationManager;

            if (vm != null)
            {
                IValidateProcedure vp = vm.ValidateContainerExport(this.ecuConfiguration);
                // Suppresses the modal OK box so a successful validation does not block the export
                // flow with a dialog.
                vp.ShowModalOKMessage = false;
                return vp.Do();
            }
            return false;
        }
        

        /// <summary>
        /// Same as the two-argument Export, but can turn a false result into an exception for
        /// callers that need a hard failure.
        /// </summary>
        public bool Export(bool calledFromAutomation, string target, bool throwException)
        {
            bool result = Export(calledFromAutomation, target);

            if (throwException)
            {
                if (!result)
                {
                    // Raised only after the full export has returned false; any temp folder or
                    // messages produced by that run already exist at this point.
                    throw (new Exception("V-ECU implementation container export fails."));
                }
            }

            return result;
        }

        /// <summary>
        /// Runs the whole export and returns true only when the container file was written and the
        /// extra files were added. The steps are: two validators, workflow setup, the listing pass,
        /// file validation, the dialog, and the writing pass. Every early exit returns false and
        /// leaves reasons in the message handler.
        /// </summary>
        public bool Export(bool calledFromAutomation, string target)
        {
            //SystemDesk Validate

            if (!ExecuteSystemDeskValidator())
            {
                // The SystemDesk validator failing (or being unavailable) ends the export before
                // any workflow setup.
                return false;
            }
            VEcuValidation validator = new VEcuValidation(this.ecuConfiguration);
            // Here a true result from Validate stops the export, the opposite sense of the
            // validator call above.
            if (validator.Validate())
            {
                return false;
            }           

            // Flushes messages raised by the validators; its result is not checked here, unlike
            // the call after workflow initialisation.
            this.managementPart.CheckMessagesAndSubmitToMessageHandler();
            // New in Package 1.10
            WorkflowManager.NeedsV110Schema = true;
            WorkflowManager.Initialize();
            WorkflowManager.InitializeContainerManagementSettings();

            // A true result after the workflow manager has been initialised ends the export with
            // false before any dialog or progress bar is created.
            if (this.managementPart.CheckMessagesAndSubmitToMessageHandler())
            {
                return false;
            }
            // Counts the writing steps expected in the second pass, so the export progress bar can
            // be sized before that pass starts.
            int maxStepCount = 0;
            
            string filename;

            // Step 1: Initialize the dialog
            VEcuExportDialog dialog = new VEcuExportDialog();
            // The dialog and the catalog both take the container category from the same "Autosar"
            // default lookup in the New scope.
            dialog.ContainerCategroy = WorkflowManager.GetDefaultContainerCategory("Autosar", ScopeEnum.New);
            dialog.StartupDestinationPath = target;
            // AUTOSAR UUIDs of elements already covered through a module description; atomic
            // software components with one of these UUIDs are skipped in both component loops.
            List<string> moduleConfigurationsUUIDs = new List<string>();


            // Step 2: Collect all infos for the dialog
            ProcessbarDialog progressBar = new ProcessbarDialog();
            List<ContainerGroup> containerStructure = new List<ContainerGroup>();
            // Acts as the root message that SimulateCodeFiles hangs CodeFileNotFound children on;
            // it is submitted once after both listing loops.
            VEcuContainerExportCodefileValidation exportCodefileValidation = new VEcuContainerExportCodefileValidation();
            

            progressBar.Text = "Collection V-ECU Container information...";
            // One step per module configuration outside the veosNamespace prefix plus one per
            // atomic software component, matching the single UpdateProgressbar call each loop
            // iteration makes, including skipped components.
            progressBar.InitProgressbar(this.ecuConfiguration.GetModuleConfigurations().Where(x => !x.DefinitionReference.ToLower().StartsWith(VECUContainerExporter.veosNamespace)).Count()
                + this.ecuConfiguration.GetAllAtomicSoftwareComponents().Count);
            if (!calledFromAutomation)
            {
                progressBar.Show();
            }
            // Aggregate ModuleConfigurations 
            foreach (ModuleConfiguration module in this.ecuConfiguration.GetModuleConfigurations().Where(x => !x.DefinitionReference.ToLower().StartsWith(VECUContainerExporter.veosNamespace)))
            {
                // Set when the module got a listed .arxml entry, which keeps the code-file branch
                // from also running unless the module matches twoWayExportModules.
                bool simluatedModuleconfigurations = false;
                List<ContainerFile> filelist = new List<ContainerFile>();
                string containerName;
                // If TryGetName finds no name, containerName keeps whatever TryGetName leaves in
                // it and that is used as the group name.
                module.TryGetName(out containerName);

                // Because && binds tighter than ||, the module is listed as an AUTOSAR export when
                // it matches twoWayExportModules, has no ModuleDescription, or has a description
                // with zero code descriptors.
                if (this.twoWayExportModules.Count(x => module.DefinitionReference.EndsWith(x)) == 1 || module.ModuleDescription == null || module.ModuleDescription != null && module.ModuleDescription.CodeDescriptors.Count == 0)
                {
                    this.SimulateModuleConfiguration(module, ref filelist);
                    simluatedModuleconfigurations = true;
                    maxStepCount++;
                }
                // Reached for two-way modules and for modules whose description has at least one
                // code descriptor; listing uses the New scope for categories.
                if (this.twoWayExportModules.Count(x => module.DefinitionReference.EndsWith(x)) == 1 || !simluatedModuleconfigurations)
                {
                    if (module.ModuleDescription != null)
                    {
                        // The result is ignored for modules: missing files only become
                        // CodeFileNotFound messages and do not set failedFindingImplementation,
                        // unlike components.
                        this.SimulateCodeFiles(module.ModuleDescription, ref filelist, exportCodefileValidation, ScopeEnum.New);
                        maxStepCount++;
                        if (module.ModuleDescription.Owner != null && module.ModuleDescription.Owner.Owner != null)
                        {
                            // The description's owner's owner is the element whose UUID is
                            // recorded. An atomic software component carrying that UUID is then
                            // skipped, so its files are not packed twice.
                            moduleConfigurationsUUIDs.Add(module.ModuleDescription.Owner.Owner.AutosarUUID);
                        }
                    }
                }
                containerStructure.Add(new ContainerGroup(containerName, filelist));
                progressBar.UpdateProgressbar();
            }

            // Aggregate AtomicSoftwareComponents (ASC)
            bool failedFindingImplementation = false;
            // Library type ids already listed, so several component instances of one library type
            // produce one set of files.
            List<Guid> IdsOfCollectedComponents = new List<Guid>();
            foreach (AtomicSoftwareComponentValue asc in this.ecuConfiguration.GetAllAtomicSoftwareComponents())
            {
                List<ContainerFile> filelist = new List<ContainerFile>();
                // The progress bar still advances for a skipped component to keep the count set
                // above.
                if (moduleConfigurationsUUIDs.Contains(asc.AutosarUUID))
                {
                    progressBar.UpdateProgressbar();
                    continue;
                }
                string containerName = "";
                // A library-linked component that is in sync is exported through its library type.
                // Otherwise the component itself supplies the name and implementation.
                if (asc.HasLibraryLink && asc.IsElementInSync)
                {
                    AtomicSoftwareComponentType type = asc.LibraryElementLink as AtomicSoftwareComponentType;

                    // A second instance of an already listed type leaves containerName empty and
                    // filelist empty, yet a group is still added below; CreateCatalog later drops
                    // groups without files.
                    if (type != null && !IdsOfCollectedComponents.Contains(type.Id))
                    {
                        type.TryGetName(out containerName);
                        IdsOfCollectedComponents.Add(type.Id);

                        if (type.IsInternalBehaviourDefined && type.IsImplementationDefined)
                        {
                            // A missing code file for a component marks the run as failed; the
                            // export stops after validation.
                            if (!this.SimulateCodeFiles(type.DefaultInternalBehaviour.DefaultImplementation, ref filelist, exportCodefileValidation, ScopeEnum.Legacy))
                            {
                                failedFindingImplementation = true;
                            }
                            maxStepCount++;
                        }
                    }
                }
                else
                {
                    // Unlinked or out-of-sync components use their own implementation, listed in
                    // the Legacy scope like library types.
                    asc.TryGetName(out containerName);
                    if (asc.IsInternalBehaviourDefined && asc.IsImplementationDefined)
                    {
                        if (!this.SimulateCodeFiles(asc.DefaultInternalBehaviour.DefaultImplementation, ref filelist, exportCodefileValidation, ScopeEnum.Legacy))
                        {
                            failedFindingImplementation = true;
                        }
                        maxStepCount++;
                    }
                }
                containerStructure.Add(new ContainerGroup(containerName, filelist));
                progressBar.UpdateProgressbar();
            }

            // A2l file entry
            {
                List<ContainerFile> filelistA2l = new List<ContainerFile>();
                {
                    // The A2L is only a placeholder entry here, named after the ECU configuration;
                    // filename is reused in the writing pass to look up the A2L category and mime
                    // type.
                    filename = this.ecuConfiguration.Name + ".a2l";
                    filelistA2l.Add(new ContainerFile(filename, WorkflowManager.GetDefaultFileCategory(filename, ScopeEnum.New), "", WorkflowManager.GetDefaultFileMimetype(filename, ScopeEnum.New)));
                    containerStructure.Add(new ContainerGroup("A2l", filelistA2l));
                }

                // Show Message if Codefiles are not availabe
                exportCodefileValidation.Submit();
                // Pushes the CodeFileNotFound messages collected under exportCodefileValidation to
                // the message handler before validation starts.
                this.managementPart.CheckMessagesAndSubmitToMessageHandler();
            }

            // Step 3: Make a quick validation of all files and all containers 
            VEcuGeneralFileValidation veva = new VEcuGeneralFileValidation(containerStructure,
                new ProcessStepMarker(progressBar.UpdateProgressbar), new ProcessSetFunction(progressBar.InitProgressbar));

            {
                // Both the validator and this actor receive the progress bar's step and init
                // functions, so each can resize and advance the same bar.
                SharedVEcuFileDefinitionActor definitionActor
                     = new SharedVEcuFileDefinitionActor(containerStructure,
                new ProcessStepMarker(progressBar.UpdateProgressbar), new ProcessSetFunction(progressBar.InitProgressbar));
                {
                    // The candidates are bare file names. ExportCodeFiles compares each code
                    // file's name against them to decide which files go to the Shared folder.
                    List<string> sharedFileCandidates = definitionActor.FindSharedFileCandidates();


                    progressBar.Text = "Validating collected V-ECU Container information...";
                    // The progress bar is closed right after validation and before the error
                    // checks, so both early returns below leave no bar open.
                    veva.Validate();
                    progressBar.Close();
                    if (veva.ErrorDetected)
                    {
                        return false;
                    }
                    // Checked after file validation so that validation messages are produced even
                    // when a component implementation was missing.
                    if (failedFindingImplementation)
                    {
                        return false;
                    }


                    dialog.TreeHeader = this.ecuConfiguration.Name;
                    dialog.ContainerStructure = containerStructure;
                    // Assumes the configuration's owner is an EcuInstanceValue; any other owner
                    // makes the cast throw, and a null owner fails on Platform.
                    dialog.SelectedEcuPlatform = ((EcuInstanceValue)this.ecuConfiguration.Owner).Platform.PlatformName;
                    dialog.RefreshOverviews();
                    // Step 4: Start the "dialogPackage" 
                    {
                        // Call the dialog Part
                        if (!calledFromAutomation && dialog.ShowDialog() != DialogResult.OK)
                        {
                            // Only an interactive cancel ends the export here. From automation the
                            // dialog is never shown and its current settings, including Filename,
                            // are used as they are.
                            return false;
                        }

                        // Step 5: Position on file system
                        {

                            // A second bar for the writing pass; it is shown over the dialog when
                            // interactive. For example, two modules with code files and one
                            // component give maxStepCount 3 and a bar of 5 steps.
                            ProcessbarDialog progressBarExport = new ProcessbarDialog();
                            progressBarExport.InitProgressbar(maxStepCount + 2); // +2: FileCopy and Export Step
                            if (!calledFromAutomation)
                            {
                                progressBarExport.Show(dialog);
                            }

                            {
                                // Show Message "Starting File Export"
                                VEcuContainerExportStart containerExportStart = new VEcuContainerExportStart();

                                // Announces the start of writing and flushes it before any file is
                                // created in the temp folder.
                                containerExportStart.Submit();
                                this.managementPart.CheckMessagesAndSubmitToMessageHandler();

                                // Exportation part
                                {
                                    // Step 1: Define the temppath
                                    string tempPath = Path.Combine(Path.GetTempPath(), tempFoldername, Path.GetRandomFileName()); //SystemDesk.ContainerManager.VECU\\9z2w20pg.s0w
                                    // Step 2: Export all Module Configurations and build up the Datastructure for the Catalog

                                    List<string> moduleConfigurations = new List<string>();
                                    // Rebuilt from scratch in this pass with real file paths; the
                                    // catalog is written from this list, not from the one shown in
                                    // the dialog.
                                    List<ContainerGroup> containerStructureExport = new List<ContainerGroup>();
                                    {
                                        // BatchMode is forced on only around the module exports
                                        // and restored in the finally, which also runs on the
                                        // early return when a module export fails.
                                        bool batchMode = CommandLineManager.BatchMode;
                                        {
                                            try
                                            {
                                                CommandLineManager.BatchMode = true;
                                                foreach (ModuleConfiguration module in this.ecuConfiguration.GetModuleConfigurations().Where(x => !x.DefinitionReference.ToLower().StartsWith(VECUContainerExporter.veosNamespace)))
                                                {
                                                    bool simluatedModuleconfigurations = false;
                                                    List<ContainerFile> filelist = new List<ContainerFile>();
                                                    string containerName;
                                                    module.TryGetName(out containerName);

                                                    if (this.twoWayExportModules.Count(x => module.DefinitionReference.EndsWith(x)) == 1 || module.ModuleDescription == null || module.ModuleDescription != null && module.ModuleDescription.CodeDescriptors.Count == 0)
                                                    {
                                                        // The module is exported into a folder named after
                                                        // the module, with that name plus .arxml as the file
                                                        // name. A failed export removes the whole temp
                                                        // folder, reports the run as aborted by the user,
                                                        // closes the bar and returns false.
                                                        if (!this.ExportModuleConfiguration(module, Path.Combine(tempPath, containerName), containerName + VECUContainerExporter.autosarExportFileExtension, ref filelist))
                                                        {
                                                            Directory.Delete(tempPath, true);
                                                            new WriteContainerError(this.ecuConfiguration.QualifiedName, "V-ECU Implementation export aborted by user.").Submit();
                                                            progressBarExport.Close();
                                                            return false;
                                                        }
                                                        progressBarExport.UpdateProgressbar();
                                                        simluatedModuleconfigurations = true;
                                                    }
                                                    if (this.twoWayExportModules.Count(x => module.DefinitionReference.EndsWith(x)) == 1 || !simluatedModuleconfigurations)
                                                    {
                                                        // Unlike the listing pass, this branch also requires
                                                        // at least one code descriptor, so a two-way module
                                                        // without descriptors gets only its .arxml.
                                                        if (module.ModuleDescription != null && module.ModuleDescription.CodeDescriptors.Count > 0)
                                                        {
                                                            // ReduceInfoMessagesInMessageBrwoser only silences
                                                            // this per-module info message, not the flush below.
                                                            if (!this.ReduceInfoMessagesInMessageBrwoser)
                                                            {
                                                                new ExportCodefiles(module.VisibleQualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", module)).Submit();
                                                            }
                                                            this.managementPart.CheckMessagesAndSubmitToMessageHandler();

                                                            // Code files of module descriptions use the New
                                                            // scope for category and mime lookups, while
                                                            // components below use Legacy.
                                                            this.ExportCodeFiles(module.ModuleDescription, Path.Combine(tempPath, containerName), containerName, ref filelist, sharedFileCandidates, ScopeEnum.New);
                                                            progressBarExport.UpdateProgressbar();
                                                            if (module.ModuleDescription.Owner != null && module.ModuleDescription.Owner.Owner != null)
                                                            {
                                                                moduleConfigurations.Add(module.ModuleDescription.Owner.Owner.AutosarUUID);
                                                            }
                                                        }
                                                    }
                                                    containerStructureExport.Add(new ContainerGroup(containerName,
                                                                                             filelist));
                                                }
                                            }
                                            finally
                                            {
                                                // Restores the caller's batch-mode setting before
                                                // components are exported, so those exports run with
                                                // the original value.
                                                CommandLineManager.BatchMode = batchMode;
                                            }
                                        }

                                        // Export all Atomic Software components
                                        List<Guid> Ids = new List<Guid>();
                                        foreach (AtomicSoftwareComponentValue asc in this.ecuConfiguration.GetAllAtomicSoftwareComponents())
                                        {
                                            List<ContainerFile> filelist = new List<ContainerFile>();
                                            // Uses the UUID list from the listing pass, so a
                                            // component is skipped here exactly when it was
                                            // skipped there.
                                            if (moduleConfigurationsUUIDs.Contains(asc.AutosarUUID))
                                            {
                                                continue;
                                            }
                                            string containerName = "";
                                            // Same selection and type-id deduplication as in the
                                            // listing pass, so the written groups line up with the
                                            // groups the dialog showed.
                                            if (asc.HasLibraryLink && asc.IsElementInSync)
                                            {
                                                AtomicSoftwareComponentType type = asc.LibraryElementLink as AtomicSoftwareComponentType;

                                                if (type != null && !Ids.Contains(type.Id))
                                                {
                                                    type.TryGetName(out containerName);
                                                    Ids.Add(type.Id);

                                                    if (type.IsInternalBehaviourDefined && type.IsImplementationDefined)
                                                    {
                                                        // Component info messages are always submitted,
                                                        // regardless of ReduceInfoMessagesInMessageBrwoser.
                                                        new ExportCodefiles(type.VisibleQualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", type)).Submit();
                                                        this.managementPart.CheckMessagesAndSubmitToMessageHandler();
                                                        this.ExportCodeFiles(type.DefaultInternalBehaviour.DefaultImplementation, Path.Combine(tempPath, containerName), containerName, ref filelist, sharedFileCandidates, ScopeEnum.Legacy);
                                                        progressBarExport.UpdateProgressbar();
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                asc.TryGetName(out containerName);
                                                if (asc.IsInternalBehaviourDefined && asc.IsImplementationDefined)
                                                {
                                                    new ExportCodefiles(asc.VisibleQualifiedName, MessageForwarder.EncodeParameterLinkInfo("entity", asc)).Submit();
                                                    this.managementPart.CheckMessagesAndSubmitToMessageHandler();
                                                    this.ExportCodeFiles(asc.DefaultInternalBehaviour.DefaultImplementation, Path.Combine(tempPath, containerName), containerName, ref filelist, sharedFileCandidates, ScopeEnum.Legacy);
                                                    progressBarExport.UpdateProgressbar();
                                                }
                                            }
                                            containerStructureExport.Add(new ContainerGroup(containerName, filelist));
                                        }

                                        // Export A2l
                                        IA2LExportOptions a2lOptions = this.managementPart.RpVariableDescriptionService.CreateA2lExportOptions(this.ecuConfiguration);
                                        a2lOptions.A2LFileName = Path.Combine(tempPath, "A2l", this.ecuConfiguration.Name + ".a2l"); // Cannot be a part of the ModuleConfiguration name because A2l needs a fixed file-location
                                        a2lOptions.CreateAddressInfo = false;
                                        a2lOptions.ExportByteOrder = false;
                                        a2lOptions.Interactive = false;
                                        a2lOptions.ExportSymbolLink = true;
                                        a2lOptions.ChoiceCreateVariableDescription = ChoiceCreateVariableDescription.AllVariables;
                                        // The A2L file name points into this folder, so it has to
                                        // exist before ExportA2LFile runs.
                                        if (!Directory.Exists(Path.Combine(tempPath, "A2l")))
                                        {
                                            Directory.CreateDirectory(Path.Combine(tempPath, "A2l"));
                                        }
                                        this.managementPart.RpVariableDescriptionService.ExportA2LFile(a2lOptions);

                                        List<ContainerFile> filelistA2l = new List<ContainerFile>();
                                        // The entry records the full temp path. Category and mime
                                        // are looked up from filename, the bare name from the
                                        // listing pass, which has the same name and extension.
                                        filelistA2l.Add(new ContainerFile(a2lOptions.A2LFileName, WorkflowManager.GetDefaultFileCategory(filename, ScopeEnum.New), "", WorkflowManager.GetDefaultFileMimetype(filename, ScopeEnum.New)));
                                        containerStructureExport.Add(new ContainerGroup("A2l", filelistA2l));


                                        // The catalog is named after the target file without its
                                        // extension. For example, a target file MyEcu.vecu gives
                                        // catalogInfo.Name "MyEcu.vecu" and Extension ".vecu", so
                                        // MyEcu.ctlg is written into the temp root. A target
                                        // without an extension keeps its full name.
                                        FileInfo catalogInfo = new FileInfo(dialog.Filename);
                                        // Placing the catalog in the temp root lets CreateCatalog
                                        // express every written file as a path relative to it.
                                        string catalogPath = Path.Combine(tempPath, catalogInfo.Name.Substring(0, catalogInfo.Name.Length - catalogInfo.Extension.Length) + ".ctlg");

                                        //Create and write the catalog
                                        CreateCatalog(catalogPath, containerStructureExport);


                                        // Step 3: Pack up the container and remove temp dir
                                        try
                                        {
                                            // An exception from the A2L export or from writing the
                                            // catalog above is not caught in this method and goes
                                            // to the caller; only the zip and copy steps below are
                                            // wrapped.
                                            ZipContainerWriter zipWriter = new ZipContainerWriter(catalogPath);
                                            zipWriter.WriteContainer(dialog.Filename, true);
                                            progressBarExport.UpdateProgressbar();
                                            // Only this run's own folder is deleted, so another
                                            // run's folder is left alone.
                                            Directory.Delete(tempPath, true);
                                            progressBarExport.UpdateProgressbar();
                                        // After the temp folder is gone, entries flagged as pseudo
                                        // copies and not as shadow copies are added from their
                                        // AdditionalSourceForCopy paths.
                                        int numberOfFiles = 0;
                                        List<string> filesToCopy = new List<string>();
                                        List<System.Uri> filesToCopyTargets = new List<System.Uri>();
                                        for (int i = 0; i < containerStructureExport.Count; i++)
                                        {
                                            foreach (ContainerFile file in containerStructureExport[i].Fullfilenames)
                                            {
                                                if (file.IsPseudoCopyElement && !file.IsShadowCopyElement)
                                                {
                                                    filesToCopy.Add(file.AdditionalSourceForCopy);
                                                    // Each target is the entry's container name as a
                                                    // rooted relative URI with forward slashes; for
                                                    // example, Comp\a.c becomes /Comp/a.c. This matches
                                                    // the value CreateCatalog wrote for such entries.
                                                    filesToCopyTargets.Add(new System.Uri("/" + file.Fullname.Replace("\\", "/"), UriKind.Relative));
                                                    numberOfFiles++;
                                                }
                                            }
                                        }
                                        // The bar is reset to one step per added file;
                                        // AddAdditionalFilesToContainer calls UpdateProgressbar as
                                        // its step callback.
                                        progressBarExport.InitProgressbar(numberOfFiles);
                                        zipWriter.AddAdditionalFilesToContainer(dialog.Filename, filesToCopy, filesToCopyTargets, progressBarExport.UpdateProgressbar);
                                        }
                                        catch (Exception ex)
                                        {
                                            // Failures while zipping or copying end the export
                                            // with false.
                                            new WriteContainerError(dialog.Filename, ex.Message).Submit();
                                            progressBarExport.Close();
                                            return false;
                                        }
                                        // The finish message is submitted only when zipping and
                                        // adding files succeeded.
                                        new VEcuContainerExportFinished().Submit();
                                        this.managementPart.CheckMessagesAndSubmitToMessageHandler();


                                        progressBarExport.Close();

                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Builds the container catalog for the written groups and saves it as XML at catalogPath.
        /// It returns the in-memory Catalog as well.
        /// </summary>
        private Catalog CreateCatalog(string catalogPath, List<ContainerGroup> containerStructure)
        {
            Catalog catalog = new Catalog();
            ShortName shortName = new ShortName();
            catalog.IsVirtual = true;
            shortName.Value = this.ecuConfiguration.Name;
            catalog.ShortName = shortName;
            // The catalog id is the configuration's AUTOSAR UUID, or a fresh GUID when the
            // configuration has none, so repeated exports without a UUID get different ids.
            if (this.ecuConfiguration.AutosarUUID == null)
            {
                catalog.S = Guid.NewGuid().ToString();
            }
            else
            {
                catalog.S = this.ecuConfiguration.AutosarUUID;

            }
            catalog.Category = new Category();
            catalog.Category.Value = WorkflowManager.GetDefaultContainerCategory("Autosar", ScopeEnum.New);
            EcuInstanceValue ecuInstance = (EcuInstanceValue)this.ecuConfiguration.Owner;
            // Platform admin data is written only when the platform name does not contain the text
            // "Unknown" anywhere, compared case-sensitively.
            if (ecuInstance.Platform.PlatformName.IndexOf("Unknown") < 0)
            {
                Sd sdCompiler = new Sd();
                Sd sdControllerType = new Sd();
                Sd sdPlatformName = new Sd();
                // Two special-data groups are added: "Platform" with Compiler, ControllerType and
                // PlatformName, and "Ecu" with the ECU instance name.
                Sdgs sdgs = catalog.AddNewAdminData().AddNewSdgs();
                
                Sdg sgd = sdgs.SdgCollection.AddNew();
                sgd.Gid = "Platform";
                sdCompiler.Gid = "Compiler";
                sdCompiler.Value = ecuInstance.Platform.Compiler;
                sgd.ChoiceItems.Add(sdCompiler);
                sdControllerType.Gid = "ControllerType";
                sdControllerType.Value = ecuInstance.Platform.ControllerType;
                sgd.ChoiceItems.Add(sdControllerType);
                sdPlatformName.Gid = "PlatformName";
                sdPlatformName.Value = ecuInstance.Platform.PlatformName;
                sgd.ChoiceItems.Add(sdPlatformName);

                Sd sdEcu = new Sd();
                Sdg sgdEcu = sdgs.SdgCollection.AddNew();
                sgdEcu.Gid = "Ecu";
                sdEcu.Gid = "Name";
                sdEcu.Value = ecuInstance.Name;
                sgdEcu.ChoiceItems.Add(sdEcu);
            }
            catalog.Creator = EnvironmentManager.ApplicationName;
            catalog.CreatorVersion = EnvironmentManager.ApplicationBuildVersion;
            catalog.Ablocks = catalog.AddNewAblocks();
            foreach (ContainerGroup group in containerStructure)
            {
                // Groups without files, such as those from repeated library types or components
                // without an implementation, get no block in the catalog.
                if (group.Fullfilenames.Count > 0)
                {
                    Ablock ablock = catalog.Ablocks.AblockCollection.AddNew();
                    ablock.ShortName = new ShortName();
                    ablock.ShortName.Value = group.Name;
                    Files filesForGroup = ablock.AddNewFiles();
                    foreach (ContainerFile file in group.Fullfilenames)
                    {
                        torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3.File currentfile = filesForGroup.FileCollection.AddNew();
                        currentfile.Creator = file.Creator;
                        currentfile.Type = file.Category;
                        currentfile.MimeType = file.MimeType + file.MimeTypeSuffix;
                        // Pseudo-copy entries keep their container name with forward slashes,
                        // because their content is added to the archive later under that name
                        // rather than taken from the temp folder.
                        if (file.IsPseudoCopyElement)
                        {
                            currentfile.Value = file.Fullname.Replace("\\", "/");
                        }
                        else
                        {
                            // Other entries point at files in the temp folder and are written as
                            // paths relative to the catalog's location.
                            currentfile.Value = ContainerExporter.GetRelativePathForCatalogFiles(file.Fullname, new Uri(catalogPath)); 
                        }
                    }
                }
            }

            ContainerCatalogXmlDocument xmlDocument = new ContainerCatalogXmlDocument();
            xmlDocument.XmlFile = catalogPath;
            xmlDocument.RootElement = catalog;

            // Writes the XML file to catalogPath; the zip writer later reads the catalog from that
            // path.
            ContainerApiHelpers.WriteContainerCatalogXmlFile(xmlDocument);
            return catalog;
        }

        





        /// <summary>
        /// Lists the code files of an implementation for the container; it creates destinationPath
        /// but writes no file content itself. Each entry stores a target name inside the container,
        /// the source path, the category, mime type and tool. Files whose bare name is a shared
        /// candidate are redirected to the Shared folder with the Shared scope's category.
        /// </summary>
        public void ExportCodeFiles(ImplementationEntityValue implementation, string destinationPath, string destinationFolder, ref List<ContainerFile> filelist, List<string> sharedFileCandidates, ScopeEnum scope)
        {
            // The working directory, ending in a backslash, is the base each code file URI is
            // resolved against.
            string workingDirectory = implementation.WorkingDirectory + "\\";
            Directory.CreateDirectory(destinationPath);
            foreach (CodeDescriptor codedescriptior in implementation.CodeDescriptors)
            {
                foreach (XSoftwareSystemFile codeFile in codedescriptior.CodeFileURIs)
                {
                    string tool = "";
                    string category = "";

                    string fullFileName = UriTools.GetAbsoluteFileName(UriTools.GetFileUri(workingDirectory), codeFile.URIdentifier); ;
                    FileInfo info = new FileInfo(fullFileName);
                    FileCategory fileCategory = WorkflowManager.GetDefaultFileCategoryObject(info.FullName, scope);

                    // Matching is by bare file name only, so a types.h from any folder counts as
                    // shared when types.h is a candidate. The mime type below still uses the
                    // caller's scope.
                    if (sharedFileCandidates.Contains(info.Name))
                    {
                        fileCategory = WorkflowManager.GetDefaultFileCategoryObject(info.FullName, ScopeEnum.Shared);
                    }

                    if (fileCategory != null)
                    {
                        category = fileCategory.Name;
                    }
                    if (codeFile.Tool != null)
                    {
                        tool = codeFile.Tool.Name;
                    }
                    // A file that is missing is still listed when its category disables copying. A
                    // missing file whose category allows copying, or that has no category, is left
                    // out without a message.
                    if (info.Exists || (fileCategory != null && !fileCategory.EnableCopy))
                    {
                        string mime = WorkflowManager.GetDefaultFileMimetype(info.FullName, scope);

                        if (!sharedFileCandidates.Contains(info.Name))
                        {
                            filelist.Add(new ContainerFile(Path.Combine(destinationFolder, info.Name), category, "", mime, tool, info.FullName, (fileCategory != null && !fileCategory.EnableCopy)));
                        }
                        else
                        {
                            filelist.Add(new ContainerFile(Path.Combine(VECUContainerExporter.sharedFolderName, info.Name), category, "", mime, tool, info.FullName, (fileCategory != null && !fileCategory.EnableCopy)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same logic as the ImplementationEntityValue overload for the other implementation type;
        /// a change to one should be mirrored in the other.
        /// </summary>
        public void ExportCodeFiles(ImplementationEntity implementation, string destinationPath, string destinationFolder, ref List<ContainerFile> filelist, List<string> sharedFileCandidates, ScopeEnum scope)
        {
            string workingDirectory = implementation.WorkingDirectory + "\\";
            Directory.CreateDirectory(destinationPath);
            foreach (CodeDescriptor codedescriptior in implementation.CodeDescriptors)
            {
                foreach (XSoftwareSystemFile codeFile in codedescriptior.CodeFileURIs)
                {
                    string tool = "";
                    string category = "";

                    string fullFileName = UriTools.GetAbsoluteFileName(UriTools.GetFileUri(workingDirectory), codeFile.URIdentifier); ;
                    FileInfo info = new FileInfo(fullFileName);
                    FileCategory fileCategory = WorkflowManager.GetDefaultFileCategoryObject(info.FullName, scope);

                    if (sharedFileCandidates.Contains(info.Name))
                    {
                        fileCategory = WorkflowManager.GetDefaultFileCategoryObject(info.FullName, ScopeEnum.Shared);
                    }

                    if (fileCategory != null)
                    {
                        category = fileCategory.Name;
                    }
                    if (codeFile.Tool != null)
                    {
                        tool = codeFile.Tool.Name;
                    }
                    if (info.Exists || (fileCategory != null && !fileCategory.EnableCopy))
                    {
                        string mime = WorkflowManager.GetDefaultFileMimetype(info.FullName, scope);

                        if (!sharedFileCandidates.Contains(info.Name))
                        {
                            filelist.Add(new ContainerFile(Path.Combine(destinationFolder, info.Name), category, "", mime, tool, info.FullName, (fileCategory != null && !fileCategory.EnableCopy)));
                        }
                        else
                        {
                            filelist.Add(new ContainerFile(Path.Combine(VECUContainerExporter.sharedFolderName, info.Name), category, "", mime, tool, info.FullName, (fileCategory != null && !fileCategory.EnableCopy)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports one module configuration to an .arxml file through the AUTOSARExport plugin and
        /// appends its entry, returning the plugin's result. When the file category exists but
        /// disables copying, no folder is created, no export runs, the entry is still added and the
        /// method returns true.
        /// </summary>
        internal bool ExportModuleConfiguration(ModuleConfiguration moduleConfigurationToExport, string destinationPath, string destinationFilename, ref List<ContainerFile> filelist)
        {
            bool exportSucceeded = true;
            string category = "";
            FileCategory fcategory = WorkflowManager.GetDefaultFileCategoryObject(moduleConfigurationToExport.Name + VECUContainerExporter.autosarExportFileExtension, ScopeEnum.New);
            string mime = WorkflowManager.GetDefaultFileMimetype(moduleConfigurationToExport.Name + VECUContainerExporter.autosarExportFileExtension, ScopeEnum.New);
            // The plugin is fetched by name before the category check, because its FileName is
            // read for the list entry in both branches.
            ImportExportBasics.IExport exporter = this.managementPart.RpImportExportManager.GetExportPluginByName("AUTOSARExport");
            if (fcategory != null)
            {
                category = fcategory.Name;
                if (fcategory.EnableCopy)
                {
                    Directory.CreateDirectory(destinationPath);
                    exporter.EntityToExport = moduleConfigurationToExport;
                    exporter.ProjectRoot = moduleConfigurationToExport.GetProject();
                    exporter.FileName = Path.Combine(destinationPath, destinationFilename);
                    // Exports are requested with schema 3.2.1 and with UUIDs included.
                    exporter.AddAdvancedProperty("SchemaVersion", "3.2.1");
                    exporter.AddAdvancedProperty("ExportUUID", true);
                    exportSucceeded = exporter.DoExportNonInteractive(null);
                }
            }
            else
            {
                Directory.CreateDirectory(destinationPath);
                exporter.EntityToExport = moduleConfigurationToExport;
                exporter.ProjectRoot = moduleConfigurationToExport.GetProject();
                exporter.FileName = Path.Combine(destinationPath, destinationFilename);
                exporter.AddAdvancedProperty("SchemaVersion", "3.2.1");
                exporter.AddAdvancedProperty("ExportUUID", true);
                exportSucceeded = exporter.DoExportNonInteractive(null);
            }
            string definitionReference = moduleConfigurationToExport.DefinitionReference;
            // Drops the first path segment: for "/AR/Defs/Com", Substring(1) is "AR/Defs/Com",
            // IndexOf gives 2, so index is 3 and the result is "/Defs/Com". With no second slash
            // IndexOf gives -1, index 0, and the whole reference is kept.
            int index = definitionReference.Substring(1).IndexOf("/") + 1;
            if (index >= 0)
            {
                definitionReference = definitionReference.Substring(index);
            }
            definitionReference = "/epc" + definitionReference;
            // The entry carries the exported file's full path and the lower-cased reference with
            // the "/epc" prefix, so "/AR/Defs/Com" ends up as "/epc/defs/com".
            filelist.Add(new ContainerFile(exporter.FileName, category, definitionReference.ToLower(), mime, WorkflowManager.ApplicationName));
            return exportSucceeded;
        }

        /// <summary>
        /// Lists the .arxml entry a module export would produce, without exporting. It uses the
        /// same category, mime and "/epc" reference rewriting as ExportModuleConfiguration, but the
        /// entry holds only the bare file name built from the module's Name.
        /// </summary>
        internal void SimulateModuleConfiguration(ModuleConfiguration moduleConfigurationToExport, ref List<ContainerFile> filelist)
        {
            string category = "";
            FileCategory fcategory = WorkflowManager.GetDefaultFileCategoryObject(moduleConfigurationToExport.Name + VECUContainerExporter.autosarExportFileExtension, ScopeEnum.New);
            string mime = WorkflowManager.GetDefaultFileMimetype(moduleConfigurationToExport.Name + VECUContainerExporter.autosarExportFileExtension, ScopeEnum.New);
            string definitionReference = moduleConfigurationToExport.DefinitionReference;
            int index = definitionReference.Substring(1).IndexOf("/") + 1;
            if (fcategory != null)
            {
                category = fcategory.Name;
            }
            if (index >= 0)
            {
                definitionReference = definitionReference.Substring(index);
            }
            definitionReference = "/epc" + definitionReference;
            filelist.Add(new ContainerFile(moduleConfigurationToExport.Name + VECUContainerExporter.autosarExportFileExtension, category, definitionReference.ToLower(), mime));
        }

        /// <summary>
        /// Checks an implementation's code files during the listing pass without copying anything.
        /// Existing files are listed with their full path and the category and mime of the given
        /// scope. Each missing file adds a CodeFileNotFound child to rootMessage and makes the
        /// result false, and the loop continues so every missing file is reported.
        /// </summary>
        public bool SimulateCodeFiles(ImplementationEntityValue implementation, ref List<ContainerFile> filelist, RawMessage rootMessage, ScopeEnum scope)
        {
            bool result = true;
            string workingDirectory = implementation.WorkingDirectory + "\\";
            foreach (CodeDescriptor codedescriptior in implementation.CodeDescriptors)
            {
                foreach (XSoftwareSystemFile codeFile in codedescriptior.CodeFileURIs)
                {
                    string fullFileName = UriTools.GetAbsoluteFileName(UriTools.GetFileUri(workingDirectory), codeFile.URIdentifier);
                    FileInfo info = new FileInfo(fullFileName);
                    // Existence is checked at listing time; a file deleted before the writing pass
                    // is handled by ExportCodeFiles, which leaves it out unless its category
                    // disables copying.
                    if (info.Exists)
                    {
                        string category = "";
                        {
                            FileCategory fileCategory = WorkflowManager.GetDefaultFileCategoryObject(info.FullName, scope);

                            if (fileCategory != null)
                            {
                                category = fileCategory.Name;
                            }
                        }
                        string mime = WorkflowManager.GetDefaultFileMimetype(info.FullName, scope);

                        filelist.Add(new ContainerFile(info.FullName, category, "", mime));
                    }
                    else
                    {
                        rootMessage.AddChild(new CodeFileNotFound(info.Name));
                        result = false;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Same check as the ImplementationEntityValue overload for the other implementation type;
        /// keep the two in step.
        /// </summary>
        public bool SimulateCodeFiles(ImplementationEntity implementation, ref List<ContainerFile> filelist, RawMessage rootMessage, ScopeEnum scope)
        {
            bool result = true;
            string workingDirectory = implementation.WorkingDirectory + "\\";
            foreach (CodeDescriptor codedescriptior in implementation.CodeDescriptors)
            {
                foreach (XSoftwareSystemFile codeFile in codedescriptior.CodeFileURIs)
                {
                    string fullFileName = UriTools.GetAbsoluteFileName(UriTools.GetFileUri(workingDirectory), codeFile.URIdentifier);
                    FileInfo info = new FileInfo(fullFileName);
                    if (info.Exists)
                    {
                        string category = "";
                        {
                            FileCategory fileCategory = WorkflowManager.GetDefaultFileCategoryObject(info.FullName, scope);

                            if (fileCategory != null)
                            {
                                category = fileCategory.Name;
                            }
                        }
                        string mime = WorkflowManager.GetDefaultFileMimetype(info.FullName, scope);

                        filelist.Add(new ContainerFile(info.FullName, category, "", mime));
                    }
                    else
                    {
                        rootMessage.AddChild(new CodeFileNotFound(info.Name));
                        result = false;
                    }
                }
            }
            return result;
        }
    }
}
