using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KSoPanevWCF;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace KSoPanevBD.Tests
{
    /// <summary>
    /// Each test hosts the stand-in server on a free loopback port and reaches it through KSoPanev,
    /// as a COM client would.
    /// </summary>
    public class KSoPanevTests : IDisposable
    {
        /// <summary>
        /// This text is expected at the end of the COMException message when a session is lost and
        /// the call does not reconnect.
        /// </summary>
        private const string Inactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        private int puerto;
        private ServiceHost host;
        private KSoPanev cliente = new KSoPanev();
        private object salida;
        private string error;

        public KSoPanevTests()
        {
            // Port 0 lets the system choose a free port. The listener is stopped right away so
            // that Servidor.Abrir can bind that same port.
            TcpListener _libre = new TcpListener(IPAddress.Loopback, 0);
            _libre.Start();
            puerto = ((IPEndPoint)_libre.LocalEndpoint).Port;
            _libre.Stop();
            host = Servidor.Abrir(puerto);
            cliente.Set_Appserver("localhost", puerto.ToString());
        }

        public void Dispose()
        {
            host.Close();
        }

        /// <summary>
        /// Logs in, then closes the server and opens a new one on the same port, so the session of
        /// the client is lost.
        /// </summary>
        private void Reiniciar(string pUsuario)
        {
            // The login stores the user in the server's session. The new host starts with fresh
            // sessions that have no user, and error keeps the login's error text for later
            // asserts.
            cliente.ProgramLogin(new object[] { pUsuario }, out salida, out error);
            host.Close();
            host = Servidor.Abrir(puerto);
        }

        [Fact]
        public void SetAppserver_ConectaYBuscarFechaServidorResponde()
        {
            // A KSoPanev with no server set throws COMException rather than returning a date.
            Assert.Throws<COMException>(() => new KSoPanev().BuscarFechaServidor());
            // The server reads the same machine's clock, so a one-minute window is enough.
            Assert.InRange(cliente.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void ProgramLogin_DevuelveLosDatosDelServidor()
        {
            Assert.Equal(0, cliente.ProgramLogin(new object[] { "ana", "clave" }, out salida, out error));
            Assert.Equal(new object[] { "ana", "clave" }, salida);
        }

        [Fact]
        public void Generic_EnviaElArreglo()
        {
            Assert.Equal(2, cliente.Generic(new object[] { 1, "a" }, out salida));
            Assert.Equal(new object[] { 1, "a" }, salida);
        }

        [Fact]
        public void ActualizarSalidasYAsignaEmpresa_LleganAlServidor()
        {
            cliente.ActualizarSalidas("NM001");
            // Void operations return nothing, so the test reads the server's static last line:
            // "ActualizarSalidas " plus the arguments in braces. This only works because the host
            // runs in the test's own process.
            Assert.Equal("ActualizarSalidas {NM001}", Servidor.UltimaLlamada);
            cliente.AsignaEmpresa(new object[] { "01" });
            Assert.Equal("AsignaEmpresa {01}", Servidor.UltimaLlamada);
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveLaRespuesta()
        {
            cliente.BuscarPathProgramaArreglo(new object[] { "NM001", "NM002" }, "p", "A", "ana", out salida);
            // The server joins the program array into the single text "{NM001, NM002}", and the
            // other three arguments come back unchanged.
            Assert.Equal(new object[] { "{NM001, NM002}", "p", "A", "ana" }, salida);
        }

        [Fact]
        public void GenerarRMT_DevuelveElResultado()
        {
            Assert.Equal(2, cliente.GenerarRMT(new object[] { "2026", "12" }));
        }

        [Fact]
        public void EjecutarSQLYDiviPol_DevuelvenLosDatos()
        {
            // Logging in first gives the session a user. Without it, EjecutarSQL would return 1
            // with "Sesion sin usuario".
            cliente.ProgramLogin(new object[] { "ana" }, out salida, out error);
            Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM EMPRESAS WHERE COD_EMPR = :COD", "01" }, out salida, out error));
            Assert.Equal(new object[] { "SELECT COD_EMPR FROM EMPRESAS WHERE COD_EMPR = :COD", "01" }, salida);
            Assert.Equal(0, cliente.DiviPol(new object[] { "05" }, out salida, out error));
            Assert.Equal(new object[] { "05" }, salida);
        }

        [Fact]
        public void Midas_LlamadasDelProveedor()
        {
            object _owner = "o";
            object _params = new object[] { 5 };
            int _cuenta;
            Assert.Equal(new byte[] { 1, 2 }, cliente.AS_ApplyUpdates("EMPRESAS", new byte[] { 1, 2 }, 0, out _cuenta, ref _owner));
            // The result is the text of ProviderName, CommandText and Params, so it reads
            // "{EMPRESAS, SELECT, {5}}". RecsOut is the length of Params, which is 1.
            Assert.Equal("{EMPRESAS, SELECT, {5}}", cliente.AS_GetRecords("EMPRESAS", -1, out _cuenta, 0, "SELECT", ref _params, ref _owner));
            Assert.Equal(1, _cuenta);
            Assert.Equal("{1, 2}", cliente.AS_DataRequest("USUARIOS", new object[] { 1, 2 }));
            Assert.Equal("USUARIOS", cliente.AS_GetParams("USUARIOS", ref _owner));
            Assert.Equal(7, cliente.AS_RowRequest("EMPRESAS", 7, 1, ref _owner));
            cliente.AS_Execute("EMPRESAS", "DELETE", ref _params, ref _owner);
            // AS_Execute sets OwnerData to the command text, and the ref parameter carries it back
            // to the caller.
            Assert.Equal("DELETE", _owner);
            // This call comes last so that every provider name used above has been recorded. The
            // set is sorted and holds each name once, so EMPRESAS comes before USUARIOS.
            Assert.Equal("EMPRESAS,USUARIOS", cliente.AS_GetProviderNames());
        }

        [Fact]
        public void Normalizacion_DeArgumentosYResultados()
        {
            // DBNull.Value reaches the server as a one-element array holding an empty string, so
            // the length is 1.
            Assert.Equal(1, cliente.Generic(DBNull.Value, out salida));
            Assert.Equal(new object[] { "" }, salida);
            object _owner = null;
            object _params = 5;
            int _cuenta;
            // A Params that is not an array reaches the server wrapped as {5}, and a null
            // CommandText prints as empty. Afterwards the ref Params comes back as an empty
            // string, not the array.
            Assert.Equal("{EMPRESAS, , {5}}", cliente.AS_GetRecords("EMPRESAS", -1, out _cuenta, 0, null, ref _params, ref _owner));
            Assert.Equal("", _params);
            Assert.Equal("{}", cliente.AS_DataRequest("EMPRESAS", DBNull.Value));
            // A plain number where an array is expected throws InvalidCastException, not
            // COMException.
            Assert.Throws<InvalidCastException>(() => cliente.AS_DataRequest("EMPRESAS", 5));
            // A null Delta is echoed back by the server and reaches the caller as DBNull.Value.
            Assert.Equal(DBNull.Value, cliente.AS_ApplyUpdates("EMPRESAS", null, 0, out _cuenta, ref _owner));
        }

        [Fact]
        public void Reconexion_RepiteElLoginYReintenta()
        {
            Reiniciar("ana");
            // A 0 with an empty error shows that EjecutarSQL logged in again as "ana" on the new
            // session and retried the query.
            Assert.Equal(0, cliente.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM EMPRESAS" }, out salida, out error));
            Assert.Equal("", error);
        }

        [Fact]
        public void Reconexion_LoginRechazadoLlegaComoCOMException()
        {
            Reiniciar("");
            object _owner = null;
            object _params = DBNull.Value;
            int _cuenta;
            // Here the repeated login uses the empty user, which the server refuses. Its error
            // text becomes the COMException message, the same text that Reiniciar saved in error.
            COMException _e = Assert.Throws<COMException>(() => cliente.AS_GetRecords("EMPRESAS", -1, out _cuenta, 0, "", ref _params, ref _owner));
            Assert.Equal(error, _e.Message);
        }

        [Fact]
        public void SesionPerdida_SinReconexion()
        {
            Reiniciar("ana");
            // Generic does not reconnect. Its message is the exception type name followed directly
            // by the inactivity text, with no separator.
            COMException _e = Assert.Throws<COMException>(() => cliente.Generic(new object[] { 1 }, out salida));
            Assert.Equal("System.TimeoutException" + Inactividad, _e.Message);
        }

        [Fact]
        public void ProgramLogin_ConElServidorCaido_DevuelveUnoYElError()
        {
            Reiniciar("ana");
            // After the session is lost, ProgramLogin does not throw: it returns 1 and fills the
            // error text.
            Assert.Equal(1, cliente.ProgramLogin(new object[] { "ana" }, out salida, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMException()
        {
            // The call fails while the session is still alive, so the message must not carry the
            // inactivity text.
            COMException _e = Assert.Throws<COMException>(() => cliente.Generic(null, out salida));
            Assert.DoesNotContain(Inactividad, _e.Message);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            cliente.Dispose();
            // After Dispose, calls throw COMException just as they do before Set_Appserver.
            Assert.Throws<COMException>(() => cliente.BuscarFechaServidor());
        }
    }
}
