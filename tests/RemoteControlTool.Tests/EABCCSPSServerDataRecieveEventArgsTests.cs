/*
 * Checks how a received line is split into a command and parameters, and when that line counts as
 * a valid reply.
 */
using Xunit;

namespace RemoteControlTool.Tests
{
    public class EABCCSPSServerDataRecieveEventArgsTests
    {
        [Fact]
        public void AReplySplitsIntoCommandAndParametersKeepingQuotedSpaces()
        {
            // Quotes keep a parameter with spaces together and are removed, while the third
            // parameter is expected to hold the two words "2 3".
            EABCCSPSServerDataRecieveEventArgs reply = new EABCCSPSServerDataRecieveEventArgs("SU 'Hans Mustermann' 1 2 3\r\n");

            Assert.True(reply.IsValid);
            Assert.Equal("SU", reply.Comand);
            Assert.Equal("Hans Mustermann", reply.Parameter1);
            Assert.Equal("2 3", reply.Parameter3);
        }

        [Fact]
        public void ALineEndAloneIsNoValidReply()
        {
            // A line with nothing but CR LF carries no command.
            Assert.False(new EABCCSPSServerDataRecieveEventArgs("\r\n").IsValid);
        }
    }
}
