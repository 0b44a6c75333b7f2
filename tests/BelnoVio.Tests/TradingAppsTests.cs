/*
 * Checks that the trading-apps list takes only the TA_-prefixed components of a Strategy, sorts
 * them by name, shortens their names, and refills one shared collection for each product.
 */
using System.Linq;
using BelnoVio.ViewModels;
using QuadaRoAgentCommon.datacontracts.subscriptions;
using Xunit;

namespace BelnoVio.Tests
{
    public class TradingAppsTests
    {
        private readonly TradingAppsViewModel _apps = new TradingAppsViewModel();

        /// <summary>
        /// Each ProgId is the component's 1-based position, so the expected Ids show which
        /// component each app came from.
        /// </summary>
        private static Strategy Product(params string[] components)
        {
            var product = new Strategy { ItemName = "Alpha" };
            for (int i = 0; i < components.Length; i++)
                product.Components.Add(new StrategyComponent { Name = components[i], ProgId = i + 1 });
            return product;
        }

        [Fact]
        public void ProductListsOnlyItsTradingAppsInNameOrderWithShortNames()
        {
            // Alpha_Chart lacks TA_ and is dropped; the other names lose TA_ and, where present,
            // Alpha_, so Bars, Scanner and Zeta sort to Ids 3, 1 and 4.
            _apps.SetTradingApps(Product("TA_Alpha_Scanner", "Alpha_Chart", "TA_Alpha_Bars", "TA_Zeta"));

            Assert.Equal(new[] { "Bars", "Scanner", "Zeta" }, _apps.TradingApps.Select(a => a.DisplayName));
            Assert.Equal(new[] { 3, 1, 4 }, _apps.TradingApps.Select(a => a.Id));
            // Only the first app has IsNotFirst false; with several apps the bottom line stays
            // hidden.
            Assert.Equal(new[] { false, true, true }, _apps.TradingApps.Select(a => a.IsNotFirst));
            Assert.False(_apps.BottomLineVisible);
        }

        [Fact]
        public void NextProductReplacesTheListAndASingleAppShowsTheBottomLine()
        {
            _apps.SetTradingApps(Product("TA_One", "TA_Two"));
            var shown = _apps.TradingApps;

            _apps.SetTradingApps(Product("TA_Alpha_Solo"));

            // The collection instance is kept and refilled, so bindings to it stay valid.
            Assert.Same(shown, _apps.TradingApps);
            Assert.Equal("Solo", Assert.Single(_apps.TradingApps).DisplayName);
            Assert.True(_apps.BottomLineVisible);
        }

        [Fact]
        public void AppNameLongerThan40CharactersIsCutWithAnEllipsis()
        {
            // A 41-character short name is cut to its first 40 characters followed by "...".
            _apps.SetTradingApps(Product("TA_Alpha_" + new string('x', 41)));

            Assert.Equal(new string('x', 40) + "...", Assert.Single(_apps.TradingApps).DisplayName);
        }
    }
}
