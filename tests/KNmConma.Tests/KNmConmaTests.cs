using System;
using System.Runtime.InteropServices;
using Xunit;

namespace KNmConmaBD.Tests
{
    /// <summary>
    /// Each job called as a COM client calls it: Set_Appserver, ProgramLogin, then the call,
    /// against one stand-in server that these tests share, each on a session of its own.
    /// </summary>
    public class KNmConmaTests : IClassFixture<StandIn>
    {
        /// <summary>
        /// This one process is shared by every test in the class, so whatever a test stores in it
        /// stays visible to later tests.
        /// </summary>
        private readonly StandIn server;

        public KNmConmaTests(StandIn server)
        {
            this.server = server;
        }

        [Fact]
        public void LoginReturnsTheDataBuiltFromTheCodes()
        {
            // The login is done by hand here instead of through LogIn, so that the login output
            // can be checked.
            IKNmConma conma = new KNmConma();
            conma.Set_Appserver(server.HostPort, StandIn.Service);
            object dataOut;
            string error;

            Assert.Equal(0, conma.ProgramLogin(StandIn.Codes, out dataOut, out error));

            var data = (object[])dataOut;
            Assert.Equal(14, data.Length);
            Assert.Equal(new object[] { "jperez", "1", "CO", "NM" }, new[] { data[0], data[4], data[10], data[11] });
            ((IDisposable)conma).Dispose();
        }

        [Fact]
        public void GenericHandsBackTheItemsAndTheirCount()
        {
            using (var conma = server.LogIn())
            {
                object dataOut;
                Assert.Equal(2, conma.Generic(new object[] { "a", 2 }, out dataOut));
                Assert.Equal(new object[] { "a", 2 }, dataOut);
                Assert.Equal(1, conma.Generic(DBNull.Value, out dataOut));
                Assert.Equal(new object[] { "" }, dataOut);
            }
        }

