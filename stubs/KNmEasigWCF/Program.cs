// Stand-in for the Kactus payroll app server (IKNmEasigWCF): listens on 127.0.0.1 at the
// given port (8523 when none is given) and prints each call it receives until it is stopped.
using System;
using System.Threading;

namespace KNmEasigWCF
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int puerto = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Servidor servidor = new Servidor(puerto);
            servidor.Iniciar();
            Console.WriteLine("KNmEasigWCF escuchando en net.tcp://127.0.0.1:" + puerto + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
