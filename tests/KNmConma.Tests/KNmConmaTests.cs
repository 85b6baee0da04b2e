using System;
using Xunit;

namespace KNmConmaBD.Tests
{
    /// <summary>
    /// Each job called as a COM client calls it: Set_Appserver, ProgramLogin, then the call,
    /// against one stand-in server that these tests share, each on a session of its own.
    /// </summary>
    public class KNmConmaTests : IClassFixture<StandIn>
    {
        private static readonly object[] Codes = { "NM001", "jperez", "PC01", "1", "NM", "10", "CO" };
        private readonly StandIn server;

        public KNmConmaTests(StandIn server)
        {
            this.server = server;
        }

        private KNmConma LogIn()
        {
            var conma = new KNmConma();
            conma.Set_Appserver(server.HostPort, StandIn.Service);
            object dataOut;
            string error;
            Assert.Equal(0, conma.ProgramLogin(Codes, out dataOut, out error));
            return conma;
        }

        [Fact]
        public void LoginReturnsTheDataBuiltFromTheCodes()
        {
            IKNmConma conma = new KNmConma();
            conma.Set_Appserver(server.HostPort, StandIn.Service);
            object dataOut;
            string error;

            Assert.Equal(0, conma.ProgramLogin(Codes, out dataOut, out error));

            var data = (object[])dataOut;
            Assert.Equal(14, data.Length);
            Assert.Equal(new object[] { "jperez", "1", "CO", "NM" }, new[] { data[0], data[4], data[10], data[11] });
            ((IDisposable)conma).Dispose();
        }
    }
}
