// Stand-in for the host's entity model (EntityFoundation and the AUTOSAR 4 entities): a project
// with its AUTOSAR files, packages and the identifiable elements read from AUTOSAR XML, with their
// owned elements and their references (resolved by AUTOSAR path).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SystemDesk.Entities.AUTOSAR403.AutosarTopLevelStructure;
using torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Composition;
using torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior;
using torneTec.SystemDesk.Entities.EntityFoundation.Core;
using torneTec.SystemDesk.Entities.EntityFoundation;
using torneTec.SystemDesk.Entities.EntityFoundation.EntityDescriptors;
using torneTec.SystemDesk.Entities.Model;

namespace torneTec.SystemDesk.Entities.EntityFoundation.Core
{
    /// <summary>A value of an entity; ToString gives the value.</summary>
    public class ValueProperty<T>
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;

        public ValueProperty(Func<T> getter, Action<T> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public T Value
        {
            get { return this.getter(); }
        }

        public void Set(T value)
        {
            this.setter(value);
        }

        public override string ToString()
        {
            return Convert.ToString(this.Value);
        }
    }

    public interface IBaseElement
    {
        Guid SdId { get; }

        IEnumerable<IBaseElement> OwnedEntities { get; }

        IEnumerable<IBaseDescriptor> ORDescriptors { get; }

