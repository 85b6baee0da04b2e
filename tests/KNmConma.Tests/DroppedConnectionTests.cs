using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Xunit;

namespace KNmConmaBD.Tests
{
    /// <summary>
    /// Each test ends the process of a stand-in of its own, so that no other test sees the drop.
    /// Under Mono the first call on a dropped channel throws TimeoutException, so each case is the
    /// first call of a client of its own.
    /// </summary>
    public class DroppedConnectionTests
    {
        [Fact]
        public void AS_ApplyUpdatesLogsInAgainOnTheRestartedServer()
        {
            using (var server = new StandIn())
            {
                var conma = server.LogIn();
                server.Kill();
                server.Start();
                int errorCount, recsOut;
                object ownerData = "", parameters = DBNull.Value;

                Assert.Equal(DBNull.Value, conma.AS_ApplyUpdates("Restarted", new object[] { "1", "Ana" }, 0, out errorCount, ref ownerData));

                Assert.Equal(new object[] { new object[] { "1", "Ana" } },
                    conma.AS_GetRecords("Restarted", -1, out recsOut, 0, "", ref parameters, ref ownerData));
            }
        }

        [Fact]
        public void CallsThatDoNotRetryReportTheDrop()
        {
            using (var server = new StandIn())
            {
                var conma = server.LogIn();
                var other = server.LogIn();
                server.Kill();
                object dataOut;
                string error;

                var ex = Assert.Throws<COMException>(() => conma.Generic(new object[] { "a" }, out dataOut));
                Assert.Matches(@"^System\.[\w.]*Exception" + Regex.Escape("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente") + "$", ex.Message);

                Assert.Equal(0, other.ProgramLogin(StandIn.Codes, out dataOut, out error));
                Assert.Equal(0, dataOut);
                Assert.NotEmpty(error);
            }
        }
    }
}
