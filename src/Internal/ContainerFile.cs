/*
 * Holds the settings for one file entry of a container group: its full name, category, MIME type
 * and suffix, creator, and copy flags. Every constructor sets physicalCopy to true, and only the
 * seven-argument constructor sets the pseudo-copy flag, the shadow-copy flag and the additional
 * copy source, which cannot change afterwards.
 */
namespace torneTec.SystemDesk.Components.ContainerManagement.Internal
{
    /// <summary>
    /// Helper class to define the container.catalog xml member container_file
    /// </summary>
    public class ContainerFile
    {
        #region Variables

        private string fullname;
        private string category;
        private string mimeType;
        private string mimeTypeSuffix;
        private string creator;

        /// <summary>
        /// Starts as true in every constructor and can be changed later through PhysicalCopy.
        /// </summary>
        private bool physicalCopy;
        /// <summary>
        /// Readonly, so it keeps the value given at construction, or false when a constructor does
        /// not set it.
        /// </summary>
        private readonly bool isShadowCopyElement;
        /// <summary>
        /// Readonly and true only for objects built with the seven-argument constructor.
        /// </summary>
        private readonly bool isPseudoCopyElement;
        /// <summary>
        /// Readonly; null unless the seven-argument constructor supplies it.
        /// </summary>
        private readonly string additionalSourceForCopy;
        #endregion
        
        #region Constructors

        public ContainerFile(string fullname)
        {
            this.physicalCopy = true;
            this.fullname = fullname;
        }

        public ContainerFile(string fullname, string category)
        {
            this.physicalCopy = true;
            this.fullname = fullname;
            this.category = category;
        }

        /// <summary>
        /// The suffix is the third argument; the next overloads take the MIME type after it, so
        /// swapping the two strings goes unnoticed by the compiler.
        /// </summary>
        public ContainerFile(string fullname, string category, string mimeTypeSuffix)
        {
            this.physicalCopy = true;
            this.fullname = fullname;
            this.category = category;
            this.mimeTypeSuffix = mimeTypeSuffix;
        }

        public ContainerFile(string fullname, string category, string mimeTypeSuffix, string mimeType)
        {
            this.physicalCopy = true;
            this.fullname = fullname;
            this.category = category;
            this.mimeType = mimeType;
            this.mimeTypeSuffix = mimeTypeSuffix;
        }

        /// <summary>
        /// The only constructor that marks the file as a pseudo copy; it also fixes the shadow-copy
        /// flag and the additional copy source for the object's lifetime.
        /// </summary>
        public ContainerFile(string fullname, string category, string mimeTypeSuffix, string mimeType, string creator, string additionalSourceForCopy, bool isShadowCopyElement)
        {
            this.physicalCopy = true;
            this.creator = creator;
            this.fullname = fullname;
            this.category = category;
            this.mimeType = mimeType;

            // Set regardless of the arguments, so any file built through this overload is treated
            // as a pseudo copy.
            this.isPseudoCopyElement = true;
            this.mimeTypeSuffix = mimeTypeSuffix;

            this.isShadowCopyElement = isShadowCopyElement;
            this.additionalSourceForCopy = additionalSourceForCopy;
        }

        public ContainerFile(string fullname, string category, string mimeTypeSuffix, string mimeType, string creator)
        {
            this.physicalCopy = true;
            this.creator = creator;
            this.fullname = fullname;
            this.category = category;
            this.mimeType = mimeType;
            this.mimeTypeSuffix = mimeTypeSuffix;
        }
        #endregion

        #region Properties
        #region Public

        #region Get / Set

        /// <summary>
        /// Gets/Sets the element creator
        /// </summary>
        public string Creator
        {
            get { return this.creator; }
            set { this.creator = value; }
        }

        /// <summary>
        /// Gets/Sets the file name
        /// </summary>
        public string Fullname
        {
            get { return this.fullname; }
            set { this.fullname = value; }
        }

        /// <summary>
        /// Gets/Sets the category
        /// </summary>
        public string Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        /// <summary>
        /// Gets/Sets the mimetype suffix
        /// </summary>
        public string MimeTypeSuffix
        {
            get { return this.mimeTypeSuffix; }
            set { this.mimeTypeSuffix = value; }
        }

        /// <summary>
        /// Gets/Sets the mimetype
        /// </summary>
        public string MimeType
        {
            get { return this.mimeType; }
            set { this.mimeType = value; }
        }

        /// <summary>
        /// Gets/Sets whether the file is physically copied
        /// </summary>
        public bool PhysicalCopy
        {
            get { return this.physicalCopy; }
            set { this.physicalCopy = value; }
        }

        /// <summary>
        /// True only for objects built with the seven-argument constructor.
        /// </summary>
        public bool IsPseudoCopyElement
        {
            get { return this.isPseudoCopyElement; }
        }

        /// <summary>
        /// Null unless the seven-argument constructor supplied a value.
        /// </summary>
        public string AdditionalSourceForCopy
        {
            get { return this.additionalSourceForCopy; }
        }

        /// <summary>
        /// Returns the flag passed to the seven-argument constructor, otherwise false.
        /// </summary>
        public bool IsShadowCopyElement
        {
            get
            {
                return this.isShadowCopyElement;
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
