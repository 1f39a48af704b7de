using MeldaLin.Connect.Common;
using Microsoft.Win32;
using System;

namespace miravex.Components
{
    /// <summary>
    /// One component entry from the update server's apps-config reply. GetComponentsConfigInfo
    /// keeps ApplicationId, Name and RegistryPath from the reply. It fills InstrumentId,
    /// OSBuildNumber and TeamViewerVersion locally, and CheckVersion sends those three in the
    /// check-version query.
    /// </summary>
    public class ComponentConfigInformation
    {
        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        /// <value>
        /// The name of the application.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the registry path.
        /// </summary>
        /// <value>
        /// The registry path.
        /// </value>
        public string RegistryPath { get; set; }

        /// <summary>
        /// Gets or sets the application identifier.
        /// </summary>
        /// <value>
        /// The application identifier.
        /// </value>
        public string ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets the device identifier.
        /// </summary>
        /// <value>
        /// The device identifier.
        /// </value>
        public string InstrumentId { get; set; }

        /// <summary>
        /// Gets or sets the os build number.
        /// </summary>
        /// <value>
        /// The os build number, for example: v1.0.0.0
        /// </value>
        public string OSBuildNumber { get; set; }

        /// <summary>
        /// Gets or sets the TeamViewer version.
        /// </summary>
        /// <value>
        /// The TeamViewer version, for example: 1.0.0.0
        /// </value>
        public string TeamViewerVersion { get; set; }
    }
}
