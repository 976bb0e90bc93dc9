using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes;
using torneTec.SystemDesk.Components.BarKeeper.ExportedTypes;
using torneTec.SystemDesk.Components.ContainerManagement.Dialogs;
using torneTec.SystemDesk.Components.ContainerManagement.Messages;
using torneTec.SystemDesk.Components.ContainerManagement.Properties;
using torneTec.SystemDesk.Components.PreferenceManager.ExportedTypes;
using torneTec.SystemDesk.Components.ProjectManager.ExportedTypes;
using torneTec.SystemDesk.Components.ValidationManager.ExportedTypes;
using torneTec.SystemDesk.ContainerManager.ContainerApi;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;
using torneTec.SystemDesk.ContainerManager.ContainerApi.Messages;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.Automation;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.CompareDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ExportDialog;
using torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.EntityDescriptors;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    /// <summary>
    /// Defines a part of the corresponding component.
    /// </summary>
    public class ContainerManagementPart : ComponentPartBase<ContainerManagementComponent>, IContainerManagement
    {
        #region ComponentPartBase members

        /// <summary>
        /// Gets the active project manager provided with SystemDesk.
        /// </summary>
        public ProjectManager.ExportedTypes.IProjectManager RpProjectManager
        {
            get { return this.Component.RpProjectManager.ProjectManager; }
        }

        /// <summary>
        /// Gets the bar keeper provided with SystemDesk.
        /// </summary>
        internal IBarKeeper RpBarKeeper
        {
            get { return this.Component.RpGuiServices.BarKeeper; }
        }

        /// <summary>
        /// Gets the preference manager provided with SystemDesk.
        /// </summary>
        public IPreference RpPreferenceManager
        {
            get { return this.Component.RpPreferenceManager.Preference; }
        }

        /// <summary>
        /// Gets the application validation manager provided with SystemDesk.
        /// </summary>
        public IValidationManager RpValidationManager
        {
            get { return this.Component.RpValidationManager.ValidationManager; }
        }

        public torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes.IAutosarSerializer RpAutosarSerializer
        {
            get { return this.Component.RpAutosarSerializer.AutosarSerializer; }
        }

        #endregion
        #region Private Methods

        internal void PreparePreferenceManager()
        {
          this.RpPreferenceManager.RegisterPreferenceControl(Resources.ContainerManagementCaption, Resources.ContainerManagementPreferencesTooltip, CreatePreferenceControl);
        }

        private PreferenceControlBase CreatePreferenceControl()
        {
            var containerManagementPreferencesControl = new ContainerManagementPreferences(Resources.ContainerManagementCaption, this.RpPreferenceManager);
            containerManagementPreferencesControl.Initialize();

            return containerManagementPreferencesControl;
        }

        private void ExecuteStartContainerManager(object sender, EventArgs args)
        {
            var containerManagerProcess = new Process();
            var pathToBin = Path.Combine(EnvironmentManager.ApplicationRoot, "bin");
            containerManagerProcess.StartInfo.FileName = Path.Combine(pathToBin, Settings.Default.ContainerManagerExecutable);

            // If a container set exists in the project folder, this container set will be opened in the container manager
            var containerSetCompletePath = this.GetContainerSetPath(null);
            // File.Exists returns false for an empty path, so without a saved project or container
            // set the container manager starts without a source argument.
            if (File.Exists(containerSetCompletePath))
            {
                // The path is quoted so that folders with spaces reach the container manager as
                // one argument.
                containerManagerProcess.StartInfo.Arguments = "-source \"" + containerSetCompletePath + "\"";
            }

            containerManagerProcess.Start();
            // giving the container manager time to start up 
            Thread.Sleep(500);
            containerManagerProcess.Dispose();
        }

        /// <summary>
        /// Exports a container for a given SwcInternalBehavior element.
        /// </summary>
        /// <param name="internalBehavior">SwcInternalBehavior for which a container will be exported.</param>
        /// <returns></returns>
        public bool ExportContainer(ISwcInternalBehavior internalBehavior)
        {
            return ExportContainer((IAtomicSwComponentType)internalBehavior.Owner);
        }

        /// <summary>
        /// Exports a container for the ISwcInternalBehavior of a given ISwComponentPrototype.
        /// </summary>
        /// <param name="component">ISwComponentPrototype for which a container containing the internal behavior will be exported.</param>
        /// <returns></returns>
        public bool ExportContainer(ISwComponentPrototype component)
        {
            if (component.TypeTref.Value != null && component.TypeTref.Value is IAtomicSwComponentType)
            {
                return ExportContainer((IAtomicSwComponentType)component.TypeTref.Value);
            }

            return false;
        }

        public bool CompareContainer(ISwcInternalBehavior internalBehavior)
        {
            return CompareContainer((IAtomicSwComponentType)internalBehavior.Owner);
        }

        public bool CompareContainer(ISwComponentPrototype component)
        {
            if (component.TypeTref.Value != null && component.TypeTref.Value is IAtomicSwComponentType)
            {
                return CompareContainer((IAtomicSwComponentType)component.TypeTref.Value);
            }

            return false;
        }

        public bool CompareContainer(IAtomicSwComponentType component)
        {
            ContainerApiMessageForwarder.Clear();

            WorkflowManager.Initialize();

            if (this.CheckMessagesAndSubmitToMessageHandler())
            {
              return false;
            }

            var catalogPath = string.Empty;

            string containerSetPath = this.GetContainerSetPath(component);

            if (File.Exists(containerSetPath))
            {
                var container = ContainerApiHelpers.FindContainer(containerSetPath, component.ShortName.Value, component.Uuid.ToString(), component.AUTOSARPathName, component.SdId.ToString());
                if (container != null)
                {
                    // The catalog file in the container set is relative to the set's own folder,
                    // so it is resolved against that directory. It stays empty when no container
                    // matches, and the dialog then gets an empty local catalog path.
                    catalogPath = Path.Combine(Path.GetDirectoryName(containerSetPath) ?? string.Empty, container.CatalogFile);
                }
            }

            using (var containerDialog = new CompareDialog(GetContainerSetPath(component)))
            {
                containerDialog.OnErrorInMessagePoolOccured += this.ImportDialog_OnErrorInMessagePoolOccured;
                // Catalog entries may use forward slashes; these are turned into Windows
                // separators before the dialog opens the file.
                containerDialog.ImportLocalCatalog(catalogPath.Replace('/', '\\'));

                // The compare hooks are wired only when the configured diff tool exists, so no
                // compare is offered without it.
                if (CheckCompareConainerFilePossibility())
                {
                    // Only AUTOSAR XML files can be compared against project content.
                    containerDialog.CompareCheck = x => x.EndsWith(".arxml");

                    containerDialog.CompareAction = (targetFile, targetFilename) =>
                    {
                        // The matching project elements are serialized into a temporary file in
                        // the target file's own schema, so the diff compares like with like.
                        var tempFile = Path.GetTempFileName();
                        var compareWithSystemDeskDialog = new CompareWithSystemDesk();
                        compareWithSystemDeskDialog.LoadFileAssignments(component.GetProject(), "/" + targetFilename);
                        compareWithSystemDeskDialog.TargetFile = targetFile;

                        // When DirectClose is set, the assignment dialog is not shown and its
                        // current selection is used directly.
                        if (compareWithSystemDeskDialog.DirectClose || (compareWithSystemDeskDialog.ShowDialog() == DialogResult.OK))
                        {
                            try
                            {
                                // A false result from the serializer leaves the compare unstarted
                                // and the action reports false.
                                if (RpAutosarSerializer.ExportElements(null, compareWithSystemDeskDialog.SelectedArFile.ArElementRef.ToList(), tempFile, RpAutosarSerializer.RecognizeFileSchema(targetFile), false, false, false, false))
                                {
                                    containerDialog.StartFileCompare(compareWithSystemDeskDialog.TargetFile, tempFile);
                                    return true;
                                }
                            }
                            catch (Exception e)
                            {
                                // Serializer failures are turned into a message instead of
                                // escaping into the dialog's event handling.
                                new UnspecifiedErrorMessage(e.Message).Submit();
                                return false;
                            }
                        }

                        return false;
                    };
                }

                containerDialog.ShowDialog();
            }

            return true;
        }

        /// <summary>
        /// Exports a container for a given IAtomicSwComponentType element.
        /// </summary>
        /// <param name="component">IAtomicSwComponentType for which a container will be exported.</param>
        /// <returns>True if the export was successful, else false.</returns>
        public bool ExportContainer(IAtomicSwComponentType component)
        {
            // The validator result is not checked here; the export goes on and the message pool
            // checks below decide.
            ExecuteSystemDeskValidator(component);

            ContainerApiMessageForwarder.Clear();

            WorkflowManager.Initialize();

            if (CheckMessagesAndSubmitToMessageHandler())
            {
                return false;
            }

            var swcContainerExport = new SwcContainerExport(component, this);

            bool showExportDialog;
            using (var exportDialog = new ExportDialog(GetContainerSetPath(component)))
            {
                // Initialize decides whether the dialog is shown at all. Its result is kept
                // because the dialog is opened only later, after the error checks.
                showExportDialog = exportDialog.Initialize(swcContainerExport.CreateCatalogForSwcCompmonentType(), component.AUTOSARPathName, component.SdId.ToString());

                if (!swcContainerExport.DetectErrorsDuringAnalysis)
                {
                    exportDialog.OnErrorInMessagePoolOccured += exportDialog_OnErrorInMessagePoolOccured;
                    // Flushes warnings produced while building the catalog before any error can
                    // abort the export.
                    CheckMessagesAndSubmitToMessageHandler();

                    // Any error in the root message context stops the export before the dialog is
                    // shown.
                    if (MessagePool.RootMessageContext.AnyError)
                    {
                        return false;
                    }

                    if (CheckCompareConainerFilePossibility())
                    {
                        exportDialog.CompareCheck = x => x.EndsWith(".arxml");

                        exportDialog.CompareAction = (targetFile, targetFilename) =>
                        {
                            var tempFile = Path.GetTempFileName();
                            var compareWithSystemDeskDialog = new CompareWithSystemDesk();
                            compareWithSystemDeskDialog.LoadFileAssignments(component.GetProject(), "/" + targetFilename);
                            compareWithSystemDeskDialog.TargetFile = targetFile;

                            if (compareWithSystemDeskDialog.DirectClose || (compareWithSystemDeskDialog.ShowDialog() == DialogResult.OK))
                            {
                                try
                                {
                                    // The temporary file uses the AUTOSAR version chosen in the
                                    // export dialog rather than the target file's schema. The
                                    // compare then shows what the export would write.
                                    if (RpAutosarSerializer.ExportElements(null, compareWithSystemDeskDialog.SelectedArFile.ArElementRef.ToList(), tempFile, RpAutosarSerializer.ParseSchemaString(exportDialog.AutosarVersionForExport), false, false, false, false))
                                    {
                                        exportDialog.StartFileCompare(compareWithSystemDeskDialog.TargetFile, tempFile);
                                        return true;
                                    }
                                }
                                catch (Exception e)
                                {
                                    new UnspecifiedErrorMessage(e.Message).Submit();
                                    return false;
                                }
                            }

                            return false;
                        };
                    }

                    if (showExportDialog && (exportDialog.ShowDialog() == DialogResult.OK))
                    {
                        ContainerApiMessageForwarder.SubmitApiRootMessage();
                        // The chosen version must parse to a real schema and be one the serializer
                        // can export. Either failure aborts before any file is written.
                        if (RpAutosarSerializer.ParseSchemaString(exportDialog.AutosarVersionForExport) != ArSchemas.NA)
                        {
                            var choosenSheme = RpAutosarSerializer.ParseSchemaString(exportDialog.AutosarVersionForExport);
                            var isArSchemeExportSupported = RpAutosarSerializer.GetSupportedExportSchemas().Any(scheme => scheme == choosenSheme);
                            if (!isArSchemeExportSupported)
                            {
                                new UnsupportedAutosarVersionMessage().Submit();
                                new ExportAbortMessage().Submit();
                                return false;
                            }
                        }
                        else
                        {
                            new UnsupportedAutosarVersionMessage().Submit();
                            new ExportAbortMessage().Submit();
                            return false;
                        }

                        // Only files that the synchronizer will actually write are exported.
                        swcContainerExport.ExportAutosarFilesFromSystemDesk(this.CheckUpdateFiles(exportDialog.UpdatedAutosarFiles, (CatalogSynchronizer)exportDialog.Synchronizer), exportDialog.AutosarVersionForExport);     
                    }
                }
                else
                {
                    new ExportAbortMessage().Submit();
                    return false;
                }
            }

            return !swcContainerExport.DetectErrorsDuringAnalysis;
        }

        /// <summary>
        /// Returns the absolute target paths of files that are listed in autosarFiles and have a
        /// real sync operation. Skipped, optional-no and conflicting files are left out, as are
        /// files without a target.
        /// </summary>
        private IList<string> CheckUpdateFiles(IList<string> autosarFiles, CatalogSynchronizer synchronizer)
        {
            var list = new List<string>();
            foreach (ISynchronizer child in synchronizer.Children)
            {
                foreach (var fileChild in child.Children.Cast<FileSynchronizer>())
                {
                    // The same absolute path is built for the membership test and for the result,
                    // so both compare identical strings.
                    if (fileChild.SyncOperation != SyncOperationEnum.No &&
                        fileChild.SyncOperation != SyncOperationEnum.ImportOptionalNo &&
                        fileChild.SyncOperation != SyncOperationEnum.Conflict &&
                        fileChild.TargetFile != null &&
                        autosarFiles.Contains(UriTools.GetAbsoluteFileName(
                          fileChild.TargetFileAccessor.BaseDirectory, fileChild.TargetFileAccessor.File.Value.Replace('/', '\\'))))
                    {
                        list.Add(UriTools.GetAbsoluteFileName(
                          fileChild.TargetFileAccessor.BaseDirectory, fileChild.TargetFileAccessor.File.Value.Replace('/', '\\')));
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Imports a container corresponding to the given IAtomicSwComponentType element.
        /// </summary>
        /// <param name="component">IAtomicSwComponentType for which the Imports will be searched in the target folder</param>
        public bool ImportContainer(IAtomicSwComponentType component)
        {
            return this.ImportContainer((IIdentifiable)component);
        }

        /// <summary>
        /// Shared by the component import. The component is later cast to ISwComponentType, so
        /// callers must pass a component type.
        /// </summary>
        private bool ImportContainer(IIdentifiable component)
        {
            ContainerApiMessageForwarder.Clear();

            WorkflowManager.Initialize();

            if (CheckMessagesAndSubmitToMessageHandler())
            {
                return false;
            }

            var catalogPath = string.Empty;

            var containerSetPath = this.GetContainerSetPath(component);

            if (File.Exists(containerSetPath))
            {
                var container = ContainerApiHelpers.FindContainer(containerSetPath, component.ShortName.Value, component.Uuid.ToString(), component.AUTOSARPathName, component.SdId.ToString());
                if (container != null)
                {
                    catalogPath = Path.Combine(Path.GetDirectoryName(containerSetPath) ?? string.Empty, container.CatalogFile);
                }
            }

            SwcContainerImport swcContainerImport;

            using (var importDialog = new ImportDialog(GetContainerSetPath(component)))
            {
                importDialog.OnErrorInMessagePoolOccured += this.ImportDialog_OnErrorInMessagePoolOccured;
                // The A2L import option is hidden for component imports.
                importDialog.ShowCheckBoxImportA2LFiles = false;
                importDialog.ImportLocalCatalog(catalogPath.Replace('/', '\\'));
                // The user cannot untick the AUTOSAR file import for a single component.
                importDialog.EnableImportAutosarFilesCheckbox = false;

                if (CheckCompareConainerFilePossibility())
                {
                    importDialog.CompareCheck = x => x.EndsWith(".arxml");

                    importDialog.CompareAction = (targetFile, targetFilename) =>
                    {
                        var tempFile = Path.GetTempFileName();
                        var compareWithSystemDeskDialog = new CompareWithSystemDesk();
                        compareWithSystemDeskDialog.LoadFileAssignments(component.GetProject(), "/" + targetFilename);
                        compareWithSystemDeskDialog.TargetFile = targetFile;

                        if (compareWithSystemDeskDialog.DirectClose || (compareWithSystemDeskDialog.ShowDialog() == DialogResult.OK))
                        {
                            try
                            {
                                if (RpAutosarSerializer.ExportElements(null, compareWithSystemDeskDialog.SelectedArFile.ArElementRef.ToList(), tempFile, RpAutosarSerializer.RecognizeFileSchema(targetFile), false, false, false, false))
                                {
                                    importDialog.StartFileCompare(compareWithSystemDeskDialog.TargetFile, tempFile);
                                    return true;
                                }
                            }
                            catch (Exception e)
                            {
                                new UnspecifiedErrorMessage(e.Message).Submit();
                                return false;
                            }
                        }

                        return false;
                    };
                }

                if (importDialog.ShowDialog() == DialogResult.OK)
                {
                    ContainerApiMessageForwarder.SubmitApiRootMessage();
                    swcContainerImport = new SwcContainerImport(importDialog.LocalCatalog, importDialog.LocalCatalogFilePath, GetContainerSetPath(component), this, component.GetProject());

                    // ImportAutosarFiles on the import object runs only when the dialog asked for
                    // file import. Its failure aborts with an abort message.
                    if (importDialog.ImportAutosarFiles && !swcContainerImport.ImportAutosarFiles(importDialog.UpdatedAutosarFiles, (ISwComponentType)component))
                    {
                        new ImportAbortMessage().Submit();
                        return false;
                    }

                    new ImportSuccessfulMessage().Submit();
                }
            }

            return true;
        }

        /// <summary>
        /// Imports all containers found in the target folder (given in the ContainerManagement-Options)
        /// to the current project.
        /// </summary>
        public bool ImportContainer(IProject project)
        {
            ContainerApiMessageForwarder.Clear();

            WorkflowManager.Initialize();

            if (this.CheckMessagesAndSubmitToMessageHandler())
            {
                return false;
            }

            using (var importDialog = new ImportDialog(GetContainerSetPath(project)))
            {
                // Handling dialog messages
                importDialog.OnErrorInMessagePoolOccured += this.ImportDialog_OnErrorInMessagePoolOccured;
                importDialog.ShowCheckBoxImportA2LFiles = false;
                // A null local catalog lets the dialog pick the catalog from the project's
                // container set.
                importDialog.ImportLocalCatalog(null);

                if (importDialog.ShowDialog() == DialogResult.OK)
                {
                    ContainerApiMessageForwarder.SubmitApiRootMessage();
                    var swcContainerImport = new SwcContainerImport(importDialog.LocalCatalog, importDialog.LocalCatalogFilePath, GetContainerSetPath(project), this, project);

                    if (importDialog.ImportAutosarFiles && !swcContainerImport.ImportAutosarFiles(importDialog.UpdatedAutosarFiles))
                    {
                        new ImportAbortMessage().Submit();
                        return false;
                    }

                    new ImportSuccessfulMessage().Submit();
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if SystemDesk Validation errors exist.
        /// </summary>
        /// <param name="component">is an element where the SystemDesk Vallidator is called </param>
        /// <returns>true if no errors, otherwise false</returns>
        public bool ExecuteSystemDeskValidator(ISwComponentType component)
        {
            // Without a validation manager the result is false, the same as failed validation.
            if (RpValidationManager != null)
            {
                var validator = RpValidationManager.Validate(component);
                // Suppresses the modal confirmation so validation can run inside the export flow.
                validator.ShowModalOKMessage = false;

                return validator.Do();
            }

            return false;
        }

        #endregion

        #region Private Methods

        private void ImportDialog_OnErrorInMessagePoolOccured(object sender, EventArgs e)
        {
            ContainerApiMessageForwarder.SubmitApiRootMessage();
        }

        private static void exportDialog_OnErrorInMessagePoolOccured(object sender, EventArgs e)
        {
            ContainerApiMessageForwarder.SubmitApiRootMessage();
        }

        /// <summary>
        /// Derives the container set path from the project file. The owning project of the element
        /// is used, or the active project when the element is null. The result is an empty string
        /// when there is no active project or it has no file.
        /// </summary>
        private string GetContainerSetPath(IBaseElement element)
        {
            if (element != null)
            {
                var project = element.GetProject();
                // The project file name must end in a four-character extension such as ".sdp".
                // Those four characters are replaced by ".cts", so "C:\Work\Demo.sdp" becomes
                // "C:\Work\Demo.cts". A name shorter than four characters throws. A project that has
                // never been saved has no file and gets an empty path.
                return project.File.Value == null ? string.Empty : project.File.Value.Remove(project.File.Value.Length - 4, 4) + ".cts";
            }

            // The null file check keeps Remove from throwing for a project that has never been
            // saved.
            if ((this.RpProjectManager.ActiveProject != null) && (this.RpProjectManager.ActiveProject.File.Value != null))
            {
                return this.RpProjectManager.ActiveProject.File.Value.Remove(this.RpProjectManager.ActiveProject.File.Value.Length - 4, 4) + ".cts";
            }

            return string.Empty;
        }

        #endregion

        #region Public Methods

        public void PrepareToStart()
        {
            var containerManagementToolbar = this.RpBarKeeper.Toolbars.GetToolbar(Properties.Toolbar.ContainerManagementToolbarName);
            var startContainerManagerButton = containerManagementToolbar.Buttons.GetStandardButton(Properties.Toolbar.ContainerManagementStartContainerManagerToolbarItem);
            // The toolbar button only gets its handler and becomes enabled here, so it does
            // nothing before PrepareToStart.
            startContainerManagerButton.GuiCommand.PrimaryEventHandler += ExecuteStartContainerManager;
            startContainerManagerButton.GuiCommand.Enabled = true;

            this.PreparePreferenceManager();
            this.CreatePreferenceControl();
        }

        internal void StartupCompletedImpl()
        {
        }

        void IContainerManagement.StartContainerManager()
        {
            // Batch mode makes message submission non-interactive while the container manager is
            // started from scripts.
            ContainerApiMessageForwarder.BatchMode = true;
            ExecuteStartContainerManager(null, null);
            ContainerApiMessageForwarder.BatchMode = false;
        }

        /// <summary>
        /// Import AtomicSwComponentType from container in automation mode
        /// </summary>
        /// <param name="entity">This parameter is required because the importer has to know the source object</param>
        /// <param name="externalContainerSet">The container set that has to be imported</param>
        /// <param name="externalCatalogFile">The catalog file that has to be imported</param>
        /// <param name="localCatalogFile">Path to the local catalog. If not given, the local catalog path from the containerset will be used</param>
        /// <param name="importAutosarFiles">determins if the files that are stored in the container are to be imported or not</param>
        /// <returns>True if the import was successful, else false</returns>
        public bool ImportContainer(IIdentifiable entity, string externalContainerSet, string externalCatalogFile, string localCatalogFile, bool importAutosarFiles)
        {
            // Only atomic software component types can be imported through automation; other
            // entities throw with the translated text.
            if (!(entity is IAtomicSwComponentType))
            {
                throw new InvalidOperationException(((IRawMessage)new ExportingImportingContainersNotSupportedMessage("Importing")).TlMessageText);
            }

            return this.ImportContainer((IAtomicSwComponentType)entity, externalContainerSet, externalCatalogFile, localCatalogFile, importAutosarFiles);
        }

        /// <summary>
        /// Import AtomicSwComponentType from container in automation mode
        /// </summary>
        /// <param name="entity">This parameter is required because the importer has to know the source object</param>
        /// <param name="externalContainerSet">The container set that has to be imported</param>
        /// <param name="externalCatalogFile">The catalog file that has to be imported</param>
        /// <param name="localCatalogFile">Path to the local catalog. If not given, the local catalog path from the containerset will be used</param>
        /// <param name="importAutosarFiles">determins if the files that are stored in the container are to be imported or not</param>
        /// <returns>True if the import was successful, else false</returns>
        public bool ImportContainer(IAtomicSwComponentType entity, string externalContainerSet, string externalCatalogFile, string localCatalogFile, bool importAutosarFiles)
        {
            // Relative paths are resolved against the current working directory. A null path
            // throws before batch mode is set.
            externalContainerSet = Path.GetFullPath(externalContainerSet);
            externalCatalogFile = Path.GetFullPath(externalCatalogFile);
            // An empty local catalog path means the catalog from the container set is used.
            localCatalogFile = !string.IsNullOrEmpty(localCatalogFile) ? Path.GetFullPath(localCatalogFile) : "";

            ContainerApiMessageForwarder.BatchMode = true;

            if (entity == null)
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.Clear();

            WorkflowManager.Initialize();

            // Warnings left after initialisation are submitted and stop the import.
            if (ContainerApiMessageForwarder.AnyWarning)
            {
                ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);

            var automationImport = new AutomationImport(GetContainerSetPath(entity));
            automationImport.OnErrorInMessagePoolOccured += this.automationImport_OnErrorInMessagePoolOccured;

            // External catalog messages are submitted right after loading, before synchronisation.
            automationImport.ImportExternalCatalog(externalContainerSet, externalCatalogFile);
            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);

            if (!string.IsNullOrEmpty(localCatalogFile))
            {
                automationImport.ImportLocalCatalog(localCatalogFile);
            }

            // A failed synchronisation returns false without importing any files.
            if (automationImport.SynchronizeImport(externalContainerSet, externalCatalogFile))
            {
                ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
                var swcContainerImport = new SwcContainerImport(automationImport.LocalCatalog, automationImport.LocalCatalogFilePath, GetContainerSetPath(entity), this, entity.GetProject());

                // A failed file import makes the method report false.
                if (importAutosarFiles && !swcContainerImport.ImportAutosarFiles(automationImport.UpdatedAutosarFiles, entity))
                {
                    ContainerApiMessageForwarder.BatchMode = false;
                    return false;
                }
            }
            else
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.BatchMode = false;
            return true;
        }

        /// <summary>
        /// Import IProject from container in automation mode
        /// </summary>
        /// <param name="entity">The IProject object</param>
        /// <param name="externalContainerSet">The container set that has to be imported</param>
        /// <param name="externalCatalogFile">The catalog file that has to be imported</param>
        /// <param name="localCatalogFile">Path to the local catalog. If not given, the local catalog path from the containerset will be used</param>
        /// <param name="importAutosarFiles">determins if the files that are stored in the container are to be imported or not</param>
        /// <returns>True if the import was successful, else false</returns>
        public bool ImportContainer(IProject entity, string externalContainerSet, string externalCatalogFile, string localCatalogFile, bool importAutosarFiles)
        {
            externalContainerSet = Path.GetFullPath(externalContainerSet);
            externalCatalogFile = Path.GetFullPath(externalCatalogFile);
            localCatalogFile = !string.IsNullOrEmpty(localCatalogFile) ? Path.GetFullPath(localCatalogFile) : "";

            ContainerApiMessageForwarder.BatchMode = true;

            if (entity == null)
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.Clear();

            WorkflowManager.Initialize();

            if (ContainerApiMessageForwarder.AnyWarning)
            {
                ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);

            var automationImport = new AutomationImport(GetContainerSetPath(entity));
            automationImport.OnErrorInMessagePoolOccured += this.automationImport_OnErrorInMessagePoolOccured;

            automationImport.ImportExternalCatalog(externalContainerSet, externalCatalogFile);
            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);

            if (!string.IsNullOrEmpty(localCatalogFile))
            {
                automationImport.ImportLocalCatalog(localCatalogFile);
            }

            if (automationImport.SynchronizeImport(externalContainerSet, externalCatalogFile))
            {
                ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
                var swcContainerImport = new SwcContainerImport(automationImport.LocalCatalog, automationImport.LocalCatalogFilePath, GetContainerSetPath(entity), this, entity);

                if (importAutosarFiles && !swcContainerImport.ImportAutosarFiles(automationImport.UpdatedAutosarFiles))
                {
                    ContainerApiMessageForwarder.BatchMode = false;
                    return false;
                }
            }
            else
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.BatchMode = false;
            return true;
        }

        /// <summary>
        /// Exports a container for a given IIdentifiable element.
        /// Local after this method the container will be exported.
        /// </summary>
        /// <param name="entity">entity to be exported to local catalog</param>
        /// <param name="targetContainerSet">the container set where local catalog will be added, set to null if only the local catalog should be exported</param>
        /// <param name="targetCatalogFile">the catalog where the entity should be exported, if target container set is set the localCatalog will be the target for this</param>
        /// <param name="autosarExportVersion">the autosar version to export if null, the default autosar version will be used</param>
        /// <returns>True if the export was successful, else false.</returns>
        public bool ExportContainer(IIdentifiable entity, string targetContainerSet, string targetCatalogFile, string autosarExportVersion)
        {
            return this.ExportContainer((IAtomicSwComponentType)entity, targetContainerSet, targetCatalogFile, autosarExportVersion);
        }

        /// <summary>
        /// Takes the given IAtomicSwComponentType and its internal behavior components 
        /// and exports all corresponding components to a container with nesting level equal to zero. 
        /// </summary>
        /// <param name="entity">the IAtomicSwComponentType to be exported</param>
        /// <param name="targetContainerSet">the container set where local catalog will be added, set to null if only the local catalog should be exported</param>
        /// <param name="targetCatalogFile">the catalog where the entity should be exported, if target container set is set the localCatalog will be the target for this</param>
        /// <param name="autosarExportVersion">the autosar version to export if null, the default autosar version will be used</param>
        /// <returns>True if the export was successful, else false</returns>
        public bool ExportContainer(IAtomicSwComponentType entity, string targetContainerSet, string targetCatalogFile, string autosarExportVersion)
        {
            // If both targets are empty, the project's own container set is used and the catalog
            // is derived below. If a catalog is given, the container set is dropped. If only a set
            // is given, the catalog is derived from it. Relative paths are resolved against the
            // current working directory.
            if (string.IsNullOrEmpty(targetContainerSet) && string.IsNullOrEmpty(targetCatalogFile))
            {
                targetContainerSet = Path.GetFullPath(GetContainerSetPath(entity));
                targetCatalogFile = "";
            }
            else if (!string.IsNullOrEmpty(targetCatalogFile))
            {
                targetContainerSet = null;
                targetCatalogFile = Path.GetFullPath(targetCatalogFile);
            }
            else
            {
                targetContainerSet = Path.GetFullPath(targetContainerSet);
                targetCatalogFile = "";
            }

            ContainerApiMessageForwarder.BatchMode = true;

            // Validation runs before the null check. Its result does not stop the export.
            this.ExecuteSystemDeskValidator(entity);

            ContainerApiMessageForwarder.Clear();

            if (entity == null)
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            WorkflowManager.Initialize();

            if (ContainerApiMessageForwarder.AnyWarning)
            {
                ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);

            // An empty version falls back to the workflow default. If there is none, the call
            // throws.
            if (string.IsNullOrEmpty(autosarExportVersion))
            {
                if (!string.IsNullOrEmpty(WorkflowManager.DefaultAutosarVersion))
                {
                    autosarExportVersion = WorkflowManager.DefaultAutosarVersion;
                }
                else
                {
                    ContainerApiMessageForwarder.BatchMode = false;
                    throw new ArgumentNullException(((IRawMessage)new AutosarExportVersionInvalidMessage()).TlMessageText);
                }
            }

            var swcContainerExport = new SwcContainerExport(entity, this);

            /*
             * UseCase: 
             *  only catalog should be exportet (local catalog case)
             */
            if (string.IsNullOrEmpty(targetCatalogFile))
            {
                /*
                 * UseCase
                 *  exports SWC into local catalog with the same name as it has in the container set 
                 *  or a new one with the same name as the swc if not exist
                 */
                var container = ContainerApiHelpers.FindContainer(targetContainerSet, entity.ShortName.Value, entity.Uuid.ToString(), entity.AUTOSARPathName, entity.SdId.ToString());
                // A component not yet in the set gets a new catalog name from its short name and
                // the default export category. One already in the set keeps its catalog, which
                // the set names relative to its own folder.
                if (container == null)
                {
                    targetCatalogFile = WorkflowManager.GetNewTargetCatalogRelativeName(entity.ShortName.Value, WorkflowManager.GetDefaultContainerCategory("Autosar", torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110.ScopeEnum.ExportWorkflow));
                }
                else
                {
                    targetCatalogFile = Path.Combine(Path.GetDirectoryName(targetContainerSet) ?? string.Empty, container.CatalogFile);
                }

                // Names without the catalog extension get it appended, so "Demo" becomes
                // "Demo.ctlg".
                if (!targetCatalogFile.EndsWith(".ctlg"))
                {
                    targetCatalogFile += ".ctlg";
                }

                // Relative names land under the project root. An absolute catalog path is kept as
                // is by Path.Combine.
                targetCatalogFile = Path.Combine(EnvironmentManager.ProjectRoot, targetCatalogFile);
            }

            // A true result from submitting messages stops the export here and after each later
            // stage.
            if (ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true))
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            var automationExport = new AutomationExport(targetContainerSet, targetCatalogFile);
            automationExport.OnErrorInMessagePoolOccured += automationExport_OnErrorInMessagePoolOccured;

            // The catalog path must be absolute by this point, since it is turned into a Uri.
            var showExportDialog = automationExport.Initialize(swcContainerExport.CreateCatalogForSwcCompmonentType(), new Uri(targetCatalogFile), entity.AUTOSARPathName, entity.SdId.ToString());

            if (ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true))
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            if (swcContainerExport.DetectErrorsDuringAnalysis)
            {
                ContainerApiMessageForwarder.BatchMode = false;
                return false;
            }

            // Files are synchronised and written only when Initialize reports that there is
            // something to export.
            if (showExportDialog)
            {
                automationExport.SynchronizeExport();

                if (ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true))
                {
                    ContainerApiMessageForwarder.BatchMode = false;
                    return false;
                }

                swcContainerExport.ExportAutosarFilesFromSystemDesk(automationExport.UpdatedAutosarFiles, autosarExportVersion);
            }

            ContainerApiMessageForwarder.BatchMode = false;
            return !swcContainerExport.DetectErrorsDuringAnalysis;
        }

        private void automationImport_OnErrorInMessagePoolOccured(object sender, EventArgs e)
        {
            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
        }

        private void automationExport_OnErrorInMessagePoolOccured(object sender, EventArgs e)
        {
            ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
        }

        /// <summary>
        /// Creates a new catalog file at the specified target file path.
        /// </summary>
        /// <param name="targetCatalogFilePath">The target file path where the catalog file should be created at.</param>
        /// <returns>True if the creation was successful, else false.</returns>
        public bool CreateCatalogFile(string targetCatalogFilePath)
        {
            return AutomationHelper.WriteNewCatalogFile(targetCatalogFilePath);
        }

        /// <summary>
        /// Creates a new container set file at the specified target file path.
        /// </summary>
        /// <param name="targetContainerSetFilePath">The path where the new container set file will be created.</param>
        /// <returns>True if the creation was successful, else false.</returns>
        public bool CreateContainerSetFile(string targetContainerSetFilePath)
        {
            return AutomationHelper.WriteNewContainerSetFile(targetContainerSetFilePath);
        }

        /// <summary>
        /// Creates a new container set file and a new catalog file at the specified target file paths and associates both.
        /// </summary>
        /// <param name="targetContainerSetFilePath">The target file path where the container set file should be created at.</param>
        /// <param name="targetCatalogFilePath">The target file path where the catalog file should be created at.</param>
        /// <returns>True if the creation was successful, else false.</returns>
        public bool CreateContainerSetAndCatalogFiles(string targetContainerSetFilePath, string targetCatalogFilePath)
        {
            ContainerApiMessageForwarder.BatchMode = true;

            targetContainerSetFilePath = Path.GetFullPath(targetContainerSetFilePath);
            targetCatalogFilePath = Path.GetFullPath(targetCatalogFilePath);

            bool containerSetAndCatalogCreated = false;

            // The steps short-circuit in order. No catalog is written if the set fails, and
            // nothing is associated unless both files exist.
            if (AutomationHelper.WriteNewContainerSetFile(targetContainerSetFilePath) &&
            AutomationHelper.WriteNewCatalogFile(targetCatalogFilePath) &&
            AutomationHelper.AssociateContainerSetAndCatalog(targetContainerSetFilePath, targetCatalogFilePath))
            {
                containerSetAndCatalogCreated = true;
            }

            // Messages are flushed whether creation succeeded or not.
            this.CheckMessagesAndSubmitToMessageHandler();

            ContainerApiMessageForwarder.BatchMode = false;

            return containerSetAndCatalogCreated;
        }

        /// <summary>
        /// Checks the <see cref="MessagePool.RootMessageContext"/> for warnings. Depending on <see cref="ContainerApiMessageForwarder.BatchMode"/> it will return or submit the messages instantly.
        /// </summary>
        /// <returns>True if the root message context has a warning, else false.</returns>
        internal bool CheckMessagesAndSubmitToMessageHandler()
        {
            var rootMessageContextHasWarning = false;

            // Only warnings are checked here. In batch mode they are submitted as API messages;
            // otherwise the root message is shown to the user.
            if (MessagePool.RootMessageContext.AnyWarning)
            {
                rootMessageContextHasWarning = true;

                if (ContainerApiMessageForwarder.BatchMode)
                {
                    ContainerApiMessageForwarder.SubmitApiMessages(MessagePool.RootMessageContext, true);
                    //Messages are submitted here.
                }
                else
                {
                    ContainerApiMessageForwarder.SubmitApiRootMessage();
                }
            }

            return rootMessageContextHasWarning;
        }

        /// <summary>
        /// Checks if the CompareConainerFile exists
        /// </summary>
        /// <returns>Returns true, if the placed under path is available</returns>
        public bool CheckCompareConainerFilePossibility()
        {
            // Compare is possible only when the diff tool configured in the dialog settings exists
            // on disk.
            return File.Exists(torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Settings.Default.DiffToolPath);
        }

        #endregion
    }
}
