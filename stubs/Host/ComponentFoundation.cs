// Stand-in for the host's component framework (ComponentFoundation): components, their parts,
// ports, and the registry through which the host hands its services to required ports.
using System;
using System.Collections.Generic;
using torneTec.SystemDesk.ComponentFoundation;

namespace torneTec.SystemDesk.ComponentFoundation
{
    /// <summary>
    /// The providers known to the host: its own services, registered by the host before the
    /// components start, and the interfaces that components provide on their ports.
    /// </summary>
    public static class ServiceRegistry
    {
        private static readonly Dictionary<Type, object> providers = new Dictionary<Type, object>();

        public static void Register<T>(T provider)
        {
            providers[typeof(T)] = provider;
        }

        /// <summary>Returns the provider of T, or default when none is registered.</summary>
        public static T Get<T>()
        {
            object provider;
            return providers.TryGetValue(typeof(T), out provider) ? (T)provider : default(T);
        }
    }

    /// <summary>
    /// A port carrying one interface; <see cref="Interface0"/> is what it is connected to.
    /// </summary>
    public abstract class MultiPort<T>
    {
        public T Interface0 { get; internal set; }
    }

    /// <summary>
    /// A component as the host creates it. The host calls <see cref="ConnectAll"/>, then
    /// <see cref="PrepareToStart"/> and <see cref="StartupCompleted"/>.
    /// </summary>
    public abstract class ComponentBase
    {
        /// <summary>
        /// Runs the start order: CreateParts, CreateMultiPorts, ConnectProvidedInternal,
        /// ConnectRequiredInternal.
        /// </summary>
        public void ConnectAll()
        {
            this.CreateParts();
            this.CreateMultiPorts();
            this.ConnectProvidedInternal();
            this.ConnectRequiredInternal();
        }

        protected virtual void CreateParts()
        {
        }

        protected virtual void CreateMultiPorts()
        {
        }

        protected virtual void ConnectProvidedInternal()
        {
        }

        protected virtual void ConnectRequiredInternal()
        {
        }

        /// <summary>The parts of this stand-in have nothing to prepare by default.</summary>
        public virtual void PrepareToStart()
        {
        }

        public virtual void StartupCompleted()
        {
        }

        /// <summary>Creates a part that provides TInterface and hands it this component.</summary>
        protected TPart CreateIncludedComponentPart<TPart, TInterface>() where TPart : TInterface, new()
        {
            var part = new TPart();
            ((Components.IComponentPart)part).SetComponent(this);
            return part;
        }
    }
}

namespace torneTec.SystemDesk.Components
{
    // The part base stands in the components' own namespace: the parts use it without importing
    // ComponentFoundation.
    internal interface IComponentPart
    {
        void SetComponent(ComponentBase component);
    }

    /// <summary>
    /// A part of a component. The component that creates it is handed to it.
    /// </summary>
    public abstract class ComponentPartBase<TComponent> : IComponentPart where TComponent : ComponentBase
    {
        protected TComponent Component { get; private set; }

        void IComponentPart.SetComponent(ComponentBase component)
        {
            this.Component = (TComponent)component;
        }

        /// <summary>Makes this part the provider on the given provided port.</summary>
        public void _AddConnection<T>(MultiPort<T> port)
        {
            port.Interface0 = (T)(object)this;
            ServiceRegistry.Register(port.Interface0);
        }

        /// <summary>Connects a required port to the provider that the host registered for its interface.</summary>
        public void _AddRequiredConnection<T>(MultiPort<T> port)
        {
            port.Interface0 = ServiceRegistry.Get<T>();
        }
    }
}
