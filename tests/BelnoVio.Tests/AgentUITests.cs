/*
 * Checks that GetSeoFriendlyName removes the listed punctuation and spaces but keeps letters,
 * digits, hyphens and underscores.
 */
using Xunit;

namespace BelnoVio.Tests
{
    public class AgentUITests
    {
        [Fact]
        public void SeoFriendlyNameDropsExactlyTheListedCharacters()
        {
            Assert.Equal("abcdefghijklmnopqrstuv-w_x1",
                AgentUI.GetSeoFriendlyName("a%b&c+d^e.f!g|h?i#j>k<l:m*n'o,p\"q/r\\s(t)u v-w_x1"));
        }
    }
}
