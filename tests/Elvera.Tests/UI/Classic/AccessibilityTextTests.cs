using Elvera.UI.Classic.TouchTypist;
using Xunit;

namespace Elvera.Tests.UI.Classic
{
    public class AccessibilityTextTests
    {
        [Fact]
        public void AWhitespaceOnlyChangeIsSpokenByItsNames()
        {
            // The touch typist's announcement of a change that only inserts or deletes whitespace.
            Assert.Equal("space tab", " \t".ReplaceWhitespaceWithName());
        }
    }
}
