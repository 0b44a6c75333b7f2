// Stand-in for the trading platform's answers through QuadaRoNetworkLibrary.EasyLanguage.Interop:
// the platform is a host program, so this reads the PLATFORM_PARTNER_ID, PLATFORM_LANGUAGE and
// PLATFORM_CULTURE environment variables, with the default partner (1) and "en-US", and only
// records what it is asked to open.
using System;
using System.Collections.Generic;

namespace QuadaRoNetworkLibrary.EasyLanguage
{
    public static class Interop
    {
        /// <summary>
        /// What the platform was asked to open: a product's workspace (no app name) or one of its
        /// trading apps.
        /// </summary>
        public static readonly List<KeyValuePair<object, string>> Launched = new List<KeyValuePair<object, string>>();

        public static void Launch(object product, string tradingApp)
        {
            lock (Launched)
            {
                Launched.Add(new KeyValuePair<object, string>(product, tradingApp));
            }
        }

        public static int GetPartnerId()
        {
            int partnerId;
            return int.TryParse(Environment.GetEnvironmentVariable("PLATFORM_PARTNER_ID"), out partnerId) ? partnerId : 1;
        }

        public static string GetLanguageId()
        {
            return Environment.GetEnvironmentVariable("PLATFORM_LANGUAGE") ?? "en-US";
        }

        public static string GetCulture()
        {
            return Environment.GetEnvironmentVariable("PLATFORM_CULTURE") ?? "en-US";
        }
    }
}
