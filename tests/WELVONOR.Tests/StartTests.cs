using Xunit;

namespace WELVONOR.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstLaunchSyncsShowsIntroThenLogin()
        {
            var phone = new Phone();
            var screen = phone.Do("screen");
            Assert.Contains("activity IntroSlider", screen);
            screen = phone.Do("tap skip", "screen");
            Assert.Contains("activity LoginActivity", screen);
        }
    }
}