        [Fact]
        public void BuscarFechaServidorGivesTheServersDate()
        {
            // The window of one minute on each side allows for the clock being read in two
            // processes at slightly different moments.
            using (var conma = server.LogIn())
                Assert.InRange(conma.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ActualizarSalidasTakesAProgramCode()
        {
            using (var conma = server.LogIn())
                conma.ActualizarSalidas("NM001");
        }

        [Fact]
        public void BuscarPathProgramaArregloGivesAPathPerCode()
        {
            using (var conma = server.LogIn())
            {
                object dataOut;
                conma.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "", "A", "jperez", out dataOut);
                var paths = (object[])dataOut;
                Assert.Equal(2, paths.Length);
                Assert.Contains("NM001", (string)paths[0]);
                Assert.Contains("NM002", (string)paths[1]);
            }
        }

        [Fact]
        public void GenerarRMTGivesConsecutiveNumbers()
        {
            var movement = new object[] { 1, 1, 2, 1, 10, 1, 500 };
            using (var conma = server.LogIn())
                Assert.Equal(conma.GenerarRMT(movement) + 1, conma.GenerarRMT(movement));
        }

        [Fact]
        public void AsignaEmpresaTakesFourItems()
        {
            using (var conma = server.LogIn())
                conma.AsignaEmpresa(new object[] { 1, 1, "R1", 500 });
        }

        [Fact]
        public void EjecutarSQLReturnsTheResultAndTheData()
        {
            using (var conma = server.LogIn())
            {
                object dataOut;
                string error;
                Assert.Equal(0, conma.EjecutarSQL(new object[] { "SELECT 1 FROM DUAL" }, out dataOut, out error));
                Assert.Equal(new object[] { "SELECT 1 FROM DUAL" }, dataOut);
            }
        }

        [Fact]
        public void AppliedDeltasAreReadBack()
        {
            using (var conma = server.LogIn())
            {
                Midas.IAppServer appServer = conma;
                int errorCount, recsOut;
                object ownerData = "", parameters = new object[] { "p" };

                Assert.Equal(DBNull.Value, appServer.AS_ApplyUpdates("Read", new object[] { "1", "Ana" }, 0, out errorCount, ref ownerData));
                appServer.AS_ApplyUpdates("Read", new object[] { "2", "Luis" }, 0, out errorCount, ref ownerData);
                var records = appServer.AS_GetRecords("Read", -1, out recsOut, 0, "", ref parameters, ref ownerData);

                // Count -1 reads back every delta stored under "Read", in the order applied, each
                // as its own array.
                Assert.Equal(new object[] { new object[] { "1", "Ana" }, new object[] { "2", "Luis" } }, records);
                Assert.Equal(2, recsOut);
                Assert.Equal("", parameters);
            }
        }

        [Fact]
        public void AS_DataRequestHandsBackTheData()
        {
            using (var conma = server.LogIn())
            {
                Assert.Equal(new object[] { "a", 1 }, conma.AS_DataRequest("Data", new object[] { "a", 1 }));
                Assert.Equal(new object[] { "" }, conma.AS_DataRequest("Data", DBNull.Value));
            }
        }

        [Fact]
        public void AS_GetProviderNamesListsAProviderAppliedTo()
        {
            using (var conma = server.LogIn())
            {
                int errorCount;
                object ownerData = "";
                conma.AS_ApplyUpdates("Names", new object[] { "1" }, 0, out errorCount, ref ownerData);
                // Contains is used rather than Equal because other tests add their own providers
                // to the same shared store.
                Assert.Contains("Names", (object[])conma.AS_GetProviderNames());
            }
        }

        [Fact]
        public void AS_GetParamsGivesWhatAS_ExecuteKept()
        {
            using (var conma = server.LogIn())
            {
                object parameters = new object[] { "p1", 3 }, ownerData = "";
                conma.AS_Execute("Params", "UPDATE", ref parameters, ref ownerData);
                Assert.Equal(new object[] { "p1", 3 }, conma.AS_GetParams("Params", ref ownerData));
            }
        }

        [Fact]
        public void AS_RowRequestHandsBackTheRow()
        {
            using (var conma = server.LogIn())
            {
                object ownerData = "";
                Assert.Equal(new object[] { "1", "Ana" }, conma.AS_RowRequest("Rows", new object[] { "1", "Ana" }, 1, ref ownerData));
            }
        }

        [Fact]
        public void DisposeClosesTheChannel()
        {
            var conma = server.LogIn();
            conma.Dispose();
            // Once disposed, the client is expected to fail with COMException instead of reaching
            // the server.
            Assert.Throws<COMException>(() => conma.BuscarFechaServidor());
            // Disposing a client that never ran Set_Appserver must not throw.
            new KNmConma().Dispose();
        }

        [Fact]
        public void ServerFaultsCarryOnlyTheServersMessageAndAreNotRetried()
        {
            using (var conma = server.LogIn())
            {
                int recsOut;
                object parameters = DBNull.Value, ownerData = "";
                // The message must equal the server's fault text exactly, with no exception type
                // name in front of it.
                Assert.Equal("Provider Missing is not held", Assert.Throws<COMException>(
                    () => conma.AS_GetRecords("Missing", -1, out recsOut, 0, "", ref parameters, ref ownerData)).Message);
                Assert.Equal("The program code is empty", Assert.Throws<COMException>(
                    () => conma.ActualizarSalidas("")).Message);
            }
            using (var conma = new KNmConma())
            {
                conma.Set_Appserver(server.HostPort, StandIn.Service);
                Assert.Equal("The session must log in with ProgramLogin first", Assert.Throws<COMException>(
                    () => conma.AS_GetProviderNames()).Message);
            }
        }

        [Fact]
        public void ARefusedLoginReturnsOneWithTheServersText()
        {
            using (var conma = new KNmConma())
            {
                conma.Set_Appserver(server.HostPort, StandIn.Service);
                object dataOut;
                string error;
                // A refused login is reported as status 1 with the server's text in the out
                // parameter, not as an exception.
                Assert.Equal(1, conma.ProgramLogin(new object[] { "NM001", "", "PC01", "1", "NM", "10", "CO" }, out dataOut, out error));
                Assert.Equal("The user code is empty: login refused", error);
            }
        }

        [Fact]
        public void InputThatIsNotAnArrayIsReportedAsInvalidCast()
        {
            using (var conma = server.LogIn())
            {
                object dataOut;
                // A string where the call takes an array is expected to give a COMException whose
                // message names InvalidCastException. The server faults above are checked for the
                // server's text alone.
                Assert.Contains(typeof(InvalidCastException).FullName, Assert.Throws<COMException>(
                    () => conma.BuscarPathProgramaArreglo("NM001", "", "A", "jperez", out dataOut)).Message);
            }
        }
    }
}
