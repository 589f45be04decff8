// Stand-in for the Visual Studio shell (Microsoft.VisualStudio.Shell and .Shell.Interop), which
// can't be had here. A package is sited on the host's service provider (IVsPackage.SetSite) and
// then initialized; the services it adds with promote go on to the host's service container, as
// Visual Studio's proffered services do. Of the registration attributes, the host reads
// ProvideService's service type.
// The toolbox service keeps the items added to it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Microsoft.VisualStudio
{
    public static class VSConstants
    {
        public const int S_OK = 0;
    }
}

namespace Microsoft.VisualStudio.Shell.Interop
{
    /// <summary>
    /// Has only SetSite; Visual Studio's IVsPackage also carries QueryClose, Close, CreateTool and
    /// the package's other lifetime calls.
    /// </summary>
    public interface IVsPackage
    {
        int SetSite(IServiceProvider psp);
    }

    /// <summary>What Help/About shows of an installed product.</summary>
    public interface IVsInstalledProduct
    {
        int OfficialName(out string pbstrName);
        int ProductDetails(out string pbstrProductDetails);
        int ProductID(out string pbstrPID);
    }
}

namespace Microsoft.VisualStudio.Shell
{
    using Microsoft.VisualStudio.Shell.Interop;

    public abstract class Package : IVsPackage, IServiceProvider, IServiceContainer
    {
        ServiceContainer services;

        /// <summary>
        /// A null provider still sites and initializes the package here, whereas Visual Studio's
        /// Package takes a null site as being unsited.
        /// </summary>
        int IVsPackage.SetSite(IServiceProvider psp)
        {
            services = new ServiceContainer(psp);
            Initialize();
            return VSConstants.S_OK;
        }

        protected virtual void Initialize()
        {
        }

        /// <summary>The package's own services first, then the host's.</summary>
        protected object GetService(Type serviceType)
        {
            return services == null ? null : services.GetService(serviceType);
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        void IServiceContainer.AddService(Type serviceType, object serviceInstance)
        {
            services.AddService(serviceType, serviceInstance);
        }

        void IServiceContainer.AddService(Type serviceType, object serviceInstance, bool promote)
        {
            // Promotion is left to ServiceContainer: the service reaches the host only if the
            // host's provider hands out an IServiceContainer, and otherwise it stays here; Visual
            // Studio's Package proffers it to the shell instead.
            services.AddService(serviceType, serviceInstance, promote);
        }

        void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback)
        {
            services.AddService(serviceType, callback);
        }

        void IServiceContainer.AddService(Type serviceType, ServiceCreatorCallback callback, bool promote)
        {
            services.AddService(serviceType, callback, promote);
        }

        void IServiceContainer.RemoveService(Type serviceType)
        {
            services.RemoveService(serviceType);
        }

        void IServiceContainer.RemoveService(Type serviceType, bool promote)
        {
            services.RemoveService(serviceType, promote);
        }
    }

    /// <summary>
    /// Only a MenuCommandService; Visual Studio's also implements IOleCommandTarget, through which
    /// the shell routes commands to it.
    /// </summary>
    public class OleMenuCommandService : MenuCommandService
    {
        public OleMenuCommandService(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }

    /// <summary>The toolbox: the items added to it, in order.</summary>
    public class ToolboxService : IToolboxService
    {
        readonly List<ToolboxItem> items = new List<ToolboxItem>();

        /// <summary>
        /// The category is dropped, so GetToolboxItems returns every item, whatever tab it was
        /// added under.
        /// </summary>
        public void AddToolboxItem(ToolboxItem toolboxItem, string category)
        {
            items.Add(toolboxItem);
        }

        public ToolboxItemCollection GetToolboxItems()
        {
            return new ToolboxItemCollection(items.ToArray());
        }

        // What the toolbox's users here never ask of it.
        CategoryNameCollection IToolboxService.CategoryNames { get { throw new NotSupportedException(); } }
        string IToolboxService.SelectedCategory { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems(string category) { throw new NotSupportedException(); }
        void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format) { throw new NotSupportedException(); }
        void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) { throw new NotSupportedException(); }
        ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject) { throw new NotSupportedException(); }
        ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
        ToolboxItem IToolboxService.GetSelectedToolboxItem() { throw new NotSupportedException(); }
        ToolboxItem IToolboxService.GetSelectedToolboxItem(IDesignerHost host) { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems(IDesignerHost host) { throw new NotSupportedException(); }
        ToolboxItemCollection IToolboxService.GetToolboxItems(string category, IDesignerHost host) { throw new NotSupportedException(); }
        bool IToolboxService.IsSupported(object serializedObject, ICollection filterAttributes) { throw new NotSupportedException(); }
        bool IToolboxService.IsSupported(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
        bool IToolboxService.IsToolboxItem(object serializedObject) { throw new NotSupportedException(); }
        bool IToolboxService.IsToolboxItem(object serializedObject, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.Refresh() { throw new NotSupportedException(); }
        void IToolboxService.RemoveCreator(string format) { throw new NotSupportedException(); }
        void IToolboxService.RemoveCreator(string format, IDesignerHost host) { throw new NotSupportedException(); }
        void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem, string category) { throw new NotSupportedException(); }
        void IToolboxService.SelectedToolboxItemUsed() { throw new NotSupportedException(); }
        object IToolboxService.SerializeToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
        bool IToolboxService.SetCursor() { throw new NotSupportedException(); }
        void IToolboxService.SetSelectedToolboxItem(ToolboxItem toolboxItem) { throw new NotSupportedException(); }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PackageRegistrationAttribute : Attribute
    {
        public bool UseManagedResourcesOnly { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultRegistryRootAttribute : Attribute
    {
        public DefaultRegistryRootAttribute(string root)
        {
        }
    }

    /// <summary>
    /// Keeps none of its arguments, unlike Visual Studio's attribute, which writes the load key to
    /// the registry at registration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ProvideLoadKeyAttribute : Attribute
    {
        public ProvideLoadKeyAttribute(string minimumEdition, string productVersion, string productName, string companyName, int resourceId)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideMenuResourceAttribute : Attribute
    {
        public ProvideMenuResourceAttribute(int resourceId, int version)
        {
        }
    }

    /// <summary>Names a service the package offers; the host asks the package for it by this type.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ProvideServiceAttribute : Attribute
    {
        public ProvideServiceAttribute(Type serviceType)
        {
            Service = serviceType;
        }

        public Type Service { get; private set; }
        public string ServiceName { get; set; }
    }
}
