using Xunit;

namespace Tests
{
    public class SmokeTests : GameTest
    {
        [Fact]
        public void Launches()
        {
            Launch();
            NoErrors();
        }

        [Fact]
        public void LaunchesAgain()
        {
            Launch();
            NoErrors();
        }
    }
}
