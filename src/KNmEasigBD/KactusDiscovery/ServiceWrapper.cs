using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal WCF (net.tcp, con sesion) hacia el servidor de aplicaciones.
    /// valueA: host del servidor; valueB: puerto.
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/");
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);

            Channel = factory.CreateChannel();
        }
    }
}
