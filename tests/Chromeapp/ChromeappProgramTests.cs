/*
 * Starts Chromeapp.exe with an unknown job name, answers its key prompt with a newline, and
 * expects Error!!! and exit code 1.
 */
using Xunit;

namespace Tests.Chromeapp
{
    public class ChromeappProgramTests
    {
        [Fact]
        public void UnknownCommandPrintsErrorAndExitsAfterAKey()
        {
            var r = ProgramRunner.Run("Chromeapp.exe", "\n", 60000, "nosuchjob");
            Assert.False(r.TimedOut, r.Output);
            Assert.Contains("Error!!!", r.Output);
            Assert.Equal(1, r.ExitCode);
        }
    }
}
