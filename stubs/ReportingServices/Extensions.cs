// Stand-in for Reporting Services, which can't be had here: how the report server names an
// extension. The attribute names a static property whose value is the extension's display name.
using System;
using System.Reflection;

namespace Microsoft.ReportingServices.Interfaces
{
    /// <summary>An extension of the report server.</summary>
    public interface IExtension
    {
        string LocalizedName { get; }
    }
}

namespace Microsoft.ReportingServices.Diagnostics
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExtensionLocalizedNameAttribute : Attribute
    {
        readonly Type type;
        readonly string propertyName;

        public ExtensionLocalizedNameAttribute(Type type, string propertyName)
        {
            this.type = type;
            this.propertyName = propertyName;
        }

        /// <summary>The value of the named static property.</summary>
        public string LocalizedName
        {
            get { return (string)type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Static).GetValue(null, null); }
        }
    }
}
