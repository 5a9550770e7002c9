// Hace la parte del cliente COM de nomina: crea KNmEasig, lo apunta al servidor de
// aplicaciones, ingresa y muestra la fecha del servidor y lo que Generic responde.
// Uso: dotnet run --project examples/KNmEasigClient -- HOST PUERTO USUARIO [VALOR...]
using System;
using System.Linq;
using KNmEasigBD;

namespace KNmEasigClient
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            KNmEasig kactus = new KNmEasig();
            try
            {
                kactus.Set_Appserver(args[0], args[1]);
                // ProgramLogin casts its input to object[], so the user goes wrapped in a
                // one-element array. Network failures return 0 with the text in error instead of
                // throwing.
                int resultado = kactus.ProgramLogin(new object[] { args[2] }, out object datos, out string error);
                Console.WriteLine("ProgramLogin: " + resultado + " " + error);
                Console.WriteLine("BuscarFechaServidor: " + kactus.BuscarFechaServidor());
                // Values after the first three arguments; with none, an empty array is sent.
                resultado = kactus.Generic(args.Skip(3).ToArray<object>(), out datos);
                Console.WriteLine("Generic: " + resultado + " [" + string.Join(", ", (object[])datos) + "]");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                kactus.Dispose();
            }
        }
    }
}
