// Stand-in for the maker's QuadaRoNetworkLibrary build helpers, which no registry serves. The
// trading platform's installed build is read from the PLATFORM_BUILD environment variable.
using System;
using System.Linq;

namespace QuadaRoNetworkLibrary
{
    public static class GeneralUtils
    {
        /// <summary>
        /// Compares two builds such as "10.1.2.300" as versions: below, equal or above zero.
        /// </summary>
        public static int CompareBuild(string first, string second)
        {
            return new Version(first).CompareTo(new Version(second));
        }

        /// <summary>
        /// Version text and update text of a build, e.g. "10.1.2.300" gives "Version 10.1" and
        /// "Update 2".
        /// </summary>
        public static string[] BuildFormatter(string minBuild)
        {
            return BuildFormatter(minBuild, minBuild);
        }

        /// <summary>
        /// As above; when the newest build has another update number, the update text spans both,
        /// e.g. "Update 2 - 5".
        /// </summary>
        public static string[] BuildFormatter(string minBuild, string maxBuildNumber)
        {
            string[] min = minBuild.Split('.');
            string[] max = maxBuildNumber.Split('.');
            string update = min.Length > 2 ? "Update " + min[2] : string.Empty;
            if (min.Length > 2 && max.Length > 2 && max[2] != min[2])
            {
                update += " - " + max[2];
            }
            return new[] { "Version " + string.Join(".", min.Take(2)), update };
        }

        public static string GetActiveConfigurationFull()
        {
            return Environment.GetEnvironmentVariable("PLATFORM_BUILD") ?? "10.0.0.0";
        }
    }
}
