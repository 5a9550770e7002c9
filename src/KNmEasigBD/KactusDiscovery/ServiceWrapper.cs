using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF (net.tcp, con sesion) hacia el servidor de aplicaciones.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string host, string port)
        {
            // Security is off, so the server must also use SecurityMode.None or the connection
            // fails during the handshake.
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + host + ":" + port + "/");
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);

            Channel = factory.CreateChannel();
        }
    }
}
