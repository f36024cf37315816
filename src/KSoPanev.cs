/*
 * Exposes a COM object that forwards each call from COM clients to a session-based WCF service
 * through the channel held in com, turning WCF errors into COMException. Set_Appserver must run
 * first to build the channel and record server and port; ProgramLogin then records its input so
 * InicializaServer can later rebuild the channel and replay the same login. Some methods catch
 * CommunicationException or TimeoutException, call InicializaServer and retry the service call
 * once, while the rest turn those errors into a COMException carrying the Message text. Untyped
 * COM arguments are converted to object[] before forwarding, with DBNull mapped to a one-element
 * array holding an empty string.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KactusDiscovery;
using System.ServiceModel.Channels;

namespace KSoPanevBD
{
    /// <summary>
    /// Serves both the COM contract and Midas.IAppServer over a single channel, and keeps a single
    /// saved login, so a reconnect replays only this instance's session.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KSoPanevBD.KSoPanev")]
    [Guid("AF00B26F-8605-4601-AAFA-06C30000E4E9")]
    public class KSoPanev : IKSoPanev, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Replaced in full by every Set_Appserver call, including the ones made during
        /// reconnection; the old channel is aborted there.
        /// </summary>
        private KSoPanevBD.ServiceReference.IKSoPanevWCF com;
        /// <summary>
        /// User-facing text placed after the exception type name in the COMException raised for
        /// timeouts and, in some methods, communication errors.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Last input passed to ProgramLogin, kept so InicializaServer can replay the same login on
        /// a new channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// g_data_out and g_Txterror only receive the outputs of the replayed login; g_Txterror
        /// becomes the COMException message when that login returns 1.
        /// </summary>
        private object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// g_servidor and g_puerto hold the last Set_Appserver arguments so a reconnect reaches the
        /// same server.
        /// </summary>
        private string g_servidor;
        private string g_puerto;
        

        //Metodos Generales
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException has to be caught before CommunicationException because it derives
            // from it; in the other order a server-side fault would trigger a reconnect and retry
            // instead of surfacing as a COMException.
            try
            {
                object _rta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result from the service is handed to COM as DBNull.Value, which marshals
                // as a null variant.
                return (_rta == null ? DBNull.Value : _rta);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Rebuilds the channel, replays the login, then retries once; an exception thrown
                // by the retry is not caught by the sibling clauses and leaves the method
                // unwrapped.
                InicializaServer();
                object _rta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (_rta == null ? DBNull.Value : _rta);
            }
            catch (TimeoutException e)
            {
                // TimeoutException does not derive from CommunicationException, so it needs its
                // own clause; it reconnects and retries in the same way.
                InicializaServer();
                object _rta = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (_rta == null ? DBNull.Value : _rta);
            }
            catch (Exception e)
            {
                // Any other exception, including NullReferenceException when Set_Appserver was
                // never called, is wrapped with its full type name placed directly before its
                // message.
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty string rather than null for a missing command text.
            if (CommandText == null)
                CommandText = "";
            // DBNull is replaced before wrapping, so a DBNull argument is sent as {""}; a scalar
            // such as 5 is sent as {5}, and an object[] is passed unchanged.
            if (Params is System.DBNull)
                Params = "";
            object[] _params;
            if (Params is object[] && !(Params is System.DBNull))
            {
                _params = (object[])Params;
            }
            else
            {
                _params = new object[1];
                _params[0] = Params;
            }
            try
            {
                object _rta = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _params, ref OwnerData);
                // The caller's ref Params is reset to an empty string rather than receiving the
                // array the service wrote back into _params.
                Params = "";
                return _rta;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                object _rta = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _params, ref OwnerData);
                Params = "";
                return _rta;
            }
            catch (TimeoutException e)
            {
                InicializaServer();
                object _rta = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref _params, ref OwnerData);
                Params = "";
                return _rta;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] _data;
            // Any non-DBNull value is cast directly; a non-array value throws InvalidCastException
            // here, before the try, so it reaches the COM caller without the COMException
            // wrapping.
            if (!(Data is System.DBNull))
            {
                _data = (object[])Data;
            }
            else
            {
                _data = new object[1];
                _data[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, _data);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Only the communication case reconnects here; a timeout is reported with the
                // Message text and no retry.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, _data);
            }
            catch (TimeoutException e)
            {
                // The resulting message is the type name immediately followed by Message, with no
                // separator.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Same rule as AS_DataRequest: one reconnect and retry on communication errors,
                // none on timeouts.
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // OwnerData is passed by reference again on the retry, so the caller sees whatever
                // the successful call wrote to it.
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Reconnects and retries once, as in the other read operations; RequestType and
                // Row are resent unchanged.
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                // Unlike the other IAppServer methods, a communication error here is not retried.
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Only the WCF message is kept, without the type name or the Message text.
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        
        //Wrapper
        public KSoPanev()
        {

        }

        /// <summary>
        /// Works only after Set_Appserver and ProgramLogin have each run once, since it reuses
        /// their saved server, port and login input. ProgramLogin turns transport errors into a
        /// return of 1, so a failed reconnect surfaces here as a COMException with the transport
        /// message and the caller's retry is never reached.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            // ProgramLogin also stores g_data_in again, which leaves the saved login unchanged
            // because the same value is passed in.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_servidor = pStServidor;
            g_puerto = pStPuerto;
            // The previous channel is aborted rather than closed because Close throws on a faulted
            // channel; the cast holds because WCF channels built for a contract also implement
            // IClientChannel.
            if (com != null)
                ((IClientChannel)com).Abort();
            // Only the Channel of the new ServiceWrapper is kept, built from the given server and
            // port.
            com = new ServiceWrapper<KSoPanevBD.ServiceReference.IKSoPanevWCF>(pStServidor, pStPuerto).Channel;
        }

        private void OnChannelFaulted(object sender, System.EventArgs e)
        {

        }

        public void Dispose()
        {
            if (com != null)
            {
                // Close shuts down gracefully but throws on a faulted channel, so a faulted
                // channel is aborted instead.
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // Saved before the call so a later reconnect can replay it even if this login
                // fails.
                g_data_in = p_data_in;
                
                // A non-array input throws InvalidCastException, which the last clause wraps with
                // its message alone.
                object[] _param = (object[])p_data_in;
                object[] _salida;
                // The service's return code is passed through unchanged; 1 is also what this
                // method returns on transport errors.
                int _rta = com.ProgramLogin(_param, out _salida, out p_txtError);
                p_data_out = _salida;
                return _rta;

            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Transport errors do not throw; they return 1 with the message in p_txtError and
                // 0 in p_data_out, which InicializaServer treats as a failed reconnect.
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 1;
            }
            catch (Exception e)
            {
                // Unlike most methods, the type name is left out of this message.
                throw new COMException(e.Message);
            }
        }


        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _param=null;

            // DBNull is sent as {""}; any other value is cast to object[] outside the try, so a
            // non-array argument throws an unwrapped InvalidCastException.
            if ((pDataIN is System.DBNull))
            {
                _param = new object[1];
                _param[0] = "";
            }
            else
            {
                _param = (object[])pDataIN;
            }


            try
            {
                object[] _salida;
                int _rta = com.Generic(_param, out _salida);
                pDataOUT = _salida;
                return _rta;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Generic never reconnects; communication and timeout errors both become a
                // COMException with the exception type name followed by Message.
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // From this method on, the type name and the message text are separated by two
                // spaces.
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                // No reconnect: transport errors become a COMException and the call is not
                // repeated.
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object  pArrPrograma, 
                                              string  pStParams, 
                                              string  pStTipUsua,
                                              string  pStCodUsua, 
                                              out object  pDataOUT)
        {
            try
            {
                // The cast sits inside the try, so a non-array argument reaches the last clause
                // and becomes a COMException.
                object[] _param = (object[])pArrPrograma;
                object[] _salida;
                com.BuscarPathProgramaArreglo(_param, pStParams, pStTipUsua, pStCodUsua, out _salida);
                pDataOUT = _salida;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                // Same cast-inside-try rule as BuscarPathProgramaArreglo; the service's integer
                // result is returned unchanged.
                object[] _param = (object[])pDataIN;
                return com.GenerarRMT(_param);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public void  AsignaEmpresa(object pDataIN)
        {
            try
            {
                // Nothing comes back from the service; only exceptions tell the caller the call
                // failed.
                object[] _param = (object[])pDataIN; 
                  com.AsignaEmpresa(_param);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                // A non-array argument fails here and is wrapped by the last clause rather than
                // triggering a reconnect.
                object[] _param = (object[])pDataIN;
                object[] _salida;
                int _rta = com.EjecutarSQL(_param, out _salida, out pStError);
                pDataOUT = _salida;
                return _rta;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // Apart from the IAppServer methods, EjecutarSQL is the only operation here that
                // reconnects and retries; the input is cast again because the try block's locals
                // are out of scope in this clause.
                InicializaServer();
                object[] _param = (object[])pDataIN;
                object[] _salida;
                int _rta = com.EjecutarSQL(_param, out _salida, out pStError);
                pDataOUT = _salida;
                return _rta;
            }
            catch (TimeoutException e)
            {
                // Timeouts get the same reconnect and single retry as communication errors.
                InicializaServer();
                object[] _param = (object[])pDataIN;
                object[] _salida;
                int _rta = com.EjecutarSQL(_param, out _salida, out pStError);
                pDataOUT = _salida;
                return _rta;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        public int DiviPol(object pDataInt, out object pDataOut, out string pStError)
        {
            try
            {
                // DiviPol has the same shape as EjecutarSQL but does not reconnect; transport
                // errors end the call with a COMException.
                object[] _param = (object[])pDataInt;
                object[] _salida;
                int _rta = com.DiviPol(_param, out _salida, out pStError);
                pDataOut = _salida;
                return _rta;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
    }
}
