using System;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using BelnoVio.Interactions;
using BelnoVio.Properties;

namespace BelnoVio.Utils
{
    public class GeneralUtils
    {
        #region Constants

        /// <summary>
        /// The numbers come from the interop partner id and are cast directly, so an id without a
        /// member still casts but matches no named case.
        /// </summary>
        public enum Partner
        {
            QUADARO = 1,
            BRIVOVEX = 2,
            PRIVEMEX = 3,
            ZALDEMEX = 4,
            LINKAGE = 5,
            BELBEVEX = 6,
            TALROTRO = 7,
            BRIVOVEXDOTNET = 8,
            IXVIREL = 9,
            PELRALIN = 10,
            INTERACTIVEBROKER = 11,
            TELREDOR = 12,
            TALDENIX = 13,
            APEX = 14,
            GALAXY = 15,
            TSOXSample = 998,
            TSMOCKSHIM = 999,
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Gets the installed partner
        /// </summary>
        /// <returns>Partner</returns>
        public static Partner PartnerInstalled
        {
            // Read through interop on every access; the value is not cached.
            get 
            {
                return (Partner)QuadaRoNetworkLibrary.EasyLanguage.Interop.GetPartnerId(); 
            }
        }

        /// <summary>
        /// Gets the installed language
        /// </summary>
        /// <returns>a language</returns>
        public static string Language
        {
            get 
            { 
                return QuadaRoNetworkLibrary.EasyLanguage.Interop.GetLanguageId(); 
            }
        }
        
       

        /// <summary>
        /// Gets the installed culture
        /// </summary>
        /// <returns>a culture</returns>
        public static string Culture
        {
            get 
            { 
                return QuadaRoNetworkLibrary.EasyLanguage.Interop.GetCulture(); 
            }
        }

        /// <summary>
        /// Cleans the version number so it looks consistent with presentation.
        ///  - Removes "Version" if it's there
        ///  - Trims the resulting version
        /// </summary>
        /// <param name="version">Version to clean</param>
        /// <returns>Cleaned version</returns>
        public static string GetVersionNumber(string version)
        {
            // Empty or null input gives an empty string with no version prefix.
            if (String.IsNullOrEmpty(version))
            {
                return "";
            }
            // Remove the words version, and trim the remainder so it should be a proper version number
            string updatedVersion = version.Replace("Version", "");

            var result = String.Format("{0} {1}", Properties.Resources.ProductVersionText, updatedVersion.Trim());
            return result;
        }

        /// <summary>
        /// Convert a Status Form Version Status format to Status format ( WS , Launcher)
        /// </summary>
        /// <param name="versionStatus">WS version Status</param>
        /// <returns>Status</returns>
        public static BelnoVio.Interactions.Status GetStatusfromVersionStatus(VersionStatus versionStatus)
        {
            // Statuses with no case below map to Pending; a downloaded item still shows as
            // Downloading until it is running.
            Interactions.Status status = Interactions.Status.Pending;
            switch (versionStatus)
            {
                case VersionStatus.PendingUpdateInstall:
                    status = Interactions.Status.PendingUpdate;
                    break;
                case VersionStatus.InstallItemDownloaded:
                case VersionStatus.InstallItemDownloading:
                    status = Interactions.Status.Downloading;
                    break;
                case VersionStatus.Running:
                    status = Interactions.Status.Active;
                    break;
                case VersionStatus.InstallItemError:
                    status = Interactions.Status.Error;
                    break;
            }
            return status;
        }

        #endregion
    }
}
