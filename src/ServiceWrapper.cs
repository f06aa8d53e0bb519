using System;
using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Construye el canal WCF hacia el servicio en capa intermedia a partir de los dos valores
    /// que recibe Set_Appserver.
    /// </summary>
    /// <typeparam name="T">Contrato del servicio</typeparam>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// This factory builds the channels over net.tcp, with no security, to the service's address.
        /// </summary>
        private ChannelFactory<T> factory;

        /// <summary>
        /// Constructor de la clase ServiceWrapper
        /// </summary>
        /// <param name="valueA">Direccion base del servicio, por ejemplo net.tcp://host:puerto/</param>
        /// <param name="valueB">Ruta del servicio bajo la direccion base</param>
        public ServiceWrapper(string valueA, string valueB)
        {
            EndpointAddress address = new EndpointAddress(new Uri(new Uri(valueA), valueB));
            this.factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), address);
        }

        /// <summary>
        /// Canal nuevo hacia el servicio; cada canal abre su propia sesion en el servidor.
        /// </summary>
        public T Channel
        {
            get
            {
                return this.factory.CreateChannel();
            }
        }
    }
}
