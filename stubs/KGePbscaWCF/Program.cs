// Stand-in for the Kactus WCF application server, which can't be had here: it hosts the
// contract IKGePbscaWCF over net.tcp, one instance per session, and answers each call from
// its own input. Usage: KGePbscaWCF.exe <port>
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KGePbscaBD.ServiceReference;

namespace KGePbscaWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class ServidorKactus : IKGePbscaWCF
    {
        static readonly Dictionary<string, object> proveedores = new Dictionary<string, object>();
        string usuario;

        void ValidaLogin()
        {
            if (usuario == null)
                throw new FaultException("Sesion sin login");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = null;
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Falta el usuario";
                return 1;
            }
            usuario = (string)pDataIN[0];
            pDataOUT = pDataIN;
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            ValidaLogin();
            lock (proveedores)
                proveedores[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            ValidaLogin();
            RecsOut = Params.Length;
            lock (proveedores)
                return proveedores.TryGetValue(ProviderName, out object datos) ? datos : null;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            ValidaLogin();
            return Data.Length;
        }

        public object AS_GetProviderNames()
        {
            ValidaLogin();
            lock (proveedores)
                return string.Join(",", proveedores.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            ValidaLogin();
            return OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            ValidaLogin();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            ValidaLogin();
            Params = CommandText;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            ValidaLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            ValidaLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            ValidaLogin();
            Console.WriteLine("Salida del programa " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            ValidaLogin();
            pDataOUT = pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            ValidaLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            ValidaLogin();
            Console.WriteLine("Empresa " + pDataIN[0]);
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            ValidaLogin();
            pDataOUT = null;
            pStError = null;
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Falta la sentencia SQL";
                return 1;
            }
            pDataOUT = pDataIN;
            return 0;
        }

        static void Main(string[] args)
        {
            string direccion = "net.tcp://localhost:" + args[0] + "/IKGePbscaWCF";
            ServiceHost host = new ServiceHost(typeof(ServidorKactus));
            host.AddServiceEndpoint(typeof(IKGePbscaWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
            Console.WriteLine("Escuchando en " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
