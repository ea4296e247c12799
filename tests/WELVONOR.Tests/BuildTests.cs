using Xunit;

namespace WELVONOR.Tests
{
    public class BuildTests
    {
        [Fact]
        public void ResourcesAreGenerated()
        {
            Assert.NotEqual(0, Resource.String.app_name);
        }
    }
}
