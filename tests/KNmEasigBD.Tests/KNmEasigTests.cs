using System.Net;
using System.Net.Sockets;
using KNmEasigBD;
using Xunit;

namespace KNmEasigBD.Tests
{
    public class KNmEasigTests
    {
        private static int PuertoLibre()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int puerto = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return puerto;
        }

        [Fact]
        public void ProgramLogin_SinServidor_DevuelveCeroYElError()
        {
            KNmEasig kactus = new KNmEasig();
            kactus.Set_Appserver("127.0.0.1", PuertoLibre().ToString());

            int resultado = kactus.ProgramLogin(new object[] { "user" }, out object data, out string error);

            Assert.Equal(0, resultado);
            Assert.Equal(0, data);
            Assert.False(string.IsNullOrEmpty(error));
        }
    }
}
