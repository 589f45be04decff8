/*
 * Adapts an OracleConnection to the Reporting Services connection extension: the constructor hands
 * the base a new OracleConnection, interface credentials are copied onto it, and impersonation and
 * integrated security are ignored.
 */
using Microsoft.ReportingServices.Diagnostics;
using Microsoft.ReportingServices.DataProcessing;
using Microsoft.ReportingServices.DataExtensions;
using Microsoft.ReportingServices.Interfaces;

using System.Data.Common;

namespace JallaRel.Oracle.ReportingServices
{
    [ExtensionLocalizedName(typeof(OracleConnectionWrapper), "OracleProviderLocalizedName")]
    public class OracleConnectionWrapper : ConnectionWrapper, IDbConnectionExtension
    {
        public OracleConnectionWrapper() : base(new OracleConnection())
        {
        }  

        /// <summary>
        /// The class attribute names this property by string, so renaming it needs the attribute
        /// updated too.
        /// </summary>
        public static string OracleProviderLocalizedName
        {
            get
            {
                return "JallaRel.Oracle";
            }
        }

        public override string LocalizedName
        {
            get
            {
                return OracleConnectionWrapper.OracleProviderLocalizedName;
            }
        }

        #region IDbConnectionExtension Members

        public string Impersonate
        {
            set
            {
                // There is no need to impersonate users since we aren't connecting to SQL Server
            }
        }

        /// <summary>
        /// Always reports false and discards assignments, so only UserName and Password reach the
        /// connection.
        /// </summary>
        public bool IntegratedSecurity
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// The cast holds because the constructor supplied an OracleConnection as the underlying
        /// connection.
        /// </summary>
        public string Password
        {
            set
            { 
                ((OracleConnection)UnderlyingConnection).Password = value;
            }
        }

        public string UserName
        {
            set
            { 
                ((OracleConnection)UnderlyingConnection).UserId = value;
            }
        }

        #endregion
    }
}
