// What the Kactus Delphi client does with the COM class KGePbscaBD.KGePbsca.
// Usage: KGePbscaCliente.exe <server> <port> <user>
using System;
using System.Runtime.InteropServices;
using KGePbscaBD;

namespace KGePbscaCliente
{
    class Program
    {
        static int Main(string[] args)
        {
            // The using block disposes the KGePbsca on every return path, including the one
            // through the catch.
            using (KGePbsca kactus = new KGePbsca())
            {
                try
                {
                    kactus.Set_Appserver(args[0], args[1]);
                    object datos;
                    string error;
                    // The user goes in as the only element of the input array. A result of 0 means
                    // the login was accepted; any other value comes with a message in error.
                    int resultado = kactus.ProgramLogin(new object[] { args[2] }, out datos, out error);
                    Console.WriteLine("Login: " + resultado + (resultado == 0 ? "" : " " + error));
                    Console.WriteLine("Fecha del servidor: " + kactus.BuscarFechaServidor());
                    kactus.ActualizarSalidas("KGEPBSCA");
                    return 0;
                }
                catch (COMException ex)
                {
                    // Faults raised by the application server reach the client as COMException,
                    // whose message is printed before exiting with 1.
                    Console.WriteLine(ex.Message);
                    return 1;
                }
            }
        }
    }
}
