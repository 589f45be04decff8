using System;
using System.Drawing.Design;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using JallaRel.Common.Addin;

namespace JallaRel.Common.Vs
{
    /// <summary>
    /// The provider's Visual Studio package: it works through its add-in (AddinHelper), puts the
    /// add-in's components on the toolbox when it loads, and tells Help/About what it is.
    /// </summary>
    internal abstract class PackageBase : Package, IVsInstalledProduct
    {
        protected EnvDTE.DTE dte;
        protected AddinBase addin;

        protected abstract AddinBase AddinHelper { get; }

        protected abstract string ProviderName { get; }

        protected abstract string ProviderDetails { get; }

        protected abstract string ProviderID { get; }

        /// <summary>The command set of the package's menu commands.</summary>
        protected abstract Guid GuidVsPackageCmdSet { get; }

        protected override void Initialize()
        {
            base.Initialize();
            IToolboxService toolbox = GetService(typeof(IToolboxService)) as IToolboxService;
            if (toolbox != null)
                AddinHelper.AddToolboxItems(toolbox);
        }

        int IVsInstalledProduct.OfficialName(out string pbstrName)
        {
            pbstrName = ProviderName;
            return VSConstants.S_OK;
        }

        int IVsInstalledProduct.ProductDetails(out string pbstrProductDetails)
        {
            pbstrProductDetails = ProviderDetails;
            return VSConstants.S_OK;
        }

        int IVsInstalledProduct.ProductID(out string pbstrPID)
        {
            pbstrPID = ProviderID;
            return VSConstants.S_OK;
        }
    }
}
