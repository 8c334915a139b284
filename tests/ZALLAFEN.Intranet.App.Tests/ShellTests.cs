using Xunit;

namespace ZALLAFEN.Intranet.App.Tests
{
    public class ShellTests : AppTest
    {
        [Fact]
        public void WithNoSessionTheLoginShowsAndASavedSessionOpensTheNews()
        {
            Assert.Contains("== LoginPage ==", Start());
            SignInAsJordi();
            Assert.Contains("== NOTÍCIES ==", Start());
            Assert.Contains("== NOTIFICACIONS ==", Start("--push", "notification"));
        }
    }
}
