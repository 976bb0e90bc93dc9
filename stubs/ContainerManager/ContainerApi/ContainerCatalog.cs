// Replacement of the container manager library (ContainerApi.ContainerCatalog.V3): catalog model,
// read from and written to .ctlg files by ContainerApi.Internal.ContainerFiles.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerCatalog.V3
{
    /// <summary>
    /// A container's catalog: its id S, names and the files of its ablocks. Once written, file
    /// values are relative to the catalog's folder.
    /// </summary>
    [XmlRoot("Catalog")]
    public class Catalog
    {
        /// <summary>True for a catalog built in memory that has no file of its own.</summary>
        [XmlIgnore]
        public bool IsVirtual { get; set; }

        public ShortName ShortName { get; set; }

        public string S { get; set; }

        public Category Category { get; set; }

        public string Creator { get; set; }

        public string CreatorVersion { get; set; }

        public Ablocks Ablocks { get; set; }

        /// <summary>Gives the catalog a new, empty ablock list and returns it.</summary>
        public Ablocks AddNewAblocks()
        {
            this.Ablocks = new Ablocks();
            return this.Ablocks;
        }
    }

    public class ShortName
    {
        [XmlText]
        public string Value { get; set; }
    }

    public class Category
    {
        [XmlText]
        public string Value { get; set; }
    }

    public class Ablocks
    {
        [XmlElement("Ablock")]
        public AblockCollection AblockCollection { get; set; } = new AblockCollection();
    }

    public class AblockCollection : List<Ablock>
    {
        public Ablock AddNew()
        {
            var ablock = new Ablock();
            this.Add(ablock);
            return ablock;
        }
    }

    public class Ablock
    {
        public ShortName ShortName { get; set; }

        public Files Files { get; set; }
    }

    public class Files
    {
        [XmlElement("File")]
        public FileCollection FileCollection { get; set; } = new FileCollection();
    }

    public class FileCollection : List<File>
    {
        public File AddNew()
        {
            var file = new File();
            this.Add(file);
            return file;
        }
    }

    /// <summary>A file of an ablock: its path and the program that created it.</summary>
    public class File
    {
        [XmlText]
        public string Value { get; set; }

        [XmlAttribute]
        public string Creator { get; set; }

        [XmlIgnore]
        public bool IsVirtual { get; set; }
    }
}
