/*
 * Registers a Visual Studio package that offers a provider object factory as a service and ties
 * two menu commands to wizards of an Oracle add-in. Initialize adds the service, fetches the DTE
 * automation object, builds the add-in from it, runs the base setup and then binds the commands.
 * Both command handlers reach the add-in through AddinHelper, which rebuilds it whenever the
 * stored DTE is null or has no solution. The other overrides give the base class fixed name,
 * details, identifier text and command set GUID.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;

using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.Data;

using JallaRel.Common.Addin;
using JallaRel.Common.Vs;
using JallaRel.Oracle.Addin;

namespace JallaRel.Oracle.Vs
{
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [DefaultRegistryRoot("Microsoft\\VisualStudio\\8.0")]
    [ProvideLoadKey("Standard", "4.00", "OraDirect .NET", "JallaRel Software Development", 1006)]
    [Guid("7A24CFC5-F408-4574-8B07-078DFE413305")]
    [ProvideMenuResource(1000, 1)]
    [ProvideService(typeof(DDEX.OracleProviderObjectFactory), ServiceName = "OraDirect .NET Provider Object Factory")]
    [ComVisible(true)]
    internal partial class OracleDataProviderPackage : PackageBase
    {
        public OracleDataProviderPackage()
        {
        }

        /// <summary>
        /// The factory is registered through a callback, so it is created only when first
        /// requested, and the final true promotes the service to the parent container so it is
        /// visible outside the package.
        /// </summary>
        protected override void Initialize()
        {
            ((IServiceContainer)this).AddService(typeof(DDEX.OracleProviderObjectFactory),
                new ServiceCreatorCallback(this.CreateService), true);

            // The as cast leaves dte null when the service is missing, and the add-in is then
            // built with null; AddinHelper tries again on later use.
            dte = GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
            addin = new OracleAddin(dte);

            base.Initialize();

            // add the main menu handler
            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService))
                                         as OleMenuCommandService;
            if (null != mcs)
            {
                CommandID cmdID = null;
                MenuCommand menuItem = null;

                // Both commands share one command set GUID; the uint constants fit in int, so the
                // cast keeps their values.
                cmdID = new CommandID(GuidVsPackageCmdSet, 
                                      (int)CommandIds.OpenCommandId);

                menuItem = new MenuCommand(new EventHandler(NewConnectionCommandCallback), 
                                           cmdID);
                mcs.AddCommand(menuItem);

                cmdID = new CommandID(GuidVsPackageCmdSet,
                                      (int)CommandIds.ConfigCommandId);
                menuItem = new MenuCommand(new EventHandler(NewAssemblyConnectionCommandCallback),
                                           cmdID);
                mcs.AddCommand(menuItem);
            }
        }

        /// <summary>
        /// Answers only for the factory type; any other requested type gets null, so nothing is
        /// supplied for it.
        /// </summary>
        private object CreateService(IServiceContainer container, Type serviceType)
        {
            if (serviceType == typeof(DDEX.OracleProviderObjectFactory))
                return new DDEX.OracleProviderObjectFactory();
            else
                return null;
        }

        #region Command handling

        /// <summary>
        /// The cast relies on AddinHelper returning an OracleAddin, which both assignments in this
        /// class ensure.
        /// </summary>
        void NewConnectionCommandCallback(object sender, EventArgs e)
        {
            ((OracleAddin)AddinHelper).LaunchObjectsWizard();
        }

        void NewAssemblyConnectionCommandCallback(object sender, EventArgs e)
        {
            ((OracleAddin)AddinHelper).LaunchPackageWizard();
        }
        #endregion

        protected override AddinBase AddinHelper
        {
            get
            {
                // If the shell object is missing or has no solution, both it and the add-in are
                // fetched and built again before use.
                if (dte == null || dte.Solution == null)
                {
                    dte = GetService(typeof(EnvDTE.DTE)) as EnvDTE.DTE;
                    addin = new OracleAddin(dte);
                }
                return addin;
            }
        }

        protected override string ProviderName
        {
            get { return "JallaRel OraDirect .NET"; }
        }

        protected override string ProviderDetails
        {
            get 
            { 
                return "JallaRel OraDirect .NET" + "\r\n" +
                       "Copyright  2002 - 2008 JallaRel. All rights reserved." + "\r\n" +
                       "Web: www.provider.example/oranet" + "\r\n" +
                       "Support: oranet@provider.example";
            }
        }

        protected override string ProviderID
        {
            get { return "4.70.35.0"; }
        }

        protected override Guid GuidVsPackageCmdSet
        {
            get 
            {
                return new Guid("96F2727F-B6AC-24EA-1D4D-FEAA14DE530B");
            }
        }
    }
}
