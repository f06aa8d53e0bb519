// Does the COM caller's part: creates AppServerProxy, logs in and calls a few members.
// dotnet run --project example -- net.tcp://localhost:8523/ KNmZenvovexWCF
using System;
using AppServerClient;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (AppServerProxy proxy = new AppServerProxy())
            {
                // args[0] is the base address and args[1] the service path, as in the run line
                // above; with fewer than two arguments this line throws IndexOutOfRangeException.
                proxy.Set_Appserver(args[0], args[1]);

                object station;
                string error;
                int login = proxy.ProgramLogin(new object[] { "CC", "80012345", Environment.MachineName, "W", "NOM001" }, out station, out error);
                Console.WriteLine("ProgramLogin: " + login + " " + Show(station) + " " + error);

                proxy.AsignaEmpresa(new object[] { "EMP01" });
                Console.WriteLine("AsignaEmpresa: EMP01");

                object rows;
                int sql = proxy.EjecutarSQL(new object[] { "SELECT cod_empl FROM bi_emple" }, out rows, out error);
                Console.WriteLine("EjecutarSQL: " + sql + " " + Show(rows) + " " + error);

                int count;
                object parameters = new object[] { "EMP01", 2026 };
                object ownerData = "";
                object records = proxy.AS_GetRecords("dspEmpleados", -1, out count, 0, "SELECT * FROM bi_emple WHERE cod_empr = :1 AND ano = :2", ref parameters, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + Show(records) + " records: " + count);

                Console.WriteLine("BuscarFechaServidor: " + proxy.BuscarFechaServidor());
            }
        }

        /// <summary>
        /// Nested arrays print in braces, so { "EMP01", { 2026 } } gives "{EMP01, {2026}}".
        /// Convert.ToString turns null into "".
        /// </summary>
        private static string Show(object value)
        {
            object[] items = value as object[];
            if (items == null)
            {
                return Convert.ToString(value);
            }
            return "{" + string.Join(", ", Array.ConvertAll(items, Show)) + "}";
        }
    }
}
