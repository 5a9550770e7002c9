using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KNmEasigBD;
using KNmEasigWCF;
using Xunit;

namespace KNmEasigBD.Tests
{
    /// <summary>El servidor de aplicaciones (stubs/KNmEasigWCF) levantado en un puerto libre.</summary>
    public class ServidorPrueba : IDisposable
    {
        /// <summary>
        /// Initialized before the constructor body runs, so the port is already known when Servidor
        /// is built from it.
        /// </summary>
        public string Puerto { get; } = KNmEasigTests.PuertoLibre().ToString();
        public Servidor Servidor { get; }

        public ServidorPrueba()
        {
            Servidor = new Servidor(int.Parse(Puerto));
            Servidor.Iniciar();
        }

        public void Dispose()
        {
            Servidor.Detener();
        }
    }

    /// <summary>
    /// xUnit builds one ServidorPrueba for this class and disposes it after the last test. Tests of
    /// one class run one after another, which Recibido relies on when it reads the latest call.
    /// </summary>
    public class KNmEasigTests : IClassFixture<ServidorPrueba>
    {
        private readonly ServidorPrueba servidor;

        public KNmEasigTests(ServidorPrueba servidor)
        {
            this.servidor = servidor;
        }

        internal static int PuertoLibre()
        {
            // Port 0 lets the system pick a free port. Stopping the listener releases it, so a
            // server started next can bind it, or nothing listens there at all, as
            // ProgramLogin_SinServidor needs.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return puerto;
        }

        private KNmEasig Conectar(string puerto = null)
        {
            KNmEasig kactus = new KNmEasig();
            kactus.Set_Appserver("127.0.0.1", puerto ?? servidor.Puerto);
            // Fails the test unless login returned 0, since the server answers every other
            // operation with a fault until the session has logged in.
            Assert.Equal(0, kactus.ProgramLogin(new object[] { "user" }, out object data, out string error));
            return kactus;
        }

        private object[] Recibido(string operacion)
        {
            // Argumentos holds only the non-out parameters in declaration order. Last picks the
            // most recent call of that name on the shared server.
            return servidor.Servidor.Llamadas.Last(l => l.Operacion == operacion).Argumentos;
        }

