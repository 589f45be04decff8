using System;
using System.Windows.Forms;

using Microsoft.VisualStudio.Data.AdoDotNet;

namespace JallaRel.Common.Vs.DDEX
{
    /// <summary>
    /// The provider's connection support for Visual Studio's data tools: when an open with the prompt
    /// check fails, it asks the user through the Connect form, with the provider's panel and properties.
    /// </summary>
    public abstract class ConnectionSupportHost : AdoDotNetConnectionSupport
    {
        protected ConnectionSupportHost(string providerInvariantName)
            : base(providerInvariantName)
        {
        }

        protected abstract ConnectionPropertiesPanel CreatePropertiesPanel();

        protected abstract AdoDotNetConnectionProperties CreateConnectionProperties();

        public override bool Open(bool doPromptCheck)
        {
            if (base.Open(doPromptCheck))
                return true;
            using (ConnectForm form = new ConnectForm())
            {
                form.InitializeConnection(this, CreatePropertiesPanel(), CreateConnectionProperties());
                return form.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
