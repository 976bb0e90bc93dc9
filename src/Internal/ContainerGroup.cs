using System.Collections.Generic;

namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    /// <summary>
    /// Helper class to define the container.catalog xml member container_group
    /// </summary>
    public class ContainerGroup
    {
        #region Variables

        /// <summary>
        /// List with full names of container files
        /// </summary>
        private readonly List<ContainerFile> fullfilenames;

        /// <summary>
        /// Name of the group
        /// </summary>
        private string name;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="name">The display name of the group</param>
        /// <param name="fullfilenames">List of container files</param>
        public ContainerGroup(string name, List<ContainerFile> fullfilenames)
        {
            this.Name = name;
            // Keeps the caller's list by reference, so later changes to that list show up in
            // Fullfilenames. A null list is stored as given.
            this.fullfilenames = fullfilenames;
        }

        #endregion

        #region Properties
        #region Public

        #region Get / Set

        /// <summary>
        /// Gets/Sets the group name
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// List with container files which are included
        /// </summary>
        public List<ContainerFile> Fullfilenames
        {
            get { return this.fullfilenames; }
        }
        #endregion
        #endregion
        #endregion
    }
}
