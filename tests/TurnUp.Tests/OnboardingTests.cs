using Xunit;

namespace TurnUp.Tests
{
    public class OnboardingTests
    {
        [Fact]
        public void FirstLaunchShowsTheIntroCardsThenGdpr()
        {
            using var phone = new Phone();
            var screen = phone.Start();
            Assert.Contains("== LastMinutePage", screen);
            Assert.Contains("1/5", screen);
            screen = phone.Tap("Next!");
            Assert.Contains("2/5", screen);
            while (screen.Contains("== LastMinutePage"))
                screen = phone.Tap("Next!");
            Assert.Contains("== GdprPage", screen);
        }
    
        [Fact]
        public void SignUpReachesTheMainTabs()
        {
            using var phone = new Phone();
            var screen = phone.SignUp();
            Assert.Contains("== MainTabPage", screen);
        }
    }
}
