using System.Linq;

using torneTec.SystemDesk.Components.ContainerManagement.Internal;
using torneTec.SystemDesk.ComponentFoundation;
using torneTec.SystemDesk.Components.ProjectManager.ExportedTypes;
using torneTec.SystemDesk.Components.BarKeeper.ExportedTypes;
using torneTec.SystemDesk.Components.PreferenceManager.ExportedTypes;
using torneTec.SystemDesk.Components.ValidationManager.ExportedTypes;
using torneTec.SystemDesk.Components.AutosarSerializer.ExportedTypes;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// the container management component is the component instance class
    /// of this component. It contains the whole logic about how parts, ports
    /// and additional member variables are to be assembled.
    /// </summary>
    public class ContainerManagementComponent : ComponentBase
    {
        /// <summary>
        /// Reference to the ComponentPart instance of <see cref="ContainerManagementPart"/>,
        /// to have convenient access for example for dispatching notifications
        /// to the correct part by calling <see cref="ContainerManagementPart.Notify"/>
        /// of that part. If there are two or more ComponentPart instances of the same type,
        /// then you might want to add references to the other part instances. Additionally,
        /// it might be a good idea getting access to the ComponentPart instances through
        /// properties rather than where these ComponentPart instances can not be accessed
        /// from outside this class.
        /// </summary>
        private ContainerManagementPart containerManagementPart;

        /// <summary>
        /// The Main moduleNumber
        /// </summary>
        internal static int MainModuleNumber = 98;

        /// <summary>
        /// The Sub moduleNumber
        /// </summary>
        internal static int SubModuleNumber = 200;

        /// <summary>
        /// Method for room-external connections to ports whose kind is PROVIDED.
        /// In this method there should be only calls of methods
        /// "AddConnection" to a port. (not to multi-port)
        /// This is called within "ConnectAll" method.
        /// <para>
        ///   Control flow : CreateParts, <i>ConnectProvidedInternal</i>, ConnectRequiredInternal
        /// </para>
        /// <para>
        /// The default implementation does nothing.
        /// Will be overwritten if a component-specific code is generated.
        /// </para>
        /// </summary>
        protected override void ConnectProvidedInternal()
        {
            this.containerManagementPart._AddConnection(this.PpContainerManagement);
        }

        /// <summary>
        /// Method for room-external connections to ports whose kind is REQUIRED.
        /// In this method there should be only calls of methods
        /// "AddRequiredConnection" to a port. (not to multi-port)
        /// This is called within "ConnectAll" method.
        /// <para>
        ///   Control flow : CreateParts, ConnectProvidedInternal, <i>ConnectRequiredInternal</i>
        /// </para>
        /// <para>
        /// The default implementation does nothing.
        /// Will be overwritten if a component-specific code is generated.
        /// </para>
        /// </summary>
        protected override void ConnectRequiredInternal()
        {
            this.containerManagementPart._AddRequiredConnection(this.RpAutosarSerializer);
            this.containerManagementPart._AddRequiredConnection(this.RpGuiServices);
            this.containerManagementPart._AddRequiredConnection(this.RpPreferenceManager);
            this.containerManagementPart._AddRequiredConnection(this.RpProjectManager);
            this.containerManagementPart._AddRequiredConnection(this.RpValidationManager);
        }

        /// <summary>
        /// Method for creating ports of kind multi-port.
        /// <para>
        /// This is only executed when the parameter
        /// createPortInstancesAutomatically is set to false in the constructor call
        /// of the base class constructor.
        /// </para><para>
        /// The default implementation of this method does nothing.
        /// Will be overwritten if a component-specific code is generated.
        /// </para>
        /// </summary>
        protected override void CreateMultiPorts()
        {
        }

        /// <summary>
        /// Method for creating parts. These parts either can be ComponentPart instances or
        /// plain instances of "normal" C# classes
        /// <para>
        /// Will be overwritten if a component-specific code is generated.
        /// With the default implementation, the parts are not automatically created.
        /// </para>
        /// </summary>
        /// <remarks>
        /// If you specify a class that is of component type, then it gets a component.
        /// So you can communicate with this instance via <see cref="ComponentPart.OutPort"/>.
        /// For this reason the instance gets a reference to the component instance, that 
        /// contains this part instance.
        /// 
        /// If you specify a ComponentPart instance, then you can not add a 
        /// reference to the instance of the Component that contains this ComponentPart 
        /// instance during the constructor call. To fix this you have to override
        /// the method <see cref="SetPartReferences"/> and Initialize the variable that 
        /// should get the reference of this component instance using that method. Anyway, 
        /// in that case you do not have for example the possibility of adding GuiServices
        /// within the constructor call.
        /// </remarks>
        protected override void CreateParts()
        {
            // The part exists only after CreateParts has run. PrepareToStart and StartupCompleted
            // dereference this field, so they rely on CreateParts being called first.
            containerManagementPart = CreateIncludedComponentPart<ContainerManagementPart, IContainerManagement>();
        }

        #region Port Definitions

        /// <summary>
        /// This Port is used to provide the Container Management Interface 
        /// to Interface Providers.
        /// </summary>
        internal class ContainerManagementPort : MultiPort<IContainerManagement>
        {
            /// <summary>
            /// Dummy Private Constructor for Singleton Pattern
            /// </summary>
            private ContainerManagementPort()
            {
            }

            /// <summary>
            /// Gets the Interface series provided by this MultiPort
            /// </summary>
            public IContainerManagement ContainerManagement
            {
                // The single interface carried by this multi-port is the first one, Interface0.
                // Every port class below exposes its interface the same way.
                get { return this.Interface0; }
            }

            /// <summary>
            /// Reference to the single Instance of this class
            /// </summary>
            private static ContainerManagementPort instance;

            /// <summary>
            /// Gets the single Instance of this class
            /// </summary>
            /// <returns>Returns a Reference to the single Instance of this class</returns>
            internal static ContainerManagementPort GetInstance()
            {
                // The port is created on first request, and every later call returns that same
                // object. All users of this class therefore share one ContainerManagementPort.
                if (instance == null)
                {
                    instance = new ContainerManagementPort();
                }

                return instance;
            }

        }

        /// <summary>
        /// This Port provides access to Services usually provided
        /// by the ProjectManager Component.
        /// </summary>
        internal class ProjectManagerPort : MultiPort<IProjectManager>
        {
            /// <summary>
            /// Reference to the single Instance of this class
            /// </summary>
            static private ProjectManagerPort instance;

            /// <summary>
            /// Dummy Private Constructor for Singleton Pattern
            /// </summary>
            private ProjectManagerPort()
            {
            }

            /// <summary>
            /// Gets the single Instance of this class
            /// </summary>
            /// <returns>Returns a Reference to the single Instance of this class</returns>
            internal static ProjectManagerPort GetInstance()
            {
                if (instance == null)
                {
                    instance = new ProjectManagerPort();
                }

                return instance;
            }

            /// <summary>
            /// Gets the Interface series provided by this MultiPort
            /// </summary>
            public IProjectManager ProjectManager
            {
                get { return this.Interface0; }
            }
        }

        /// <summary>
        /// This Port provides access to Services usually provided
        /// by the GUI Services Component.
        /// </summary>
        internal class GuiServicesPort : MultiPort<IBarKeeper>
        {
            /// <summary>
            /// Reference to the single Instance of this class
            /// </summary>
            static private GuiServicesPort instance;

            /// <summary>
            /// Dummy Private Constructor for Singleton Pattern
            /// </summary>
            private GuiServicesPort()
            {
            }

            /// <summary>
            /// Gets the Interface series provided by this MultiPort
            /// </summary>
            public IBarKeeper BarKeeper
            {
                get { return this.Interface0; }
            }


            /// <summary>
            /// Gets the single Instance of this class
            /// </summary>
            /// <returns>Returns a Reference to the single Instance of this class</returns>
            internal static GuiServicesPort GetInstance()
            {
                if (instance == null)
                {
                    instance = new GuiServicesPort();
                }

                return instance;
            }
        }

        /// <summary>
        /// This Port provides access to a Preference Manager
        /// </summary>
        internal class PreferenceManagerPort : MultiPort<IPreference>
        {
            /// <summary>
            /// Reference to the single Instance of this class
            /// </summary>
            static private PreferenceManagerPort instance;

            /// <summary>
            /// Dummy Private Constructor for Singleton Pattern
            /// </summary>
            private PreferenceManagerPort()
            {
            }

            /// <summary>
            /// Gets the single Instance of this class
            /// </summary>
            /// <returns>Returns a Reference to the single Instance of this class</returns>
            internal static PreferenceManagerPort GetInstance()
            {
                if (instance == null)
                {
                    instance = new PreferenceManagerPort();
                }

                return instance;
            }

            /// <summary>
            /// Gets the Interface series provided by this MultiPort
            /// </summary>
            public IPreference Preference
            {
                get { return this.Interface0; }
            }
        }

        /// <summary>
        /// This Port provides access to a Validation Manager
        /// </summary>
        internal class ValidationManagerPort : MultiPort<IValidationManager>
        {
            /// <summary>
            /// Reference to the single Instance of this class
            /// </summary>
            static private ValidationManagerPort instance;

            /// <summary>
            /// Dummy Private Constructor for Singleton Pattern
            /// </summary>
            private ValidationManagerPort()
            {
            }

            /// <summary>
            /// Gets the single Instance of this class
            /// </summary>
            /// <returns>Returns a Reference to the single Instance of this class</returns>
            internal static ValidationManagerPort GetInstance()
            {
                if (instance == null)
                {
                    instance = new ValidationManagerPort();
                }

                return instance;
            }

            /// <summary>
            /// Gets the Interface series provided by this MultiPort
            /// </summary>
            public IValidationManager ValidationManager
            {
                get { return this.Interface0; }
            }
        }

        /// <summary>
        /// This Port provides access to an Autosar Serializer
        /// </summary>
        internal class AutosarSerializerPort : MultiPort<IAutosarSerializer>
        {
            /// <summary>
            /// Reference to the single Instance of this class
            /// </summary>
            static private AutosarSerializerPort instance;

            /// <summary>
            /// Dummy Private Constructor for Singleton Pattern
            /// </summary>
            private AutosarSerializerPort()
            {
            }

            /// <summary>
            /// Gets the Interface series provided by this MultiPort
            /// </summary>
            public IAutosarSerializer AutosarSerializer
            {
                get { return this.Interface0; }
            }

            /// <summary>
            /// Gets the single Instance of this class
            /// </summary>
            /// <returns>Returns a Reference to the single Instance of this class</returns>
            internal static AutosarSerializerPort GetInstance()
            {
                if (instance == null)
                {
                    instance = new AutosarSerializerPort();
                }

                return instance;
            }
        }

        #endregion Port Definitions

        #region Port Definition Usages • Must not be edited!

        /// <summary>
        /// Gives access to the ContainerManagementPort instance.
        /// Use this in a connection method, e.g. in ConnectProvidedInternal
        /// contextParentContainerManagementPort._AddConnection(this.PpContainerManagement). []
        /// where contextParentContainerManagementPort is one of these:
        /// - this.containerManagementPart
        /// </summary>
        internal ContainerManagementPort PpContainerManagement
        {
            // This returns the shared static port, not one owned by this component instance. Two
            // component instances would see the same port object.
            get { return ContainerManagementPort.GetInstance(); }
        }

        /// <summary>
        /// Gives access to the AutosarSerializerPort instance.
        /// Use this in a connection method, e.g. in ConnectRequiredInternal
        /// contextParentContainerManagementPart._AddRequiredConnection(this.RpAutosarSerializer). []
        /// where contextParentContainerManagementPart is one of these:
        /// - this.containerManagementPart
        /// </summary>
        internal AutosarSerializerPort RpAutosarSerializer
        {
            // Like the other port properties, this returns the shared singleton on every call.
            get { return AutosarSerializerPort.GetInstance(); }
        }

        /// <summary>
        /// Gives access to the GuiServicesPort instance.
        /// Use this in a connection method, e.g. in ConnectRequiredInternal
        /// contextParentContainerManagementPart._AddRequiredConnection(this.RpGuiServices). []
        /// where contextParentContainerManagementPart is one of these:
        /// - this.containerManagementPart
        /// </summary>
        internal GuiServicesPort RpGuiServices
        {
            // This returns the shared singleton, so the BarKeeper interface seen here is the one
            // wired into that single instance.
            get { return GuiServicesPort.GetInstance(); }
        }

        /// <summary>
        /// Gives access to the PreferenceManagerPort instance.
        /// Use this in a connection method, e.g. in ConnectRequiredInternal
        /// contextParentContainerManagementPart._AddRequiredConnection(this.RpPreferenceManager). []
        /// where contextParentContainerManagementPart is one of these:
        /// - this.containerManagementPart
        /// </summary>
        internal PreferenceManagerPort RpPreferenceManager
        {
            // This returns the shared singleton, so connections made through it affect every user
            // of PreferenceManagerPort.
            get { return PreferenceManagerPort.GetInstance(); }
        }

        /// <summary>
        /// Gives access to the ProjectManagerPort instance.
        /// Use this in a connection method, e.g. in ConnectRequiredInternal
        /// contextParentContainerManagementPart._AddRequiredConnection(this.RpProjectManager). []
        /// where contextParentContainerManagementPart is one of these:
        /// - this.containerManagementPart
        /// </summary>
        internal ProjectManagerPort RpProjectManager
        {
            // This returns the shared singleton on every call.
            get { return ProjectManagerPort.GetInstance(); }
        }

        /// <summary>
        /// Gives access to the ValidationManagerPort instance.
        /// Use this in a connection method, e.g. in ConnectRequiredInternal
        /// contextParentContainerManagementPart._AddRequiredConnection(this.RpValidationManager). []
        /// where contextParentContainerManagementPart is one of these:
        /// - this.containerManagementPart
        /// </summary>
        internal ValidationManagerPort RpValidationManager
        {
            // This returns the shared singleton on every call.
            get { return ValidationManagerPort.GetInstance(); }
        }

        #endregion

        /// <summary>
        /// Method that is called when all components are instantiated.
        /// Defined in Interface: torneTec.SystemDesk.ComponentFoundation.IComponent.
        /// <para>
        /// The default implementation calls this method for all parts.
        /// All ComponentParts are to be declared in <see cref="ComponentBase.CreateParts"/>
        /// </para>
        /// </summary>
        /// <remarks>
        /// If you specified special ports in <see cref="ContainerManagementComponent.CreateParts()"/> or in 
        /// <see cref="ContainerManagementComponent.CreateMultiPorts()"/>, all these ports
        /// (known as message sources for notifications) could also control, 
        /// which parts receive notifications.
        /// </remarks>
        public override void PrepareToStart()
        {
            // The part is prepared before the base implementation runs. Keep this order if the
            // base step depends on the part being ready.
            containerManagementPart.PrepareToStart();
            // The base call must stay, because it carries on the default per-part start
            // preparation.
            base.PrepareToStart();
        }

        /// <summary>
        /// Method that is called when the configuration has been changed, or within HiL2
        /// when the startup is complete.
        /// Defined in Interface: torneTec.SystemDesk.ComponentFoundation.IComponent.
        /// <para>
        /// The default implementation calls this method for all parts.
        /// All ComponentParts are to be declared in <see cref="ComponentBase.CreateParts"/>
        /// </para>
        /// </summary>
        /// <remarks>
        /// If you specified special ports in <see cref="ContainerManagementComponent.CreateParts()"/> or in 
        /// <see cref="ContainerManagementComponent.CreateMultiPorts()"/>, all these ports
        /// (known as message sources for notifications) could also control, 
        /// which parts receive notifications.
        /// </remarks>
        public override void StartupCompleted()
        {
            // Only the part's StartupCompletedImpl is invoked. The base implementation is not
            // called here, unlike in PrepareToStart.
            this.containerManagementPart.StartupCompletedImpl();
        }
    }
}
