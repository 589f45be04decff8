using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using JallaRel.Common.Design;

namespace JallaRel.Common.Addin
{
    /// <summary>The add-in: what the product does in the development environment (dte) it runs in.</summary>
    internal abstract class AddinBase
    {
        protected readonly EnvDTE._DTE dte;

        protected AddinBase(EnvDTE._DTE dte)
        {
            this.dte = dte;
        }

        internal abstract AddinInfo GetAddinInfo();

        internal abstract void ShowHelp();

        internal abstract void LaunchMigrationWizard();

        internal abstract void ShowLicenseDialog();

        public abstract DbToolsProviderHelper GetDbToolsHelper();

        protected abstract Form CreateHostForm();

        /// <summary>The toolbox item of the type the component's ToolboxItem attribute names.</summary>
        protected virtual ToolboxItem CreateToolboxItem(Type toolboxItemType, Type componentType)
        {
            return (ToolboxItem)Activator.CreateInstance(toolboxItemType, new object[] { componentType });
        }

        /// <summary>
        /// Puts the components that GetAddinInfo lists on the toolbox, under the product's name;
        /// components whose assembly is not installed, or that are no toolbox items, are left out.
        /// </summary>
        internal void AddToolboxItems(IToolboxService toolbox)
        {
            AddinInfo info = GetAddinInfo();
            foreach (string name in info.ToolboxTypeNames)
            {
                Type componentType = Type.GetType(name, false);
                if (componentType == null)
                    continue;
                ToolboxItemAttribute attribute = (ToolboxItemAttribute)TypeDescriptor.GetAttributes(componentType)[typeof(ToolboxItemAttribute)];
                if (attribute == null || attribute.ToolboxItemType == null)
                    continue;
                toolbox.AddToolboxItem(CreateToolboxItem(attribute.ToolboxItemType, componentType), info.ProductName);
            }
        }

        /// <summary>The form that hosts the product's tools in the environment.</summary>
        internal Form OpenHostForm()
        {
            Form form = CreateHostForm();
            form.Show();
            return form;
        }
    }
}