        IProject GetProject();
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation.EntityDescriptors
{
    public interface IBaseDescriptor
    {
        bool IsORListDescriptor { get; }

        bool IsORPropertyDescriptor { get; }
    }

    public interface IORListDescriptor : IBaseDescriptor, IEnumerable
    {
    }

    public interface IORPropertyDescriptor : IBaseDescriptor
    {
        /// <summary>The referenced element, or null when the reference does not resolve.</summary>
        object GetValue { get; }
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation
{
    public interface IProject : IBaseElement
    {
        /// <summary>The project file (*.sdp).</summary>
        ValueProperty<string> File { get; }

        IARFileCollection ArFiles { get; }

        ValueProperty<IAUTOSAR> RootAUTOSAR { get; }
    }

    public interface IARFileCollection : IEnumerable<IARFile>
    {
        IARFile AddNew();
    }

    /// <summary>An AUTOSAR file of the project and the elements stored in it.</summary>
    public interface IARFile
    {
        /// <summary>The file's path, relative to the project file's folder or absolute; null when unset.</summary>
        ValueProperty<Uri> Uri { get; }

        IEnumerable<IPackageableElement> ArElementRef { get; }
    }
}

namespace torneTec.SystemDesk.Entities.Model
{
    /// <summary>A reference (an AUTOSAR *-REF or *-TREF) resolved by its AUTOSAR path.</summary>
    public class ORPropertyDescriptor : IORPropertyDescriptor
    {
        private readonly IProject project;

        public ORPropertyDescriptor(IProject project, string targetPath)
        {
            this.project = project;
            this.TargetPath = targetPath;
        }

        public string TargetPath { get; private set; }

        /// <summary>The reference's XML tag, e.g. "TYPE-TREF".</summary>
        public string Tag { get; set; }

        public bool IsORListDescriptor
        {
            get { return false; }
        }

        public bool IsORPropertyDescriptor
        {
            get { return true; }
        }

        public object GetValue
        {
            // The path is compared as written with absolute AUTOSAR paths, so a relative reference
            // never resolves here and gives null. AUTOSAR resolves a relative reference against a
            // reference base.
            get { return ((Project)this.project).Find(this.TargetPath); }
        }
    }
    public class ARFile : IARFile
    {
        private Uri uri;

        public ARFile(Project project)
        {
            this.Project = project;
            this.Elements = new List<IPackageableElement>();
            this.Uri = new ValueProperty<Uri>(() => this.uri, value => this.uri = value);
        }

        public Project Project { get; private set; }

        public ValueProperty<Uri> Uri { get; private set; }

        public List<IPackageableElement> Elements { get; private set; }

        public IEnumerable<IPackageableElement> ArElementRef
        {
            get { return this.Elements; }
        }
    }

    public class Project : IProject, IARFileCollection, IAUTOSAR
    {
        private readonly List<IARFile> files = new List<IARFile>();
        private string file;

        public Project(string projectFile)
        {
            this.file = projectFile;
            this.File = new ValueProperty<string>(() => this.file, value => this.file = value);
            this.RootAUTOSAR = new ValueProperty<IAUTOSAR>(() => this, value => { });
            this.Root = new ARPackage(null, null);
            this.SdId = Guid.NewGuid();
        }

        public Guid SdId { get; private set; }

        public ValueProperty<string> File { get; private set; }

        public IARFileCollection ArFiles
        {
            get { return this; }
        }

        public ValueProperty<IAUTOSAR> RootAUTOSAR { get; private set; }

        /// <summary>The nameless package holding the top-level packages.</summary>
        public ARPackage Root { get; private set; }

        IEnumerable<IARPackage> IAUTOSAR.ArPackages
        {
            get { return this.Root.ArPackages; }
        }

        public IEnumerable<IBaseElement> OwnedEntities
        {
            get { return Enumerable.Empty<IBaseElement>(); }
        }

        public IEnumerable<IBaseDescriptor> ORDescriptors
        {
            get { return Enumerable.Empty<IBaseDescriptor>(); }
        }

        public IProject GetProject()
        {
            return this;
        }

        public IARFile AddNew()
        {
            var arFile = new ARFile(this);
            this.files.Add(arFile);
            return arFile;
        }

        public IEnumerator<IARFile> GetEnumerator()
        {
            return this.files.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>Finds the identifiable with the given AUTOSAR path, or null.</summary>
        public Identifiable Find(string autosarPath)
        {
            return this.Root.AllElements().SelectMany(e => e.SelfAndOwned()).FirstOrDefault(e => e.AUTOSARPathName == autosarPath);
        }

        /// <summary>
        /// Adds an element read from a file: it replaces the element of the same AUTOSAR path and
        /// is stored in the given AUTOSAR file.
        /// </summary>
        public void Add(PackageableElement element, ARFile arFile)
        {
            var old = element.Package.Elements.FirstOrDefault(e => e.ShortName.Value == element.ShortName.Value);
            if (old != null)
            {
                element.Package.Elements.Remove(old);
                old.ArFile.Elements.Remove(old);
            }

            element.Package.Elements.Add(element);
            element.ArFile = arFile;
            arFile.Elements.Add(element);
        }
    }

    /// <summary>An AUTOSAR package; packages are shared by all files that fill them.</summary>
    public class ARPackage : IARPackage
    {
        public ARPackage(ARPackage parent, string shortName)
        {
            this.Parent = parent;
            this.Name = shortName;
            this.Elements = new List<PackageableElement>();
            this.Packages = new List<ARPackage>();
        }

        public ARPackage Parent { get; private set; }

        public string Name { get; private set; }

        public string Path
        {
            get { return this.Parent == null ? string.Empty : this.Parent.Path + "/" + this.Name; }
        }

        public List<PackageableElement> Elements { get; private set; }

        public List<ARPackage> Packages { get; private set; }

        IEnumerable<IPackageableElement> IARPackage.Elements
        {
            get { return this.Elements; }
        }

        public IEnumerable<IARPackage> ArPackages
        {
            get { return this.Packages; }
        }

        public ARPackage GetOrAddPackage(string shortName)
        {
            var package = this.Packages.FirstOrDefault(p => p.Name == shortName);
            if (package == null)
            {
                package = new ARPackage(this, shortName);
                this.Packages.Add(package);
            }

            return package;
        }

        public IEnumerable<PackageableElement> AllElements()
        {
            return this.Elements.Concat(this.Packages.SelectMany(p => p.AllElements()));
        }
    }

    /// <summary>
    /// An identifiable element, backed by the AUTOSAR XML element it was read from: its tag,
    /// SHORT-NAME and UUID. Nested XML elements with a SHORT-NAME are its owned elements; its
    /// *-REF and *-TREF elements (outside owned ones) are its references.
    /// </summary>
    public class Identifiable : IIdentifiable
    {
        private readonly List<Identifiable> owned = new List<Identifiable>();
        private readonly List<IBaseDescriptor> references = new List<IBaseDescriptor>();

        public Identifiable(XElement xml, Identifiable owner, Project project)
        {
            this.Xml = xml;
            this.Owner = owner;
            this.Project = project;
            this.SdId = Guid.NewGuid();
            this.ShortName = new ValueProperty<string>(() => (string)this.Child("SHORT-NAME"), value => this.Child("SHORT-NAME").Value = value);
            this.Uuid = new ValueProperty<string>(() => (string)xml.Attribute("UUID"), value => xml.SetAttributeValue("UUID", value));
            this.ReadContents(xml);
        }

        /// <summary>Creates the element class that fits the XML tag.</summary>
        public static Identifiable Create(XElement xml, Identifiable owner, Project project, ARPackage package)
        {
            var tag = xml.Name.LocalName;
            if (tag == "COMPOSITION-SW-COMPONENT-TYPE")
            {
                return new CompositionSwComponentType(xml, project, package);
            }

            // Every other tag ending in -SW-COMPONENT-TYPE is made atomic here,
            // PARAMETER-SW-COMPONENT-TYPE included. In the AUTOSAR 4 meta-model, a parameter
            // component type is not an atomic one.
            if (tag.EndsWith("-SW-COMPONENT-TYPE"))
            {
                return new AtomicSwComponentType(xml, project, package);
            }

            if (package != null)
            {
                return new PackageableElement(xml, project, package);
            }

            if (tag == "SWC-INTERNAL-BEHAVIOR")
            {
                return new SwcInternalBehavior(xml, owner, project);
            }

            if (tag == "SW-COMPONENT-PROTOTYPE")
            {
                return new SwComponentPrototype(xml, owner, project);
            }

            return new Identifiable(xml, owner, project);
        }

        public XElement Xml { get; private set; }

        public Identifiable Owner { get; private set; }

        public Project Project { get; private set; }

        public Guid SdId { get; private set; }

        public ValueProperty<string> ShortName { get; private set; }

        public ValueProperty<string> Uuid { get; private set; }

        public virtual string AUTOSARPathName
        {
            get { return this.Owner.AUTOSARPathName + "/" + this.ShortName.Value; }
        }

        public IEnumerable<IBaseElement> OwnedEntities
        {
            get { return this.owned; }
        }

        public IEnumerable<IBaseDescriptor> ORDescriptors
        {
            get { return this.references; }
        }

        public IProject GetProject()
        {
            return this.Project;
        }

        public IEnumerable<Identifiable> SelfAndOwned()
        {
            return new[] { this }.Concat(this.owned.SelectMany(o => o.SelfAndOwned()));
        }

        /// <summary>The AUTOSAR path and the XML tag, e.g. "/Swcs/SwcA (APPLICATION-SW-COMPONENT-TYPE)".</summary>
        public override string ToString()
        {
            return this.AUTOSARPathName + " (" + this.Xml.Name.LocalName + ")";
        }

        /// <summary>The path of this element's reference with the given tag, e.g. "TYPE-TREF".</summary>
        protected string ReferencePath(string tag)
        {
            var reference = this.references.OfType<ORPropertyDescriptor>().FirstOrDefault(r => r.Tag == tag);
            return reference == null ? null : reference.TargetPath;
        }

        private XElement Child(string localName)
        {
            return this.Xml.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private void ReadContents(XElement parent)
        {
            foreach (var child in parent.Elements())
            {
                var tag = child.Name.LocalName;
                if (child.Elements().Any(e => e.Name.LocalName == "SHORT-NAME"))
                {
                    this.owned.Add(Create(child, this, this.Project, null));
                }
                else if (tag.EndsWith("-REF") || tag.EndsWith("-TREF"))
                {
                    this.references.Add(new ORPropertyDescriptor(this.Project, child.Value.Trim()) { Tag = tag });
                }
                else
                {
                    this.ReadContents(child);
                }
            }
        }
    }

    /// <summary>An element directly in a package's ELEMENTS, stored in one AUTOSAR file.</summary>
    public class PackageableElement : Identifiable, IPackageableElement
    {
        public PackageableElement(XElement xml, Project project, ARPackage package)
            : base(xml, null, project)
        {
            this.Package = package;
            this.ArFileRef = new ValueProperty<IARFile>(() => this.ArFile, value => this.ArFile = (ARFile)value);
        }

        public ARPackage Package { get; private set; }

        public ARFile ArFile { get; set; }

        public ValueProperty<IARFile> ArFileRef { get; private set; }

        public override string AUTOSARPathName
        {
            get { return this.Package.Path + "/" + this.ShortName.Value; }
        }
    }

    public class AtomicSwComponentType : PackageableElement, IAtomicSwComponentType
    {
        public AtomicSwComponentType(XElement xml, Project project, ARPackage package)
            : base(xml, project, package)
        {
        }
    }

    public class CompositionSwComponentType : PackageableElement, ISwComponentType
    {
        public CompositionSwComponentType(XElement xml, Project project, ARPackage package)
            : base(xml, project, package)
        {
        }
    }

    public class SwcInternalBehavior : Identifiable, ISwcInternalBehavior
    {
        public SwcInternalBehavior(XElement xml, Identifiable owner, Project project)
            : base(xml, owner, project)
        {
        }

        IBaseElement ISwcInternalBehavior.Owner
        {
            get { return this.Owner; }
        }
    }

    public class SwComponentPrototype : Identifiable, ISwComponentPrototype
    {
        public SwComponentPrototype(XElement xml, Identifiable owner, Project project)
            : base(xml, owner, project)
        {
            this.TypeTref = new ValueProperty<ISwComponentType>(
                () => this.Project.Find(this.ReferencePath("TYPE-TREF")) as ISwComponentType,
                value => { throw new NotSupportedException(); });
        }

        public ValueProperty<ISwComponentType> TypeTref { get; private set; }
    }
}

namespace torneTec.SystemDesk.Entities.AUTOSAR403.GenericStructure.GeneralTemplateClasses
{
    public interface IIdentifiable : IBaseElement
    {
        ValueProperty<string> ShortName { get; }

        /// <summary>The UUID; its Value is null when the element has none.</summary>
        ValueProperty<string> Uuid { get; }

        string AUTOSARPathName { get; }
    }

    public interface IPackageableElement : IIdentifiable
    {
        /// <summary>The AUTOSAR file the element is stored in.</summary>
        ValueProperty<IARFile> ArFileRef { get; }
    }

    public interface IARPackage
    {
        IEnumerable<IPackageableElement> Elements { get; }

        IEnumerable<IARPackage> ArPackages { get; }
    }
}

namespace torneTec.SystemDesk.Entities.AUTOSAR403.AutosarTopLevelStructure
{
    public interface IAUTOSAR
    {
        IEnumerable<IARPackage> ArPackages { get; }
    }
}

namespace torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Components
{
    public interface ISwComponentType : IPackageableElement
    {
    }

    public interface IAtomicSwComponentType : ISwComponentType
    {
    }
}

namespace torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.Composition
{
    public interface ISwComponentPrototype : IIdentifiable
    {
        ValueProperty<ISwComponentType> TypeTref { get; }
    }
}

namespace torneTec.SystemDesk.Entities.AUTOSAR403.SWComponentTemplate.SwcInternalBehavior
{
    public interface ISwcInternalBehavior : IIdentifiable
    {
        /// <summary>The software component type that owns the behavior.</summary>
        IBaseElement Owner { get; }
    }
}
