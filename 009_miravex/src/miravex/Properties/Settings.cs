using System;
using System.Configuration;

namespace miravex.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Saves the settings. Mono writes each setting that still has its default value as an empty value, which the
        /// next start then reads (an empty ApiVersion, LogContainer, ...): there every setting is given its value first.
        /// </summary>
        public override void Save()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                foreach (SettingsProperty property in Properties)
                {
                    this[property.Name] = this[property.Name];
                }
            }

            base.Save();
        }
    }
}
