/*
 * Tests the per-product launch button view model: its options popup, the option commands that hand
 * the product's Tag to the static DashboardEventManager delegates, the mutually exclusive
 * association flags, and the platform-build check. The delegates are process-wide, so the fields
 * capture their values when each test instance is built and Dispose puts them back. The class sits
 * in the Platform collection so that no other test sees the replaced delegates.
 */
using System;
using System.Collections.Generic;
using BelnoVio.Model;
using BelnoVio.ViewModels;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;
using Events = BelnoVio.Model.DashboardEventManager;

namespace BelnoVio.Tests
{
    [Collection("Platform")]
    public class ProductOptionsTests : IDisposable
    {
        private readonly Action _dashBoardClicked = Events.OnDashBoardClicked;
        private readonly Action<object, bool> _optionsLaunchClick = Events.OnOptionsLaunchClick;
        private readonly Events.OnSelectDelegate _moreInfo = Events.OnMoreInfoClick, _remove = Events.OnRemoveProductClick,
            _subscribe = Events.OnSubscribeClick, _versionRequired = Events.OnVersionRequiredClick, _workspace = Events.OnViewWorkspaceClick;

        public void Dispose()
        {
            Events.OnDashBoardClicked = _dashBoardClicked;
            Events.OnOptionsLaunchClick = _optionsLaunchClick;
            Events.OnMoreInfoClick = _moreInfo;
            Events.OnRemoveProductClick = _remove;
            Events.OnSubscribeClick = _subscribe;
            Events.OnVersionRequiredClick = _versionRequired;
            Events.OnViewWorkspaceClick = _workspace;
        }

        [Fact]
        public void OpeningOptionsClosesTheOtherPopupAndReportsEachToggle()
        {
            var reports = new List<(object, bool)>();
            Events.OnDashBoardClicked = () => { };
            Events.OnOptionsLaunchClick = (tag, visible) => reports.Add((tag, visible));
            var first = new ProductLaunchButtonViewModel { Tag = new Strategy() };
            var second = new ProductLaunchButtonViewModel { Tag = new Strategy() };

            // Opening the second popup closes the first; each toggle reports the button's Tag with
            // the new visibility, true on opening and false on the closing toggle.
            first.LaunchOptionsCommand.Execute(null);
            second.LaunchOptionsCommand.Execute(null);
            Assert.False(first.IsPopupVisible);
            Assert.True(second.IsPopupVisible);

            second.LaunchOptionsCommand.Execute(null);
            Assert.False(second.IsPopupVisible);
            Assert.Equal(new (object, bool)[] { (first.Tag, true), (second.Tag, true), (second.Tag, false) }, reports);
        }

        [Fact]
        public void EachOptionClosesThePopupAndReachesItsHandlerWithTheProduct()
        {
            var button = new ProductLaunchButtonViewModel { Tag = new Strategy() };
            var options = new[] { button.MoreInfoCommand, button.RemoveProductCommand, button.SubscribeCommand, button.VersionRequiredCommand };
            // With every handler null, each option has to run without throwing, which shows the
            // commands tolerate a missing delegate.
            Events.OnMoreInfoClick = Events.OnRemoveProductClick = Events.OnSubscribeClick = Events.OnVersionRequiredClick = null;
            foreach (var option in options)
                option.Execute(null);   // no handler attached: nothing to reach

            var calls = new List<string>();
            // Record builds a handler that checks the delegate receives the button's own Tag and
            // then logs the option's name.
            Events.OnSelectDelegate Record(string name) => tag => { Assert.Same(button.Tag, tag); calls.Add(name); };
            Events.OnMoreInfoClick = Record("more info");
            Events.OnRemoveProductClick = Record("remove");
            Events.OnSubscribeClick = Record("subscribe");
            Events.OnVersionRequiredClick = Record("version required");
            Events.OnViewWorkspaceClick = Record("workspace");
            Events.OnDashBoardClicked = () => calls.Add("other popups closed");

            // WorkspaceCommand is appended last; each option runs with the popup open and has to
            // close it.
            foreach (var option in new List<System.Windows.Input.ICommand>(options) { button.WorkspaceCommand })
            {
                button.IsPopupVisible = true;
                option.Execute(null);
                Assert.False(button.IsPopupVisible);
            }
            // The expected order shows the workspace option calling OnDashBoardClicked before
            // OnViewWorkspaceClick, while each of the other four options calls only its own
            // handler.
            Assert.Equal(new[] { "more info", "remove", "subscribe", "version required", "other popups closed", "workspace" }, calls);
        }

        [Fact]
        public void AssociationFlagsStayExclusive()
        {
            var button = new ProductLaunchButtonViewModel();
            // Each entry pairs the getter and setter of one association flag, so that every
            // ordered pair of flags can be tried.
            var flags = new (Func<bool> Get, Action<bool> Set)[]
            {
                (() => button.IsSubscription, on => button.IsSubscription = on),
                (() => button.IsTrial, on => button.IsTrial = on),
                (() => button.IsTrialSubscribe, on => button.IsTrialSubscribe = on),
                (() => button.IsRequiresNewBuild, on => button.IsRequiresNewBuild = on),
            };
            foreach (var other in flags)
            {
                foreach (var set in flags)
                {
                    // Entries are compared by getter delegate identity, which skips a flag paired
                    // with itself.
                    if (set.Get == other.Get) continue;
                    // Turning a second flag on has to clear the flag that was on before.
                    other.Set(true);
                    set.Set(true);
                    Assert.True(set.Get());
                    Assert.False(other.Get());
                }
                other.Set(true);
                // IsPartner also clears whichever association flag is set.
                button.IsPartner = true;
                Assert.False(other.Get());
                button.IsPartner = false;
            }
        }

        [Theory]
        [InlineData("10.0.0.0", true)]
        [InlineData("10.1.2.300", false)]
        [InlineData("10.2.0.0", false)]
        public void RequiresNewBuildOnlyWhenThePlatformBuildIsOlder(string platformBuild, bool requiresNewBuild)
        {
            var button = new ProductLaunchButtonViewModel { IsTrial = true };

            button.UpdateMinBuild(platformBuild, "10.1.2.300", "10.1.2.300");

            Assert.Equal(requiresNewBuild, button.IsRequiresNewBuild);
            Assert.Equal(!requiresNewBuild, button.IsTrial);
        }
    }
}
