// Stand-in for the trading platform's answers through QuadaRoNetworkLibrary.EasyLanguage.Interop:
// the platform is a host program, so this reads the PLATFORM_PARTNER_ID, PLATFORM_LANGUAGE and
// PLATFORM_CULTURE environment variables, with the default partner (1) and "en-US".
using System;

namespace QuadaRoNetworkLibrary.EasyLanguage
{
    public static class Interop
    {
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
