using System.ServiceModel;

namespace KactusDiscovery
{
    // Define donde esta el WCF: el canal del contrato T en net.tcp://server:port/NombreDelContrato.
    // No abre nada; el canal se abre con la primera llamada.
    public class ServiceWrapper<T>
    {
        public ServiceWrapper(string server, string port)
        {
            // The host must publish the contract under its bare type name, e.g. /IKGePbscaWCF.
            EndpointAddress address = new EndpointAddress("net.tcp://" + server + ":" + port + "/" + typeof(T).Name);
            // Both ends need the same security mode.
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), address).CreateChannel();
        }

        public T Channel { get; private set; }
    }
}
