/*
 * Exposes a COM-visible object that forwards each call to a WCF service channel held in com and
 * turns service errors into COMException for COM callers. Set_Appserver must run first to build
 * the channel, and ProgramLogin records its input, so InicializaServer can rebuild the channel and
 * log in again with the same server, port and login data. AS_ApplyUpdates, AS_GetRecords and
 * EjecutarSQL reconnect and call once more after a communication failure or timeout, and four more
 * AS_ methods do so only after a communication failure. The remaining methods convert every
 * failure. Variant arguments are reshaped into object arrays before they cross the service
 * boundary.
 */
using System;
using KactusDiscovery;
using KGePbscaBD.ServiceReference;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace KGePbscaBD
{
    /// <summary>
    /// AutoDual publishes a dual interface over all public members, so the AS_ and IKGePbsca
    /// methods can be reached by early or late binding; the ProgId is the name COM clients create
    /// the object by.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("54C43CE8-E38C-428C-81BE-F443A35B33A4")]
    [ProgId("KGePbscaBD.KGePbsca")]
    public class KGePbsca : IKGePbsca, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel proxy replaced by each Set_Appserver call. Every forwarding call to it sits
        /// inside a try, so using the object before Set_Appserver surfaces as a COMException built
        /// from a NullReferenceException.
        /// </summary>
        IKGePbscaWCF com;
        /// <summary>
        /// Fixed user-facing text that follows the exception type name when a timeout, and in
        /// several methods a communication failure, is reported instead of retried.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KGePbsca()
        {

        }

        /// <summary>
        /// Replay state for InicializaServer: g_data_in holds the last login input and g_servidor
        /// and g_puerto the last endpoint, while g_data_out and g_Txterror only receive the
        /// replayed login's outputs.
        /// </summary>
        object g_data_in;
        object g_data_out;
        string g_Txterror;
        string g_servidor;
        string g_puerto;


        /// <summary>
        /// Rebuilds the channel from the stored endpoint and repeats the last login. A login result
        /// of 1 becomes a COMException carrying the service's error text, and any other result lets
        /// the caller go on to its retry. Because this runs inside a catch block, whatever it or
        /// the retry throws reaches the COM caller without passing through the sibling catch
        /// clauses.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        /// <summary>
        /// A null result is returned as DBNull.Value, which COM interop hands over as a null
        /// variant rather than an empty one. The retry paths keep the same rule.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object result;
            try
            {
                result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result == null)
                {
                    return DBNull.Value;
                }
                return result;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so its clause must come
                // first. Service-side faults keep only their message and are never retried.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Reconnect, then call once more with the same arguments; ErrorCount and OwnerData
                // are set by this second call.
                InicializaServer();
                object result2 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result2 == null)
                {
                    return DBNull.Value;
                }
                return result2;
            }
            catch (TimeoutException)
            {
                // TimeoutException is not a CommunicationException, so it needs its own clause to
                // get the same reconnect-and-retry.
                InicializaServer();
                object result3 = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (result3 == null)
                {
                    return DBNull.Value;
                }
                return result3;
            }
            catch (Exception ex2)
            {
                // Any other failure becomes a COMException whose text is the full type name
                // followed directly by the message, with no separator, e.g.
                // "System.NullReferenceException" then the message.
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null command text is sent as an empty string.
            if (CommandText == null)
            {
                CommandText = "";
            }
            // A DBNull Params, which is a null variant from COM, becomes an empty string that the
            // next step wraps as {""}. Likewise Params = 5 is sent as {5}, and an object[] is
            // passed through unchanged.
            if (Params is DBNull)
            {
                Params = "";
            }
            object[] Params2;
            if (Params is object[])
            {
                Params2 = (object[])Params;
            }
            else
            {
                Params2 = new object[]
                {
                    Params
                };
            }
            try
            {
                object result = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                // After a successful call the caller's Params is set to an empty string, so
                // whatever the service wrote into Params2 is not handed back.
                Params = "";
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object result2 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                Params = "";
                return result2;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object result3 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Params2, ref OwnerData);
                Params = "";
                return result3;
            }
            catch (Exception ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + ex2.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] Data2;
            // DBNull becomes {""}. Any other value is cast directly, and this sits outside the
            // try, so a non-array Data throws InvalidCastException without being converted to
            // COMException.
            if (!(Data is DBNull))
            {
                Data2 = (object[])Data;
            }
            else
            {
                Data2 = new object[]
                {
                    ""
                };
            }
            try
            {
                return com.AS_DataRequest(ProviderName, Data2);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Retries only after a communication failure; a timeout below is reported, not
                // retried.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, Data2);
            }
            catch (TimeoutException ex2)
            {
                // The type name is followed directly by the fixed inactivity text.
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// Handles errors the same way as AS_DataRequest: one reconnect-and-retry on a
        /// communication failure, and a timeout reported with the fixed text.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// Same retry and error rules as AS_GetProviderNames, and OwnerData comes from whichever
        /// call completes.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// Same retry and error rules as AS_GetParams.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + Message);
            }
            catch (Exception ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + ex3.Message);
            }
        }

        /// <summary>
        /// The only AS_ method with no retry at all: a communication failure keeps just its
        /// message, while a timeout gets the type name and the fixed text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + ex4.Message);
            }
        }

        /// <summary>
        /// The input is stored before the call so that InicializaServer can replay it even if this
        /// login fails. The service's return code passes through unchanged.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] data;
                // p_data_in must be an object array or null; any other value fails the cast and is
                // reported by the last clause.
                int result = com.ProgramLogin((object[])p_data_in, out data, out p_txtError);
                p_data_out = data;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                // Communication failures and timeouts don't throw here: the caller gets 0, a boxed
                // integer 0 in p_data_out and the exception message in p_txtError.
                p_data_out = 0;
                p_txtError = ex2.Message;
                return 0;
            }
            catch (TimeoutException ex3)
            {
                p_data_out = 0;
                p_txtError = ex3.Message;
                return 0;
            }
            catch (Exception ex4)
            {
                // Unlike the other methods, this message leaves out the exception type name.
                throw new System.Runtime.InteropServices.COMException(ex4.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] array;
            // DBNull becomes {""}. Other inputs are cast before the try, so a non-array throws an
            // unwrapped InvalidCastException.
            if (pDataIN is DBNull)
            {
                array = new object[]
                {
                    ""
                };
            }
            else
            {
                array = (object[])pDataIN;
            }
            try
            {
                object[] data;
                int result = com.Generic(array, out data);
                pDataOUT = data;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                // No retry here; communication failures and timeouts are both reported as the type
                // name plus the fixed text.
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + ex4.Message);
            }
        }


        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                // From this method on, two spaces separate the type name from the text, e.g.
                // "System.TimeoutException" followed by two spaces and the fixed inactivity text.
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + "  " + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + "  " + ex4.Message);
            }
        }


        /// <summary>
        /// Forwards the program code and converts errors just as BuscarFechaServidor does, with no
        /// retry.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + "  " + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + "  " + ex4.Message);
            }
        }


        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] array;
                // The cast sits inside the try, so a non-array pArrPrograma is reported as a
                // COMException whose text starts with "System.InvalidCastException" and two
                // spaces.
                com.BuscarPathProgramaArreglo((object[])pArrPrograma, pStParams, pStTipUsua, pStCodUsua, out array);
                pDataOUT = array;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + "  " + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + "  " + ex4.Message);
            }
        }


        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Returns the service's integer unchanged, with the same cast and error handling
                // as BuscarPathProgramaArreglo.
                return com.GenerarRMT((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + "  " + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + "  " + ex4.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Same cast and error handling as GenerarRMT; nothing is returned.
                com.AsignaEmpresa((object[])pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex3)
            {
                throw new System.Runtime.InteropServices.COMException(ex3.GetType().FullName + "  " + Message);
            }
            catch (Exception ex4)
            {
                throw new System.Runtime.InteropServices.COMException(ex4.GetType().FullName + "  " + ex4.Message);
            }
        }


        /// <summary>
        /// Like AS_ApplyUpdates, this retries once after reconnecting on a communication failure or
        /// a timeout. pDataOUT and pStError come from whichever call completes.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] array;
                int result = com.EjecutarSQL((object[])pDataIN, out array, out pStError);
                pDataOUT = array;
                return result;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();
                object[] array2;
                // The input is cast again for the retry; the second call's exceptions go straight
                // to the caller.
                int result2 = com.EjecutarSQL((object[])pDataIN, out array2, out pStError);
                pDataOUT = array2;
                return result2;
            }
            catch (TimeoutException)
            {
                InicializaServer();
                object[] array3;
                int result3 = com.EjecutarSQL((object[])pDataIN, out array3, out pStError);
                pDataOUT = array3;
                return result3;
            }
            catch (Exception ex2)
            {
                throw new System.Runtime.InteropServices.COMException(ex2.GetType().FullName + "  " + ex2.Message);
            }
        }

        /// <summary>
        /// Keeps the server and port so that InicializaServer can rebuild the channel later with
        /// the same values, and must be called before any forwarding method.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            //Aqui se define donde esta el WCF y ademas se reconecta
            g_servidor = pStServidor;
            g_puerto = pStPuerto;
            
            // The new channel replaces com for every later call, including the retries.
            this.com = new ServiceWrapper<IKGePbscaWCF>(pStServidor, pStPuerto).Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        public void Dispose()
        {
            // A faulted channel can't be closed gracefully because Close throws on it, so it is
            // aborted; otherwise Close ends the session normally.
            if (com != null)
            {
                // Cierra la conexión del cliente
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }
    }
}
