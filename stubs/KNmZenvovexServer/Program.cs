// Plain stand-in for the middle-tier service behind IKNmZenvovexWCF: the real service is a whole
// application server and is not rebuilt. It answers from what it receives, never with fixed data,
// one instance per session, and prints a line for each call.
// Run under Mono: KNmZenvovexServer.exe [baseAddress] [path]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Xml;
using AppServerClient.ServiceReference;

namespace KNmZenvovexServer
{
    /// <summary>
    /// One instance per client session: the login, the company and the providers used belong to it.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class KNmZenvovexService : IKNmZenvovexWCF
    {
        private bool loggedIn;
        private object company;
        private List<string> providers = new List<string>();

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Log("ProgramLogin", (object)pDataIN);
            if (pDataIN == null || pDataIN.Length < 2 || string.IsNullOrEmpty(Convert.ToString(pDataIN[1])))
            {
                pDataOUT = null;
                pStError = "numero de documento no informado";
                return 1;
            }
            this.loggedIn = true;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            this.Begin("Generic", (object)pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            this.Begin("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            this.Begin("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrEmpty(pStCodProg))
            {
                throw new FaultException("codigo de programa vacio");
            }
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            this.Begin("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = pArrPrograma.Select(code => (object)("/programas/" + pStCodUsua + "/" + code)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            this.Begin("GenerarRMT", (object)pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            this.Begin("AsignaEmpresa", (object)pDataIN);
            this.company = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            this.Begin("EjecutarSQL", (object)pDataIN);
            if (this.company == null)
            {
                throw new FaultException("empresa no asignada");
            }
            pDataOUT = new object[] { this.company, pDataIN[0] };
            pStError = "";
            return 0;
        }

        public int GenericMethod(object[] pDataIn, out object[] pDataOut, out string pStError)
        {
            this.Begin("GenericMethod", (object)pDataIn);
            pDataOut = pDataIn;
            pStError = "";
            return pDataIn.Length;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            this.BeginProvider("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            ErrorCount = 0;
            return Delta;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            this.BeginProvider("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            RecsOut = Params == null ? 0 : Params.Length;
            return new object[] { ProviderName, CommandText, Params };
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            this.BeginProvider("AS_DataRequest", ProviderName, (object)Data);
            return Data;
        }

        /// <summary>
        /// The contract gives this operation no known type object[], so the names go back as one string.
        /// </summary>
        public object AS_GetProviderNames()
        {
            this.Begin("AS_GetProviderNames");
            return string.Join(",", this.providers);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            this.BeginProvider("AS_GetParams", ProviderName, OwnerData);
            return new object[] { ProviderName, OwnerData };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            this.BeginProvider("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return new object[] { Row, RequestType };
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            this.BeginProvider("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            Params = new object[] { CommandText, Params };
        }

        /// <summary>
        /// Prints the call and refuses it when this session has not logged in.
        /// </summary>
        private void Begin(string operation, params object[] received)
        {
            Log(operation, received);
            if (!this.loggedIn)
            {
                throw new FaultException("sesion no iniciada");
            }
        }

        /// <summary>
        /// As Begin, and refuses an empty provider name; a valid one is kept as used by this session.
        /// </summary>
        private void BeginProvider(string operation, string providerName, params object[] received)
        {
            this.Begin(operation, new object[] { providerName }.Concat(received).ToArray());
            if (string.IsNullOrEmpty(providerName))
            {
                throw new FaultException("nombre de proveedor vacio");
            }
            if (!this.providers.Contains(providerName))
            {
                this.providers.Add(providerName);
            }
        }

        private static void Log(string operation, params object[] received)
        {
            Console.WriteLine(operation + " " + string.Join(" ", received.Select(Show)));
        }

        private static string Show(object value)
        {
            object[] items = value as object[];
            if (items != null)
            {
                return "{" + string.Join(", ", items.Select(Show)) + "}";
            }
            return value == null ? "null" : value.ToString();
        }
    }

    /// <summary>
    /// Mono ignores [ServiceKnownType(typeof(object[]))] on synchronous operations: this serializer
    /// behavior puts object[] among the known types of every operation.
    /// </summary>
    public class ObjectArraySerializerBehavior : DataContractSerializerOperationBehavior
    {
        public ObjectArraySerializerBehavior(OperationDescription operation) : base(operation)
        {
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, knownTypes.Concat(new[] { typeof(object[]) }));
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
        {
            return new DataContractSerializer(type, name, ns, knownTypes.Concat(new[] { typeof(object[]) }));
        }
    }

    /// <summary>
    /// Mono's fault replies carry no RelatesTo header, so the client never matches them: this error
    /// handler builds the fault reply itself, with an explicit code and the request's MessageId.
    /// </summary>
    public class FaultReplyBehavior : IServiceBehavior, IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            FaultCode code = FaultCode.CreateSenderFaultCode("ServiceFault", "http://kactus");
            fault = Message.CreateMessage(version, MessageFault.CreateFault(code, error.Message), "http://kactus/fault");
            fault.Headers.RelatesTo = OperationContext.Current.IncomingMessageHeaders.MessageId;
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(this);
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, System.Collections.ObjectModel.Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            Uri baseAddress = new Uri(args.Length > 0 ? args[0] : "net.tcp://localhost:8523/");
            string path = args.Length > 1 ? args[1] : "KNmZenvovexWCF";
            ServiceHost host = new ServiceHost(typeof(KNmZenvovexService), baseAddress);
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IKNmZenvovexWCF), new NetTcpBinding(SecurityMode.None), path);
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new ObjectArraySerializerBehavior(operation));
            }
            host.Description.Behaviors.Add(new FaultReplyBehavior());
            host.Open();
            Console.WriteLine("KNmZenvovexServer listening on " + endpoint.Address.Uri);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
