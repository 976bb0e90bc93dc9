/*
 * Contract of the container management component. It can export, import and compare containers for
 * an internal behavior, a component prototype or an atomic component type, and it can create
 * catalog and container set files. All calls except StartContainerManager report success as a
 * bool. The path-taking export and import overloads differ only in the static type of their first
 * argument, so the caller's declared type chooses which one runs.
 */
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Entities.EntityFoundation;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// The interface of the container management component, called by the host's menus and
    /// automation scripts. The calls with paths run without dialogs.
    /// </summary>
    public interface IContainerManagement
    {
        void StartContainerManager();

        bool ExportContainer(ISwcInternalBehavior internalBehavior);

        bool ExportContainer(ISwComponentPrototype component);

        bool ExportContainer(IAtomicSwComponentType component);

        bool ExportContainer(IIdentifiable entity, string targetContainerSet, string targetCatalogFile, string autosarExportVersion);

        /// <summary>
        /// A caller whose argument is declared as IAtomicSwComponentType gets this overload rather
        /// than the IIdentifiable one above.
        /// </summary>
        bool ExportContainer(IAtomicSwComponentType entity, string targetContainerSet, string targetCatalogFile, string autosarExportVersion);

        bool ImportContainer(IAtomicSwComponentType component);

        bool ImportContainer(IProject project);

        bool ImportContainer(IIdentifiable entity, string externalContainerSet, string externalCatalogFile, string localCatalogFile, bool importAutosarFiles);

        bool ImportContainer(IAtomicSwComponentType entity, string externalContainerSet, string externalCatalogFile, string localCatalogFile, bool importAutosarFiles);

        /// <summary>
        /// An argument declared as IProject selects this overload, and one declared as
        /// IIdentifiable selects the overload two lines above.
        /// </summary>
        bool ImportContainer(IProject entity, string externalContainerSet, string externalCatalogFile, string localCatalogFile, bool importAutosarFiles);

        bool CompareContainer(ISwcInternalBehavior internalBehavior);

        bool CompareContainer(ISwComponentPrototype component);

        bool CompareContainer(IAtomicSwComponentType component);

        bool CreateCatalogFile(string targetCatalogFilePath);

        bool CreateContainerSetFile(string targetContainerSetFilePath);

        bool CreateContainerSetAndCatalogFiles(string targetContainerSetFilePath, string targetCatalogFilePath);
    }
}
