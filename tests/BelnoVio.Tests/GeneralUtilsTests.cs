using BelnoVio.Interactions;
using BelnoVio.Utils;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;

namespace BelnoVio.Tests
{
    public class GeneralUtilsTests
    {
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
            Assert.Equal("", GeneralUtils.GetVersionNumber(""));
            Assert.Equal("Version 2.1", GeneralUtils.GetVersionNumber("Version 2.1 "));
        }
    }
}
