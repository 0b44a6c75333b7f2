/*
 * Pins the mapping from an agent version status to the dashboard status, the formatting of version
 * labels, and how the PLATFORM_PARTNER_ID variable selects the installed partner and the
 * auto-install label on update rows. The partner tests share the Platform collection because they
 * change a process-wide environment variable.
 */
using BelnoVio.Interactions;
using BelnoVio.Utils;
using BelnoVio.ViewModels;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;

namespace BelnoVio.Tests
{
    public class GeneralUtilsTests
    {
        /// <summary>
        /// Both download states collapse to Downloading, and DO_NOT_USE, the state given to retired
        /// versions, maps to Pending.
        /// </summary>
        [Theory]
        [InlineData(VersionStatus.PendingUpdateInstall, Status.PendingUpdate)]
        [InlineData(VersionStatus.InstallItemDownloaded, Status.Downloading)]
        [InlineData(VersionStatus.InstallItemDownloading, Status.Downloading)]
        [InlineData(VersionStatus.Running, Status.Active)]
        [InlineData(VersionStatus.InstallItemError, Status.Error)]
        [InlineData(VersionStatus.DO_NOT_USE, Status.Pending)]
        public void VersionStatusMapsToTheDashboardStatus(VersionStatus versionStatus, Status expected)
        {
            Assert.Equal(expected, GeneralUtils.GetStatusfromVersionStatus(versionStatus));
        }

        [Fact]
        public void VersionNumberTakesTheResourceWordInPlaceOfItsOwn()
        {
            // Empty input yields empty text; for "Version 2.1 " the expected result has lost its
            // trailing space.
            Assert.Equal("", GeneralUtils.GetVersionNumber(""));
            Assert.Equal("Version 2.1", GeneralUtils.GetVersionNumber("Version 2.1 "));
        }
    }

    [Collection("Platform")]
    public class PartnerTests
    {
        [Theory]
        [InlineData("9", GeneralUtils.Partner.IXVIREL, "Provided automatically by Ixvirel")]
        [InlineData("13", GeneralUtils.Partner.TALDENIX, "Provided automatically by Taldenix")]
        [InlineData("14", GeneralUtils.Partner.APEX, "Provided automatically by Apex")]
        [InlineData("15", GeneralUtils.Partner.GALAXY, "Provided automatically by Galaxy")]
        [InlineData("1", GeneralUtils.Partner.QUADARO, "Provided automatically")]
        public void PlatformPartnerIdPicksThePartnerAndTheUpdateRowsAutoInstallLabel(string partnerId, GeneralUtils.Partner partner, string label)
        {
            // The row has to be built inside the using block, because the partner is read while
            // the variable is set; the default partner id 1 gives the label without a partner
            // name.
            using (new PlatformVariable("PLATFORM_PARTNER_ID", partnerId))
            {
                var updates = new UpdatesViewModel();
                updates.InitPendingVersions(new[] { Make.Row(Make.Version(1, "Alpha", "2"), Status.PendingUpdate) });

                Assert.Equal(partner, GeneralUtils.PartnerInstalled);
                Assert.Equal(label, Assert.Single(updates.PendingItems).AutoLabel);
            }
        }
    }
}
