// Replacement of the container manager library (ContainerApi.WorkflowManager and
// ContainerWorkflow.V110): the built-in default workflow.
namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110
{
    /// <summary>Where a container category is used.</summary>
    public enum ScopeEnum
    {
        include,
        ExportWorkflow
    }
}

namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// The default workflow: each object type has a category of its own name, and new catalogs
    /// go to category/name/name.
    /// </summary>
    public static class WorkflowManager
    {
        public const string ApplicationName = "ContainerManager";

        public static string DefaultAutosarVersion
        {
            get { return "4.0.3"; }
        }

        /// <summary>The built-in workflow needs no definition file, so there is nothing to read.</summary>
        public static void Initialize()
        {
        }

        public static string GetDefaultContainerCategory(string objectType, ContainerWorkflow.V110.ScopeEnum scope)
        {
            return objectType;
        }

        /// <summary>Returns e.g. "Autosar/SwcA/SwcA", without the catalog extension.</summary>
        public static string GetNewTargetCatalogRelativeName(string shortName, string category)
        {
            return category + "/" + shortName + "/" + shortName;
        }
    }
}
