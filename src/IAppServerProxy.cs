using System;
using Midas;
using System.Runtime.InteropServices;

namespace AppServerClient
{
    /// <summary>
    /// Interface que pertenece a la comunicacion correspondiente a la capa de Interfaces(BD)
    /// </summary>
    [ComVisible(true)]
    [Guid("32C792B2-9E0F-493A-9A2F-4F01500109AB")]
    public interface IAppServerProxy
    {
        /// <summary>
        /// Establece el componente dentro del servidor en capa intermedio 
        /// que esta prestando el servicio de LogicaKactus y KFunciones
        /// </summary>
        /// <param name="valueA">Dato de entrada un objeto con diferentes parametros dentro de los cuales contiene
        /// los datos del componente InfoApp1  o LogiKactus</param>
        /// <param name="valueB">Dato de entrada un objeto con diferentes parametros dentro de los cuales contiene
        /// los datos del componente InfoApp2 o KFunciones</param>
        void Set_Appserver(string valueA, string valueB);


        /// <summary>
        /// Metodo que ejecuta el método que valida que los máquinas estén autorizadas para ingresar a KACTUS.
        /// </summary>
        /// <param name="p_data_in">Dato de entrada, contiene los datos de la negocio Loggin, dichos datos corresponde a los tipo de documento,
        /// numero de documento, nombre de la maquina, tipo de autenticacion, código del programa </param>
        /// <param name="p_data_out">Dato de salida correspondiente al arreglo de objetos respecto a los datos de la estación</param>
        /// <param name="p_txtError">Dato de salida correspondiente a error en la ejecución del método</param>
        /// <returns>Dato entero correspondiente al resultado de la ejecución del método</returns>
        int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);

        /// <summary>
        /// Metodo que ejecuta el método que busca los programas o valida los programas que existen y a los
        /// cuales el usuario tenga alcance en el sistema KACTUS.
        /// </summary>
        /// <param name="pDataIN">Datos de entrada, contiene un arreglo de objetos con la informacion de la busqueda a realizar </param>
        /// <param name="pDataOUT">Datos de salida correspondiente al arreglo con los datos en la DB </param>
        /// <returns>Dato entero correspondiente al resultado de la busqueda de los datos</returns>
        int Generic(Object pDataIN, out Object pDataOUT);

        /// <summary>
        /// Metodo que ejecuta el método que consigue la fecha del servidor.
        /// </summary>
        /// <returns>Retorna el DateTime del servidor </returns>
        DateTime BuscarFechaServidor();

        /// <summary>
        /// Metodo que ejecuta el método para actualizar la tabla bd_rec..ct_progreso
        /// </summary>
        /// <param name="pStCodProg">Código del programa</param>
        void ActualizarSalidas(String pStCodProg);

        /// <summary>
        /// Permite ejecutar el método que busca el path de un programma en el servidor
        /// </summary>
        /// <param name="pArrPrograma">Arreglo con los datos del programas</param>
        /// <param name="pStParams">Cadena con los datos de la maquina</param>
        /// <param name="pStTipUsua">Tipo de usuario del KACTUS</param>
        /// <param name="pStCodUsua">Código de usuario de KACTUS</param>
        /// <param name="pDataOUT">Datos de salida de tipo arreglo correspondiente a la ruta del programa a ejecutar</param>
        void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);

        /// <summary>
        /// Permite ejecutar el método para generar una RMT
        /// </summary>
        /// <param name="pDataIN">Datos de entrada tipo arreglo de objeto con todos los datos de la fuente de movimiento</param>
        int GenerarRMT(Object pDataIN);

        /// <summary>
        /// Permite ejecutar el método que asigna la empresa en el objeto que maneja la conexion y adminsitracion de la Base de Datos
        /// </summary>
        /// <param name="pDataIN">Datos de entrada, contiene los parámetros necesarios para crear un 
        /// objeto para la administración de la base de datos , Example: objeto[0]--> Array de parámetros de conexión</param>
        void AsignaEmpresa(Object pDataIN);

        /// <summary>
        /// Metodo que ejecuta una sentencia SQL en el servidor.
        /// </summary>
        /// <param name="pDataIN">Objeto con los datos de entrada</param>
        ///  <param name="pStError">Mensaje de error</param>
        ///  <param name="pDataOUT">Datos de salida correspondiente al resultado de la ejecución del método</param>                       
        /// <returns>Dato entero que permite determinar el resultado de la ejecución del metodo</returns>
        int EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);

        /// <summary>
        /// Metodo que ejecuta un método genérico en el servidor.
        /// </summary>
        /// <param name="pDataIn">Objeto con los datos de entrada</param>
        /// <param name="pDataOut">Datos de salida correspondiente al resultado de la ejecución del método</param>
        ///   <param name="pStError">Mensaje de error en caso de haberlo en el proceso</param>
        int GenericMethod(Object pDataIn, out Object pDataOut, out String pStError);
    }
}
