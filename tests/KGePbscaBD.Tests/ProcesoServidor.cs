using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace KGePbscaBD.Tests
{
    // Runs the stand-in application server as a process on a free loopback port.
    public sealed class ProcesoServidor : IDisposable
    {
        public readonly string Puerto;
        public readonly List<string> Salida = new List<string>();
        Process proceso;

        public ProcesoServidor()
        {
            // Port 0 lets the OS pick a free port, released at once so the server can bind it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            Puerto = ((IPEndPoint)libre.LocalEndpoint).Port.ToString();
            libre.Stop();
            Iniciar();
        }

        public void Iniciar()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "KGePbscaWCF.exe");
            proceso = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Puerto) { UseShellExecute = false, RedirectStandardOutput = true });
            string linea = proceso.StandardOutput.ReadLine();
            if (linea == null || !linea.StartsWith("Escuchando"))
                throw new InvalidOperationException("the stand-in server did not start: " + linea);
            // A background reader drains the rest of the output into Salida, which no restart
            // clears.
            new Thread(() => { string l; while ((l = proceso.StandardOutput.ReadLine()) != null) lock (Salida) Salida.Add(l); }) { IsBackground = true }.Start();
        }

        public bool Imprimio(string linea)
        {
            // Polls every 100 ms, 50 times, so it gives up after about five seconds.
            for (int i = 0; i < 50; i++, Thread.Sleep(100))
                lock (Salida)
                    if (Salida.Contains(linea))
                        return true;
            return false;
        }

        public void Dispose()
        {
            proceso.Kill();
            proceso.WaitForExit();
        }
    }
}
