using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;
using AppServerClient.ServiceReference;
using Midas;

namespace AppServerClient
{
    /// <summary>
    /// Esta clase se encuentra altamente acoplada con la interface IAppServerProxy permite comunicarse con el servidor en capa intermedio 
    /// para la gestion de pagos en zenvovex
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("E8CB5ABC-A969-44CC-A769-235DC9EA133E")]
    [ProgId("RalteNo.KNmZenvovex")]
    public class AppServerProxy : IAppServerProxy, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Appended after the exception type name whenever a timeout or a dropped connection is
        /// reported to the COM caller without a retry. The text tells the user to log in again.
        /// </summary>
        private string InactivityMessage = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// This is the WCF channel for the session-bound service contract. Set_Appserver must
        /// assign it before any other member is called, or every call fails on a null reference.
        /// </summary>
        private IKNmZenvovexWCF service;
        /// <summary>
        /// This holds the login input from the last ProgramLogin call. InicializaServer replays it
        /// after a reconnect, so it must be set by a normal login before any retry can succeed.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// This holds the input of the last successful AsignaEmpresa call. InicializaServer assigns
        /// it again on the new session after replaying the login.
        /// </summary>
        private object g_empresa_in;
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// This holds the two values last passed to Set_Appserver. InicializaServer reuses them to
        /// rebuild the channel after a dropped connection.
        /// </summary>
        private string g_valueA;
        private string g_valueB;

        /// <summary>
        /// Constructor de la clase AppServerProxy
        /// </summary>
        public AppServerProxy()
        {

        }

        /// <summary>
        /// This rebuilds the channel and replays the last login and company assignment before a single retry. The contract
        /// requires a session, so a new channel starts a new server session. The order matters:
        /// Set_Appserver must run first because ProgramLogin calls the new channel. If the login
        /// returns 1, a COMException with the server's error text is raised. A result of 0, which
        /// ProgramLogin also returns on its own communication or timeout failure, does not stop the
        /// caller's retry.
        /// </summary>
        private void InicializaServer()
        {
            this.Set_Appserver(this.g_valueA, this.g_valueB);
            // This passes the saved input back through ProgramLogin, which stores it again in
            // g_data_in. The stored login input therefore stays the same across reconnects.
            var res = this.ProgramLogin(this.g_data_in, out this.g_data_out, out this.g_Txterror);
            if (res == 1)
            {
                throw new COMException(this.g_Txterror);
            }
            if (this.g_empresa_in != null)
            {
                this.AsignaEmpresa(this.g_empresa_in);
            }
        }

        /// <summary>
        /// Establece el componente dentro del servidor en capa intermedio 
        /// que esta prestando el servicio de LogicaKactus y KFunciones
        /// </summary>
        /// <param name="valueA">Dato de entrada un objeto con diferentes parametros dentro de los cuales contiene
        /// los datos del componente InfoApp1  o LogiKactus</param>
        /// <param name="valueB">Dato de entrada un objeto con diferentes parametros dentro de los cuales contiene
        /// los datos del componente InfoApp2 o KFunciones</param>  
        public void Set_Appserver(string valueA, string valueB)
        {
            this.g_valueA = valueA;
            this.g_valueB = valueB;
            // Each call builds a fresh channel from the discovery values. The previous channel is
            // aborted, and any session state held on the server for it is not carried over.
            if (this.service != null)
            {
                ((IClientChannel)this.service).Abort();
            }
            this.service = new KactusDiscovery.ServiceWrapper<IKNmZenvovexWCF>(valueA, valueB).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Metodo que ejecuta el metodo para actualizar la tabla bd_rec..ct_progreso
        /// </summary>
        /// <param name="ProviderName">Es un dato de entrada tipo string que contiene el nombre del proveedor para la comunicacion en la capa cliente LogiKactus.dll y KFunciones.dll</param>
        /// <param name="Delta">Datos tipo arreglo de objetos con la informacion de los datos a actualizar</param>
        /// <param name="MaxErrors">Datos tipo entero que contiene el Numero máximo de errores que pueden producirse antes de que el método AS_ApplyUpdates interrumpa la operación de actualización</param>
        /// <param name="ErrorCount">Dato de salida tipo entero Devuelve el numero de errores ocurridos al actualizar los registros</param>
        /// <param name="OwnerData">Datos de tipo caracteres manejado de bajo nivel para la ejecucion de los CDS </param>
        /// <returns>Objeto con la respuesta de de la insercion de los datos</returns>
        public Object AS_ApplyUpdates(String ProviderName, [MarshalAs(UnmanagedType.Struct)] Object Delta, Int32 MaxErrors, out Int32 ErrorCount, [MarshalAs(UnmanagedType.Struct), In, Out] ref Object OwnerData)
        {
            // This is the retry pattern used by several methods. FaultException is caught before
            // CommunicationException because it derives from it. Without that order, server faults
            // would trigger a reconnect instead of being reported. A failure during the reconnect
            // or the retry is thrown from inside a catch block. Sibling catches do not handle it,
            // so it reaches the COM caller unwrapped.
            try
            {
                // A null result is turned into DBNull, so the COM caller receives a null VARIANT
                // rather than an empty one.
                return service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // This retries once after a reconnect. Updates already applied by a call whose
                // reply was lost may be sent a second time.
                this.InicializaServer();
                return service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (TimeoutException)
            {
                // A timeout is treated like a dropped connection here: reconnect, then retry once.
                this.InicializaServer();
                return service.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData) ?? DBNull.Value;
            }
            catch (Exception e)
            {
                // Any other exception is reported as its full type name followed directly by its
                // message, with no separator.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el metodo que realiza la consulta y retorna los resultados.
        /// </summary>
        /// <param name="ProviderName">Es un dato de entrada tipo String que contiene el nombre del proveedor para la comunicacion en la capa cliente LogiKactus.dll y KFunciones.dll.</param>
        /// <param name="Count">Es un dato de entrada tipo entero que indica el número de registros que deben recuperarse cada vez que se llama a este método. Este parámetro restringe el número de registros que se devuelven cada vez que se llama a AS_GetRecords. Para recuperar todos los datos devueltos por una consulta o un procedimiento almacenado, establezca Count en -1.</param>
        /// <param name="RecsOut">Dato de salida tipo entero  que contiene  el número de registros recuperados</param>
        /// <param name="Options">Datos de entrada tipo entreo que contiene opciones flags que determinan las características de la consulta</param>
        /// <param name="CommandText">Un dato tipo string que contiene la cadena enviada a la capa intermedia con la llamada a la Sentencia SQL o Procedimiento Almacenado.</param>
        /// <param name="Params">Datos de entrada con los parametro de la sentencia sql o el procedimiento almacenado.</param>
        /// <param name="OwnerData">Datos de tipo caracteres manejado de bajo nivel para la ejecucion de los CDS </param>
        /// <returns>Objeto que contiene la consulta de la SQL enviada por parametros.</returns>
        public object AS_GetRecords(String ProviderName, Int32 Count, out Int32 RecsOut,
            Int32 Options, String CommandText, ref Object Params, [MarshalAs(UnmanagedType.Struct), In, Out] ref Object OwnerData)
        {
            // The service receives an empty string instead of null when no command text is given.
            if (CommandText == null)
                CommandText = "";
            // When the caller passes DBNull, the parameters become an empty string. The next step
            // then wraps it as a one-element array, so the call sends {""}.
            if (Params is DBNull)
                Params = "";

            // The service contract takes object[], so a single scalar parameter is wrapped in a
            // one-element array. For example, 5 becomes {5}. An array is passed as it is.
            Object[] data_in = (Object[]) (Params is object[] ? Params : new object[] {Params});
            try
            {
                // Any parameter values the service returns in data_in are not copied back to the
                // caller.
                object res = service.AS_GetRecords(ProviderName, Count,
                    out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                // The caller's Params is always replaced with an empty string after a successful
                // call, whatever the service returned.
                Params = "";
                return res;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // This reconnects and repeats the same query once. data_in is reused, so if the
                // failed call changed it, the retry sends the changed contents.
                this.InicializaServer();
                object res = service.AS_GetRecords(ProviderName, Count,
                    out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                Params = "";
                return res;
            }
            catch (TimeoutException)
            {
                this.InicializaServer();
                object res = service.AS_GetRecords(ProviderName, Count,
                    out RecsOut, Options, CommandText, ref data_in, ref OwnerData);
                Params = "";
                return res;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);

            }
        }

        /// <summary>
        /// Metodo que ejecuta el metodo de recuperación de datos de tipo AppServer 
        /// </summary>
        /// <param name="ProviderName">Es un dato de entrada tipo string que contiene el nombre del proveedor para la comunicacion en la capa cliente LogiKactus.dll y KFunciones.dll</param>
        /// <param name="Data">Datos enviados como parametros del llamado al appserver</param>
        /// <returns>Datos que retorno después de la ejecución del llamado al appserver</returns>
        public object AS_DataRequest(String ProviderName, System.Object Data)
        {
            // The cast happens outside the try block. If Data is neither DBNull nor an object
            // array, an InvalidCastException reaches the caller instead of a COMException.
            object[] data_in;
            if (!(Data is DBNull))
                data_in = (object[])Data;
            else
            {
                // DBNull is sent as a one-element array holding an empty string, never as null.
                data_in = new object[] { "" };
            }
           
            
            try
            {
                return service.AS_DataRequest(ProviderName, data_in);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only a dropped connection is retried here. A timeout in this method is reported
                // to the caller with the inactivity message.
                this.InicializaServer();
                return service.AS_DataRequest(ProviderName, data_in);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el metodo de obtener los proveedores AppServer disponibles en el servidor 
        /// </summary>
        /// <returns>Retorna proveedor AppServer disponible en el servidor en capa intermedia</returns>
        public object AS_GetProviderNames()
        {
            try
            {
                // This reads the provider list and follows the same rules as AS_DataRequest: one
                // retry after a reconnect, and no retry on a timeout.
                return service.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return service.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el metodo permite recuperar las configuraciones y los parametros del servidor AppServer  
        /// </summary>
        /// <param name="ProviderName">Dato tipo correspondiente al nombre del un proveedor AppServer disponible en el servidor </param>
        /// <param name="OwnerData">Datos de tipo caracteres manejado de bajo nivel para la ejecucion de los CDS </param>
        /// <returns>Objeto con las configuraciones y parametros de la ejecucion del servicio de AppServer</returns>
        public object AS_GetParams(String ProviderName, [MarshalAs(UnmanagedType.Struct), In, Out] ref Object OwnerData)
        {
            try
            {
                // OwnerData is passed by reference and may be changed by the service. On a retry,
                // the value from the failed attempt is passed again.
                return service.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return service.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el metodo de  solicitar a un proveedor AppServer que  
        /// </summary>
        /// <param name="ProviderName">Dato tipo correspondiente al nombre del un proveedor AppServer disponible en el servidor</param>
        /// <param name="Row">Dato un objeto con los datos de un registro. </param>
        /// <param name="RequestType">Tipo de datos entero que indica el tipo de datos que se solicitan</param>
        /// <param name="OwnerData">Datos de tipo caracteres manejado de bajo nivel para la ejecucion de los CDS </param>
        /// <returns>Example: 0: Genera un error, por lo que no se devuelven datos.													
        ///Example: 1: Después de realizar el llamado, el CDS debe utilizar IndexDefs para crear cursores locales.
        ///Example: 2: Después de realizar el llamado, el CDS debe utilizar Params para crear cursores locales.
        ///Example: 4: AS_Execute realizó una operación de modificación de datos.
        ///Example: 8: AS_Execute ha generado un conjunto de registros a través de OUT params o REF CURSORS.
        ///Example: 16: AS_Execute quiere devolver los datos en el parámetro OwnerData. (Para OLE DB, esta bandera se omite).
        ///Example: 32: Impedir la reproducción de parámetros una vez que se haya generado una respuesta. Sólo OLE DB.
        ///Example: 128: AS_Execute quiere ejecutar la sentencia indicada. Utilizar con rfParams u rfUpdateParams.
        ///Example: 512: AS_Execute quiere utilizar los tipos de datos de los parámetros como se especificó y omitir el tamaño máximo de parámetros de cadena de ingreso (es decir, 254 caracteres en OLE DB).
        ///Example: 4096: Devolver actualizaciones en un CDS de actualizaciones.
        /// </returns>
        public object AS_RowRequest(String ProviderName, System.Object Row, Int32 RequestType, [MarshalAs(UnmanagedType.Struct), In, Out] ref Object OwnerData)
        {
            try
            {
                // RequestType is sent unchanged. On a dropped connection the row request is
                // repeated once after reconnecting.
                return service.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                this.InicializaServer();
                return service.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el metodo de ejecutar un procedimiento o una sentencia en un proveedor AppServer.
        /// </summary>
        /// <param name="ProviderName">Es un dato de entrada tipo string que contiene el nombre del proveedor para la comunicacion en la capa cliente LogiKactus.dll y KFunciones.dll</param>
        /// <param name="CommandText">Dato de entrada de tipo string corresponde a la sentencia o procedimiento SQL a ejecutar </param>
        /// <param name="Params">Datos de entrada, contiene un arreglo de parametro correspondiente a la sentencia o procedimiento almacenado SQL </param>
        /// <param name="OwnerData">Datos de tipo caracteres manejado de bajo nivel para la ejecucion de los CDS </param>
        public void AS_Execute(String ProviderName, String CommandText, [MarshalAs(UnmanagedType.Struct)] ref Object Params,
                          [MarshalAs(UnmanagedType.Struct), In, Out] ref Object OwnerData)
        {
            try
            {
                // This method never retries. A dropped connection is reported at once with the
                // exception message alone, and a timeout with the inactivity message.
                service.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }

        }

        /// <summary>
        /// Metodo que ejecuta el método que valida que los máquinas estén autorizadas para ingresar a KACTUS.
        /// </summary>
        /// <param name="p_data_in">Dato de entrada, contiene los datos de la negocio Loggin, dichos datos corresponde a los tipo de documento,
        /// numero de documento, nombre de la maquina, tipo de autenticacion, código del programa </param>
        /// <param name="p_data_out">Dato de salida correspondiente al arreglo de objetos respecto a los datos de la estación</param>
        /// <param name="p_txtError">Dato de salida correspondiente a error en la ejecución del método</param>
        /// <returns>Dato entero correspondiente al resultado de la ejecución del método</returns>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            // ProgramLogin does not raise communication or timeout failures. It returns 0, sets
            // p_data_out to 0 and puts the exception message in p_txtError. Callers must check
            // p_txtError as well as the result.
            try
            {
                // The input is stored before the cast, so InicializaServer can replay it later.
                // Even a value that fails the cast is kept.
                this.g_data_in = p_data_in;
                // A value that is not an object array fails this cast. That failure is caught by
                // the general handler and raised as a COMException carrying only the message.
                object[] data_in = (object[])p_data_in;
                object[] result;

                // The service's result is returned as it is. InicializaServer treats only 1 as a
                // failed login.
                var res = service.ProgramLogin(data_in, out result, out p_txtError);
                p_data_out = result;
                return res;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                // Here p_data_out is the integer 0, not an array. Callers reading it as an array
                // must handle that case.
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el método que busca los programas o valida los programas que existen y a los
        /// cuales el usuario tenga alcance en el sistema KACTUS.
        /// </summary>
        /// <param name="pDataIN">Datos de entrada, contiene un arreglo de objetos con la informacion de la busqueda a realizar </param>
        /// <param name="pDataOUT">Datos de salida correspondiente al arreglo con los datos en la DB </param>
        /// <returns>Dato entero correspondiente al resultado de la busqueda de los datos</returns>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] data_in;
            // As in AS_DataRequest, DBNull becomes {""}. Any other value that is not an object
            // array fails the cast before the try block.
            if (pDataIN is DBNull)
            {
                data_in = new object[] { "" };
            }
            else
            {
                data_in = (object[])pDataIN;
            }

            try
            {
                object[] result;
                var res = service.Generic(data_in, out result);
                pDataOUT = result;
                return res;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                // Generic never reconnects. A dropped connection and a timeout both produce the
                // type name followed by the inactivity message.
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el método que consigue la fecha del servidor.
        /// </summary>
        /// <returns>Retorna el DateTime del servidor </returns>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                // The service date is returned as it is. There is no retry, and failures are
                // reported with two spaces between the type name and the message.
                return service.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta el método para actualizar la tabla bd_rec..ct_progreso
        /// </summary>
        /// <param name="pStCodProg">Código del programa</param>
        public void ActualizarSalidas(String pStCodProg)
        {
            try
            {
                // This call is never retried. A lost reply leaves unknown whether the server
                // applied the update.
                service.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Permite ejecutar el método que busca el path de un programma en el servidor
        /// </summary>
        /// <param name="pArrPrograma">Arreglo con los datos del programas</param>
        /// <param name="pStParams">Cadena con los datos de la maquina</param>
        /// <param name="pStTipUsua">Tipo de usuario del KACTUS</param>
        /// <param name="pStCodUsua">Código de usuario de KACTUS</param>
        /// <param name="pDataOUT">Datos de salida de tipo arreglo correspondiente a la ruta del programa a ejecutar</param>
        public void BuscarPathProgramaArreglo(object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast is inside the try block, so a value that is not an array is raised as a
                // COMException naming InvalidCastException.
                object[] p_arr_programa = (object[])pArrPrograma;
                object[] result;
                service.BuscarPathProgramaArreglo(p_arr_programa, pStParams, pStTipUsua, pStCodUsua, out result);
                // The result array is handed out as it is and may be null if the service returns
                // none.
                pDataOUT = result;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Permite ejecutar el método para generar una RMT
        /// </summary>
        /// <param name="pDataIN">Datos de entrada tipo arreglo de objeto con todos los datos de la fuente de movimiento</param>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // The RMT is generated once only. A dropped connection is reported instead of
                // retried, so the call is never sent twice.
                object[] p_dat_in = (object[])pDataIN;
                return service.GenerarRMT(p_dat_in);
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Permite ejecutar el método que asigna la empresa en el objeto que maneja la conexion y adminsitracion de la Base de Datos
        /// </summary>
        /// <param name="pDataIN">Datos de entrada, contiene los parámetros necesarios para crear un 
        /// objeto para la administración de la base de datos , Example: objeto[0]--> Array de parámetros de conexión</param>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // The company is assigned on the server session behind the current channel. A
                // reconnect starts a new session, where InicializaServer assigns it again.
                object[] p_dat_in = (object[])pDataIN;
                service.AsignaEmpresa(p_dat_in);
                this.g_empresa_in = pDataIN;

            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }


        /// <summary>
        /// Metodo que ejecuta una sentencia SQL en el servidor.
        /// </summary>
        /// <param name="pDataIN">Objeto con los datos de entrada</param>
        /// <param name="pDataOUT">Datos de salida correspondiente al resultado de la ejecución del método</param>
        ///  <param name="pStError">Mensaje de error</param>
        /// <returns>Dato entero que permite determinar el resultado de la ejecución del metodo</returns>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // The cast is inside the try block. A value that is not an array goes to the
                // general handler and is not retried.
                object[] p_dat_in = (object[])pDataIN;
                object[] result;

                var res = service.EjecutarSQL(p_dat_in, out result, out pStError);
                pDataOUT = result;
                return res;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // The SQL is run again after reconnecting. A statement whose reply was lost may
                // therefore execute twice on the server.
                this.InicializaServer();
                // The input is cast again because locals from the try block are out of scope in
                // the catch block.
                object[] p_dat_in = (object[])pDataIN;
                object[] result;

                var res = service.EjecutarSQL(p_dat_in, out result, out pStError);
                pDataOUT = result;
                return res;
            }
            catch (TimeoutException)
            {
                // A timeout also triggers a reconnect and one retry for this method only among the
                // non-AS members.
                this.InicializaServer();
                object[] p_dat_in = (object[])pDataIN;
                object[] result;

                var res = service.EjecutarSQL(p_dat_in, out result, out pStError);
                pDataOUT = result;
                return res;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Metodo que ejecuta un método genérico en el servidor.
        /// </summary>
        /// <param name="pDataIn">Objeto con los datos de entrada</param>
        /// <param name="pDataOut">Datos de salida correspondiente al resultado de la ejecución del método</param>
        ///   <param name="pStError">Mensaje de error en caso de haberlo en el proceso</param>
        public int GenericMethod(object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                // GenericMethod never retries. A communication failure and a timeout both surface
                // as COMExceptions with the inactivity message.
                object[] p_data_in = (object[])pDataIn;
                object[] result;

                var res = service.GenericMethod(p_data_in, out result, out pStError);
                pDataOut = result;
                return res;
            }
            catch (FaultException ex)
            {
                throw new COMException(ex.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + InactivityMessage);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        #region Dispose

        /// <summary>
        /// This releases the channel. It does nothing if Set_Appserver was never called.
        /// </summary>
        public void Dispose()
        {
            if (this.service != null)
            {
                // The channel returned for the contract is cast to IClientChannel to reach its
                // state and its Close and Abort methods.
                IClientChannel channel = (IClientChannel)this.service;
                // Close on a faulted channel throws, so a faulted channel is aborted instead.
                if (channel.State == CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    // Close ends the server session gracefully and may itself throw if the service
                    // cannot be reached.
                    channel.Close();
                }
            }
        }

        #endregion
    }
}
