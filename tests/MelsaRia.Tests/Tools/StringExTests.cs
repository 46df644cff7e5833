using MelsaRia.Tools.Extensions;
using Xunit;

namespace MelsaRia.Tests.Tools
{
    public class StringExTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
