using System;
using System.Runtime.InteropServices;
using Xunit;

namespace AppServerClient.Tests
{
    /// <summary>
    /// Each test uses AppServerProxy as a COM caller does, against the stand-in service.
    /// </summary>
    public class AppServerProxyTests : IClassFixture<StandInService>
    {
        /// <summary>
        /// The message of the COMException from a member that does not reconnect after the service
        /// drops the session is expected to end with this text.
        /// </summary>
        private const string Inactivity = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        private StandInService service;

        public AppServerProxyTests(StandInService service)
        {
            this.service = service;
        }

        private AppServerProxy Connect()
        {
            AppServerProxy proxy = new AppServerProxy();
            proxy.Set_Appserver(this.service.BaseAddress, StandInService.ServicePath);
            return proxy;
        }

        private AppServerProxy Login()
        {
            AppServerProxy proxy = this.Connect();
            object station;
            string error;
            Assert.Equal(0, proxy.ProgramLogin(new object[] { "CC", "80012345" }, out station, out error));
            return proxy;
        }

        [Fact]
        public void ProgramLogin_LogsInAndReturnsStationData()
        {
            using (AppServerProxy proxy = this.Connect())
            {
                object station;
                string error;
                Assert.Equal(0, proxy.ProgramLogin(new object[] { "CC", "80012345", "PC01" }, out station, out error));
                Assert.Equal(new object[] { "CC", "80012345", "PC01" }, station);
                Assert.Equal("", error);
            }
        }