        [Fact]
        public void ProgramLogin_SinServidor_DevuelveCeroYElError()
        {
            KNmEasig kactus = new KNmEasig();
            // A port just freed by PuertoLibre, where nothing listens, so the connection fails.
            kactus.Set_Appserver("127.0.0.1", PuertoLibre().ToString());

            int resultado = kactus.ProgramLogin(new object[] { "user" }, out object data, out string error);

            // With no server the expected result is 0 and data 0, with a message in error. This is
            // the same 0 as a good login, so only error tells them apart.
            Assert.Equal(0, resultado);
            Assert.Equal(0, data);
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void ProgramLogin_DevuelveLaRespuestaOElErrorDelServidor()
        {
            KNmEasig kactus = new KNmEasig();
            kactus.Set_Appserver("127.0.0.1", servidor.Puerto);

            // An empty user makes the server answer 1 with its message. With a user the server
            // echoes the whole input back as data.
            Assert.Equal(1, kactus.ProgramLogin(new object[] { "" }, out object data, out string error));
            Assert.Equal("Usuario requerido", error);

            Assert.Equal(0, kactus.ProgramLogin(new object[] { "user", 7 }, out data, out error));
            Assert.Equal(new object[] { "user", 7 }, data);
            Assert.Equal("", error);
        }

        [Fact]
        public void ErroresDelServidor_LleganComoCOMException()
        {
            KNmEasig kactus = new KNmEasig();
            kactus.Set_Appserver("127.0.0.1", servidor.Puerto);

            // Before any login, the server's InvalidOperationException is sent as a SOAP fault,
            // and the test expects its text as the COMException message.
            COMException sinLogin = Assert.Throws<COMException>(() => kactus.Generic(new object[] { "a" }, out object data));
            Assert.Equal("Sesión no iniciada", sinLogin.Message);

            kactus = Conectar();
            COMException otro = Assert.Throws<COMException>(() => kactus.GenerarRMT("no es arreglo"));
            Assert.StartsWith("System.InvalidCastException", otro.Message);
        }

        [Fact]
        public void AS_ApplyUpdates_Y_AS_GetRecords()
        {
            KNmEasig kactus = Conectar();
            object ownerData = "dueño";

            // The stub returns null here; the test expects the client to give DBNull.Value for it.
            Assert.Equal(DBNull.Value, kactus.AS_ApplyUpdates("Registros", new object[] { "a", 1 }, 0, out int errores, ref ownerData));
            Assert.Equal(0, errores);
            kactus.AS_ApplyUpdates("Registros", "b", 0, out errores, ref ownerData);

            object parametros = DBNull.Value;
            object registros = kactus.AS_GetRecords("Registros", -1, out int cantidad, 0, null, ref parametros, ref ownerData);
            Assert.Equal(new object[] { new object[] { "a", 1 }, "b" }, registros);
            Assert.Equal(2, cantidad);
            // RecsOut is out and so left out of Argumentos, making index 3 CommandText and index 4
            // Params. A null CommandText is expected to arrive as "" and DBNull Params as a
            // one-element array holding "".
            Assert.Equal("", Recibido("AS_GetRecords")[3]);
            Assert.Equal(new object[] { "" }, Recibido("AS_GetRecords")[4]);

            parametros = "uno";
            // Count 1 takes only the first stored record. The stub leaves Params as received, yet
            // the test expects the client to hand back "" in parametros.
            kactus.AS_GetRecords("Registros", 1, out cantidad, 0, "select", ref parametros, ref ownerData);
            Assert.Equal(1, cantidad);
            Assert.Equal("", parametros);
            Assert.Equal(new object[] { "uno" }, Recibido("AS_GetRecords")[4]);
        }

        [Fact]
        public void AS_Execute_Y_ProveedoresConSusParametros()
        {
            KNmEasig kactus = Conectar();
            object parametros = new object[] { "fecha", 2026 };
            object ownerData = "dueño";

            // Execute stores Params under the provider name, creating the provider, so
            // AS_GetProviderNames and AS_GetParams see it afterwards.
            kactus.AS_Execute("Ejecutar", "cmd", ref parametros, ref ownerData);

            Assert.Equal(new object[] { "fecha", 2026 }, parametros);
            Assert.Equal("dueño", ownerData);
            Assert.Contains("Ejecutar", (object[])kactus.AS_GetProviderNames());
            Assert.Equal(new object[] { "fecha", 2026 }, kactus.AS_GetParams("Ejecutar", ref ownerData));
        }

        [Fact]
        public void AS_DataRequest_Y_AS_RowRequest()
        {
            KNmEasig kactus = Conectar();
            object ownerData = 5;

            // The server echoes Data, so a DBNull sent as [""] comes back as that array.
            Assert.Equal(new object[] { "" }, kactus.AS_DataRequest("Datos", DBNull.Value));
            Assert.Equal(new object[] { "x" }, kactus.AS_DataRequest("Datos", new object[] { "x" }));
            Assert.Equal("fila", kactus.AS_RowRequest("Datos", "fila", 1, ref ownerData));
            Assert.Equal(5, ownerData);
        }

        [Fact]
        public void Generic_DevuelveResultadoYDatos()
        {
            KNmEasig kactus = Conectar();

            Assert.Equal(2, kactus.Generic(new object[] { "a", 3 }, out object data));
            Assert.Equal(new object[] { "a", 3 }, data);

            // DBNull goes out as [""], so the server's echo counts one element.
            Assert.Equal(1, kactus.Generic(DBNull.Value, out data));
            Assert.Equal(new object[] { "" }, Recibido("Generic")[0]);
        }

        [Fact]
        public void ProcesosDelServidor()
        {
            KNmEasig kactus = Conectar();

            // Server and test share one machine clock, so the server date must be within a minute
            // of now.
            Assert.True(Math.Abs((kactus.BuscarFechaServidor() - DateTime.Now).TotalMinutes) < 1);

            kactus.ActualizarSalidas("PROG01");
            Assert.Equal(new object[] { "PROG01" }, Recibido("ActualizarSalidas"));

            kactus.BuscarPathProgramaArreglo(new object[] { "prog" }, "params", "tipo", "usuario", out object data);
            Assert.Equal(new object[] { "prog", "params", "tipo", "usuario" }, data);

            // The stub returns the length of the array it received.
            Assert.Equal(3, kactus.GenerarRMT(new object[] { 1, 2, 3 }));

            kactus.AsignaEmpresa(new object[] { "EMP" });
            Assert.Equal(new object[] { "EMP" }, Recibido("AsignaEmpresa")[0]);
        }

        [Fact]
        public void ProcesosDeNomina_DevuelvenResultadoYDatos()
        {
            KNmEasig kactus = Conectar();
            object[] entrada = { "dato", 1 };
            object data;
            string error;

            // Each of these operations echoes its input, so every result is the input length, 2.
            Assert.Equal(2, kactus.EjecutarSQL(entrada, out data, out error));
            Assert.Equal(entrada, data);
            Assert.Equal("", error);
            Assert.Equal(2, kactus.ActualizarSueldos(entrada, out data));
            Assert.Equal(entrada, data);
            Assert.Equal(2, kactus.GrabarNovedad(entrada, out data));
            Assert.Equal(entrada, data);
            Assert.Equal(2, kactus.ObtValDigiFlag(entrada, out data));
            Assert.Equal(entrada, data);
            Assert.Equal(2, kactus.InsertaHeasi(entrada, out data));
            Assert.Equal(entrada, data);
            Assert.Equal(2, kactus.ActualizaVencidos(entrada, out data, out error));
            Assert.Equal(entrada, data);
            Assert.Equal("", error);
        }

        [Fact]
        public void ConexionPerdida_ReconectaIngresaYRepite()
        {
            int puerto = PuertoLibre();
            // A server of its own, so stopping it leaves the shared fixture running.
            Servidor propio = new Servidor(puerto);
            propio.Iniciar();
            try
            {
                KNmEasig kactus = Conectar(puerto.ToString());
                object ownerData = "dueño";
                kactus.AS_ApplyUpdates("Perdida", "registro", 0, out int errores, ref ownerData);

                // Stopping closes every open connection, which breaks the client's channel.
                // Restarting the same Servidor keeps its proveedores, so the record stored above
                // is still there afterwards.
                propio.Detener();
                propio.Iniciar();
                int antes = propio.Llamadas.Length;

                // Generic is expected to fail with this message, and the check below shows it was
                // not sent again.
                COMException generic = Assert.Throws<COMException>(() => kactus.Generic(new object[] { "a" }, out object data));
                Assert.Contains("El tiempo de inactividad ha sido superado", generic.Message);

                object parametros = DBNull.Value;
                // AS_GetRecords is expected to succeed. The calls the server logged after antes
                // show the client logged in again with the user from Conectar, then sent the
                // request once more. Llamadas[antes] is that ProgramLogin, and its Argumentos[0]
                // is the pDataIN array.
                Assert.Equal(new object[] { "registro" }, kactus.AS_GetRecords("Perdida", -1, out int cantidad, 0, "", ref parametros, ref ownerData));
                Assert.Equal(new[] { "ProgramLogin", "AS_GetRecords" }, propio.Llamadas.Skip(antes).Select(l => l.Operacion));
                Assert.Equal(new object[] { "user" }, propio.Llamadas[antes].Argumentos[0]);

                // Tiempo agotado: el servidor pudo aplicar la actualización o el SQL, no se repiten
                antes = propio.Llamadas.Length;
                // Called before each of the two operations, so each one starts on a channel whose
                // timeout has just been set.
                AgotarTiempo(kactus);
                Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => kactus.AS_ApplyUpdates("Perdida", "otro", 0, out errores, ref ownerData)).Message);
                AgotarTiempo(kactus);
                Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => kactus.EjecutarSQL(new object[] { "insert" }, out object datos, out string error)).Message);
                // A call may or may not reach the server before the one-tick timeout, so at most
                // one arrival is allowed; two would mean the call was repeated.
                Assert.True(propio.Llamadas.Skip(antes).Count(l => l.Operacion == "AS_ApplyUpdates") <= 1);
                Assert.True(propio.Llamadas.Skip(antes).Count(l => l.Operacion == "EjecutarSQL") <= 1);
            }
            finally
            {
                propio.Detener();
            }
        }

        private static void AgotarTiempo(KNmEasig kactus)
        {
            // Reads the private field com afresh, so the timeout goes to whatever channel the
            // client holds at that moment. The one-tick OperationTimeout makes the next call on it
            // time out.
            object canal = typeof(KNmEasig).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(kactus);
            ((IClientChannel)canal).OperationTimeout = TimeSpan.FromTicks(1);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            KNmEasig kactus = Conectar();

            kactus.Dispose();

            // After Dispose, a call is expected to fail with COMException.
            Assert.Throws<COMException>(() => kactus.GenerarRMT(new object[] { 1 }));
        }
    }
}