        [Fact]
        public void Generic_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object output;
                Assert.Equal(2, proxy.Generic(new object[] { "NOM001", 7 }, out output));
                Assert.Equal(new object[] { "NOM001", 7 }, output);
            }
        }

        [Fact]
        public void BuscarFechaServidor_ReturnsTheServerClock()
        {
            using (AppServerProxy proxy = this.Login())
            {
                Assert.InRange(proxy.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
        }

        [Fact]
        public void ActualizarSalidas_ReachesTheService()
        {
            using (AppServerProxy proxy = this.Login())
            {
                proxy.ActualizarSalidas("NOM042");
                lock (this.service.Lines)
                {
                    Assert.Contains("ActualizarSalidas NOM042", this.service.Lines);
                }
            }
        }

        [Fact]
        public void BuscarPathProgramaArreglo_ReturnsOnePathPerProgram()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object paths;
                proxy.BuscarPathProgramaArreglo(new object[] { "NOM001", "NOM002" }, "PC01", "A", "U7", out paths);
                Assert.Equal(new object[] { "/programas/U7/NOM001", "/programas/U7/NOM002" }, paths);
            }
        }

        [Fact]
        public void GenerarRMT_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                Assert.Equal(3, proxy.GenerarRMT(new object[] { "RMT", 2026, 12 }));
            }
        }

        [Fact]
        public void AsignaEmpresa_SetsTheCompanyThatEjecutarSQLUses()
        {
            using (AppServerProxy proxy = this.Login())
            {
                // Only the first element becomes the session's company; EjecutarSQL answers with
                // that company and its own first element, so "conexion" and 5 do not appear in the
                // rows.
                proxy.AsignaEmpresa(new object[] { "EMP01", "conexion" });
                object rows;
                string error;
                Assert.Equal(0, proxy.EjecutarSQL(new object[] { "SELECT 1", 5 }, out rows, out error));
                Assert.Equal(new object[] { "EMP01", "SELECT 1" }, rows);
            }
        }

        [Fact]
        public void GenericMethod_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object output;
                string error;
                // Like Generic, but with an error text as well: the echoed array and a count of 3.
                Assert.Equal(3, proxy.GenericMethod(new object[] { "metodo", 1, 2 }, out output, out error));
                Assert.Equal(new object[] { "metodo", 1, 2 }, output);
            }
        }

        [Fact]
        public void AS_ApplyUpdates_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                int errors;
                object owner = "own";
                Assert.Equal(new object[] { 1, "x" }, proxy.AS_ApplyUpdates("dspA", new object[] { 1, "x" }, 0, out errors, ref owner));
                Assert.Equal(0, errors);
            }
        }

        [Fact]
        public void AS_GetRecords_ReturnsRecordsAndCount()
        {
            using (AppServerProxy proxy = this.Login())
            {
                int count;
                object parameters = new object[] { "EMP01", 2026 };
                object owner = "own";
                object records = proxy.AS_GetRecords("dspA", -1, out count, 0, "SELECT *", ref parameters, ref owner);
                // RecsOut is the length of Params, 2 here, and the answer carries the parameters
                // array nested as its third element.
                Assert.Equal(new object[] { "dspA", "SELECT *", new object[] { "EMP01", 2026 } }, records);
                Assert.Equal(2, count);
            }
        }

        [Fact]
        public void AS_DataRequest_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                Assert.Equal(new object[] { "a", 1 }, proxy.AS_DataRequest("dspA", new object[] { "a", 1 }));
            }
        }

        [Fact]
        public void AS_GetProviderNames_ReturnsTheProvidersUsed()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object owner = "own";
                // Each call that takes a provider name records that name once per session, in
                // order of first use; AS_GetProviderNames returns them as one comma-joined string.
                proxy.AS_GetParams("dspA", ref owner);
                proxy.AS_DataRequest("dspB", new object[] { 1 });
                Assert.Equal("dspA,dspB", proxy.AS_GetProviderNames());
            }
        }

        [Fact]
        public void AS_GetParams_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object owner = "own";
                Assert.Equal(new object[] { "dspA", "own" }, proxy.AS_GetParams("dspA", ref owner));
            }
        }

        [Fact]
        public void AS_RowRequest_ReturnsTheServiceAnswer()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object owner = "own";
                Assert.Equal(new object[] { new object[] { 1, "x" }, 4 }, proxy.AS_RowRequest("dspA", new object[] { 1, "x" }, 4, ref owner));
            }
        }

        [Fact]
        public void AS_Execute_ReturnsParamsFromTheService()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object parameters = new object[] { 1, 2 };
                object owner = "own";
                proxy.AS_Execute("dspA", "EXEC p", ref parameters, ref owner);
                Assert.Equal(new object[] { "EXEC p", new object[] { 1, 2 } }, parameters);
            }
        }

        [Fact]
        public void Dispose_ClosesTheChannel()
        {
            AppServerProxy proxy = this.Login();
            proxy.Dispose();
            // After Dispose a member is expected to raise COMException with
            // ObjectDisposedException named in its message.
            COMException ex = Assert.Throws<COMException>(() => proxy.GenerarRMT(new object[] { 1, 2 }));
            Assert.Contains("ObjectDisposedException", ex.Message);
        }

        [Fact]
        public void ServiceFault_ReachesTheCallerAsCOMExceptionWithItsText()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object owner = "own";
                COMException ex = Assert.Throws<COMException>(() => proxy.AS_GetParams("", ref owner));
                Assert.Equal("nombre de proveedor vacio", ex.Message);
            }
        }

        [Fact]
        public void Inputs_AreConvertedToTheArraysTheContractTakes()
        {
            using (AppServerProxy proxy = this.Login())
            {
                int count;
                object owner = "own";
                object parameters = 5;
                // A single value arrives at the service wrapped in an array (5 becomes {5}) and a
                // null command text arrives as ""; afterwards the ref argument is expected to read
                // as "".
                Assert.Equal(new object[] { "dspA", "", new object[] { 5 } }, proxy.AS_GetRecords("dspA", -1, out count, 0, null, ref parameters, ref owner));
                Assert.Equal("", parameters);
                parameters = DBNull.Value;
                // DBNull stands for no parameters and arrives as the one-element array {""}.
                Assert.Equal(new object[] { "dspA", "SELECT *", new object[] { "" } }, proxy.AS_GetRecords("dspA", -1, out count, 0, "SELECT *", ref parameters, ref owner));
                Assert.Equal(new object[] { "" }, proxy.AS_DataRequest("dspA", DBNull.Value));
                object output;
                Assert.Equal(1, proxy.Generic(DBNull.Value, out output));
                Assert.Equal(new object[] { "" }, output);
            }
        }

        [Fact]
        public void InputThatIsNotAnArray_FailsAsTheCastIsPlaced()
        {
            using (AppServerProxy proxy = this.Login())
            {
                // Both members get a string where an array is expected: GenerarRMT is expected to
                // wrap the InvalidCastException in a COMException, while AS_DataRequest lets it
                // out unwrapped.
                COMException ex = Assert.Throws<COMException>(() => proxy.GenerarRMT("RMT"));
                Assert.Contains("InvalidCastException", ex.Message);
                Assert.Throws<InvalidCastException>(() => proxy.AS_DataRequest("dspA", "datos"));
            }
        }

        [Fact]
        public void DroppedConnection_RetryingMemberReconnectsAndOtherRaises()
        {
            // Both proxies log in to the same process, and only the retrying one assigns a company
            // before Restart drops both sessions.
            AppServerProxy notRetrying = this.Login();
            using (AppServerProxy retrying = this.Login())
            {
                retrying.AsignaEmpresa(new object[] { "EMP01" });
                this.service.Restart();
                // GenerarRMT is expected to raise at once, with the inactivity text, rather than
                // reconnect.
                COMException ex = Assert.Throws<COMException>(() => notRetrying.GenerarRMT(new object[] { 1 }));
                Assert.EndsWith(Inactivity, ex.Message);
                int count;
                object parameters = new object[] { 1 };
                object owner = "own";
                // AS_GetRecords is expected to reconnect transparently and answer from the new
                // process.
                Assert.Equal(new object[] { "dspA", "SELECT *", new object[] { 1 } }, retrying.AS_GetRecords("dspA", -1, out count, 0, "SELECT *", ref parameters, ref owner));
                object rows;
                string error;
                // The new process starts with no login and no company, so this answer with EMP01
                // requires the reconnection to have replayed both ProgramLogin and AsignaEmpresa
                // into the new session.
                Assert.Equal(0, retrying.EjecutarSQL(new object[] { "SELECT 1" }, out rows, out error));
                Assert.Equal(new object[] { "EMP01", "SELECT 1" }, rows);
            }
        }

        [Fact]
        public void RefusedLogin_ReturnsOneWithItsText_AndItsReplayRaisesIt()
        {
            using (AppServerProxy proxy = this.Login())
            {
                object station;
                string error;
                // The refused login replaces the accepted one as the login the proxy keeps for
                // replay.
                Assert.Equal(1, proxy.ProgramLogin(new object[] { "CC", "" }, out station, out error));
                Assert.Equal("numero de documento no informado", error);
                this.service.Restart();
                object owner = "own";
                // After Restart the reconnecting member replays that refused login, and its
                // refusal text is expected to surface as the COMException message.
                COMException ex = Assert.Throws<COMException>(() => proxy.AS_GetParams("dspA", ref owner));
                Assert.Equal("numero de documento no informado", ex.Message);
            }
        }

        [Fact]
        public void ProgramLogin_WithNoServiceListening_ReturnsZeroAndTheErrorText()
        {
            using (AppServerProxy proxy = new AppServerProxy())
            {
                // FreePort returns a port with no listener behind it, so the connection attempt
                // fails.
                proxy.Set_Appserver("net.tcp://127.0.0.1:" + StandInService.FreePort() + "/", StandInService.ServicePath);
                object station;
                string error;
                // The failed connection is expected to give a return of 0, a station of 0 and a
                // non-empty error text, not an exception.
                Assert.Equal(0, proxy.ProgramLogin(new object[] { "CC", "80012345" }, out station, out error));
                Assert.Equal(0, station);
                Assert.False(string.IsNullOrEmpty(error));
            }
        }
    }
}
