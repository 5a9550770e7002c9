/*
 * Exposes a set of remote service operations to COM clients by forwarding each call to a WCF
 * channel proxy held in the field com. Set_Appserver has to run first: it records host and port
 * and creates the channel. ProgramLogin then keeps its input, so that InicializaServer can later
 * rebuild the channel and log in again with the same data. Each method casts COM variant arguments
 * to object[] before the call and turns service faults, communication failures and timeouts into
 * COMException. Several methods reconnect and retry once after a communication error, and Dispose
 * closes or aborts the channel depending on its state.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;

namespace KNmEasigBD
{
    /// <summary>
    /// COM-visible contract. Arrays arrive as plain object (a variant), so the implementing class
    /// casts them to object[] before sending them to the service.
    /// </summary>
    [Guid("E3ED4849-06E8-4171-AA80-3317F953B212")]
    [ComVisible(true)]
    public interface IKNmEasig
    {
        /// <summary>
        /// Must be called before any other member. Until then com is null, so any call fails, and
        /// the catch clauses report it as a COMException that names the NullReferenceException
        /// type.
        /// </summary>
        void Set_Appserver(string host, string port);
        /// <summary>
        /// The service's return code is passed through. InicializaServer treats a result of 1 as a
        /// failed login. The implementation returns 0 with the error text on communication and
        /// timeout errors.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError); 
        int Generic(object pDataIN, out object pDataOUT);
        //BUSINESS PROCESS
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);


        // nuevas
        object ActualizarSueldos(object pDataIn, out object pDataOut);
        object GrabarNovedad(object pDataIn, out object pDataOut);
        object ObtValDigiFlag(object pDataIn, out object pDataOut);
        object InsertaHeasi(object pDataIn, out object pDataOut);
        object ActualizaVencidos(object pDataIn, out object pDataOut, out string pError);
        
    }

    /// <summary>
    /// AutoDual exposes every public member, including the AS_ provider members and Dispose, to
    /// both early- and late-bound COM callers under the ProgId below.
    /// </summary>
    [ComVisible(true)]
    [Guid("451A61B1-766C-4616-AB2B-821D33BF4FC0")]
    [ProgId("KNmEasigBD.KNmEasig")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class KNmEasig : IKNmEasig,Midas.IAppServer,IDisposable
    {
        /// <summary>
        /// Proxy for the current session. It is set by Set_Appserver and replaced on every
        /// reconnection through InicializaServer, and Dispose closes it.
        /// </summary>
        private ServiceReference.IPayrollServiceWcf com;

        /// <summary>
        /// Spanish user text saying the inactivity time was exceeded and asking the user to log in
        /// again. Many catch blocks append it to the exception type name: some do it directly,
        /// others with two spaces between.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KNmEasig()
        {
        }

        /// <summary>
        /// Reconnects using the host, port and login input saved earlier, so it only works after
        /// Set_Appserver and ProgramLogin have run at least once. Callers invoke it from catch
        /// blocks before retrying a call on the new channel.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            // Only a return of 1 throws. ProgramLogin returns 0 when the login itself hits a
            // communication or timeout error, so in that case no exception is raised here and the
            // caller goes on to retry on the new channel.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }

        #region Atributos
        /// <summary>
        /// Input of the most recent ProgramLogin, replayed by InicializaServer on each
        /// reconnection.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receives the output of logins replayed by InicializaServer. Each reconnection overwrites
        /// it.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Error text from the last replayed login. It becomes the COMException message when that
        /// login returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// Host and port from the last Set_Appserver call. InicializaServer reuses them to rebuild
        /// the channel.
        /// </summary>
        private string g_host;
        private string g_port;
        #endregion

        #region Metodos Interface
        public void Set_Appserver(string host, string port)
        {
            g_host = host;
            g_port = port;

            // A new wrapper is built on every call, including each reconnection made by
            // InicializaServer.
            ServiceWrapper<ServiceReference.IPayrollServiceWcf> wrapper = new ServiceWrapper<ServiceReference.IPayrollServiceWcf>(host, port);

            // Only the channel is kept. The wrapper is a local and goes out of scope when this
            // method returns.
            com = wrapper.Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Sends the client's delta to the named provider. ErrorCount and OwnerData are filled from
        /// the service reply.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object lDataOut;

            try
            {
                lDataOut = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null reply becomes DBNull.Value, so the COM client gets a Null variant rather
                // than an Empty one.
                return (lDataOut == null ? System.DBNull.Value : lDataOut);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Service faults pass their message through unchanged, with no type-name prefix.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                // After a communication error the channel is rebuilt and the same call is repeated
                // once. If the retry also fails, that exception leaves the method unconverted,
                // because sibling catch clauses do not handle exceptions thrown inside a catch
                // block.
                InicializaServer();
                lDataOut = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                return (lDataOut == null ? System.DBNull.Value :lDataOut);
            }
            catch (System.TimeoutException ex1)
            {
                // A timeout rebuilds the channel for later calls but does not retry this one. The
                // client gets the type name followed by the inactivity message.
                InicializaServer();
                throw new System.Runtime.InteropServices.COMException(ex1.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                // Any other error is reported as the exception type's full name joined directly to
                // its message, with no separator.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Normalizes the COM arguments before forwarding: a null command text becomes "", and
        /// Params always reaches the service as an object[].
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            object lDataOut;
            if (CommandText == null)
            {
                CommandText = "";
            }
            // DBNull parameters are first replaced by "", so the next step wraps them as a
            // one-element array holding "".
            if (Params is System.DBNull)
            {
                Params = "";
            }
            object[] lParametro;
            // An array passes through as it is. Any single value is wrapped: Params = 5 is sent as
            // new object[] { 5 }.
            if (Params is object[] && !(Params is System.DBNull))
            {
                lParametro = (object[])Params;
            }
            else
            {
                lParametro = new object[1] { Params };
            }

            try
            {
                // Values the service writes back into lParametro are not copied to the caller.
                // Params is reset to "" after each successful call, so the client always sees an
                // empty string there.
                lDataOut = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref lParametro, ref OwnerData);
                Params = "";
                return lDataOut;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                InicializaServer();
                lDataOut = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref lParametro, ref OwnerData);
                Params = "";
                return lDataOut;
            }
            catch (System.TimeoutException ex1)
            {
                // Unlike AS_ApplyUpdates, a timeout here also reconnects and repeats the request
                // once.
                InicializaServer();
                lDataOut = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref lParametro, ref OwnerData);
                Params = "";
                return lDataOut;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// DBNull data is sent as a one-element array holding "". Any other value must already be
        /// an object[], otherwise the cast fails.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] lParametro;
            if (!(Data is System.DBNull))
            {
                // This cast is outside the try, so an InvalidCastException reaches the caller as
                // it is rather than as a COMException.
                lParametro = (object[])Data;
            }
            else
            {
                lParametro = new object[1] { "" };
            }

            try
            {
                return com.AS_DataRequest(ProviderName, lParametro);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, lParametro);
            }
            catch (System.TimeoutException ex)
            {
                // Timeouts here report the inactivity message without reconnecting.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Returns the provider names exactly as the service sends them, without replacing null. It
        /// retries once after reconnecting on a communication error.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// OwnerData travels to the service and back by reference, so the caller sees whatever the
        /// service returns in it.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Forwards a row request for the named provider. RequestType is passed untouched. It
        /// reconnects and retries once on a communication error.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        /// <summary>
        /// Unlike the other AS_ members, a communication error here does not reconnect. The client
        /// only gets the error message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                throw new System.Runtime.InteropServices.COMException(ex1.Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + this.Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            //INGRESANDO....
            try
            {
                // Saved before the call, so even a failed attempt changes what InicializaServer
                // will replay.
                g_data_in = p_data_in; //guardando los datos de entrada para reintentos
                // The input must be an object[]. Any other type raises InvalidCastException, which
                // the last catch clause reports as a COMException.
                Object[] pDataIN = (object[])p_data_in;
                object[] pDataOUT;
                int returnValue = com.ProgramLogin(pDataIN, out pDataOUT, out p_txtError);
                p_data_out = pDataOUT;
                return returnValue;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex1)
            {
                // Communication and timeout errors do not throw. The method returns 0, sets the
                // output to the integer 0 and puts the exception message in the error text, so
                // callers have to check p_txtError.
                p_data_out = 0;
                p_txtError = ex1.Message;
                return 0;
            }
            catch (System.TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }


        /// <summary>
        /// A generic request. DBNull input is sent as a one-element array holding "", and any other
        /// value must be an object[] (it is cast outside the try). A communication error is not
        /// retried and is reported with the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] lData;

            if ((pDataIN is System.DBNull))
                lData = new object[1] { "" }; //Enviamos un array vacio
            else
                lData = (object[])pDataIN;

            try
            {
                object[] lDataOut;
                var lint = com.Generic(lData, out lDataOut);
                pDataOUT = lDataOut;
                return lint;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        //Abajo se lista los metodos Especificos del Servidor
        public DateTime BuscarFechaServidor()
        {  
            // Returns the service's DateTime as it is. Every failure becomes a COMException whose
            // text has two spaces between the type name and the message.
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg)
        {
            // Sends the program code string straight to the service. Nothing is returned, and
            // errors are never retried.
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams
                                                , string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            // The cast is inside the try, so an input that is not an object[] comes back as a
            // COMException naming InvalidCastException.
            try
            {
                object[] lData = (object[])pArrPrograma;
                 object[] lDataout;
                com.BuscarPathProgramaArreglo(lData, pStParams, pStTipUsua, pStCodUsua, out lDataout);
                // The output array is handed back as a plain object, so COM sees a variant that
                // holds an array.
                pDataOUT = lDataout;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            // The integer result from the service is passed back unchanged. Communication errors
            // and timeouts are not retried.
            try
            {
                object[] lData = (object[])pDataIN;
                return com.GenerarRMT(lData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            // Forwards the array and returns nothing, so the only feedback the client can get is
            // an exception.
            try
            {
                object[] lData = (object[])pDataIN;
                com.AsignaEmpresa(lData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            object[] lDataOut;
            int lint;
            // Of the methods after Generic, this is the only one that reconnects and retries after
            // a communication error.
            try
            {
                object[] lData = (object[])pDataIN;
                lint = com.EjecutarSQL(lData, out lDataOut, out pStError);
                pDataOUT = lDataOut;
                return lint;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Rebuilds the channel and logs in again before repeating the SQL request once
                // with the same input. A failure during the retry leaves the method unconverted.
                InicializaServer();

                //recargando
                object[] lData = (object[])pDataIN;
                lint = com.EjecutarSQL(lData, out lDataOut, out pStError);
                pDataOUT = lDataOut;
                return lint;
            }
            catch (System.TimeoutException ex)
            {
                // The channel is rebuilt so the next call has a fresh session, but this request is
                // not repeated after a timeout.
                InicializaServer();
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public object ActualizarSueldos(object pDataIn, out object pDataOut)
        {
            // The service result is returned as received, without replacing null by DBNull. The
            // output array is copied into the variant pDataOut.
            try
            {
                object[] lData = (object[])pDataIn;
                object[] lDataOut;
                var r = com.ActualizarSueldos(lData, out lDataOut);
                pDataOut = lDataOut;
                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                // Fault, communication and timeout handling follows the same pattern as the other
                // service methods here: no reconnection and no retry.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public object GrabarNovedad(object pDataIn, out object pDataOut)
        {
            // Same flow as ActualizarSueldos: cast the input, call the service, copy the output
            // array and return the result unchanged.
            try
            {
                object[] lData = (object[])pDataIn;
                object[] lDataOut;
                var r = com.GrabarNovedad(lData, out lDataOut);
                pDataOut = lDataOut;
                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public object ObtValDigiFlag(object pDataIn, out object pDataOut)
        {
            // The input must be an object[]. A failed cast is reported as a COMException through
            // the last catch clause.
            try
            {
                object[] lData = (object[])pDataIn;
                object[] lDataOut;
                var r = com.ObtValDigiFlag(lData, out lDataOut);
                pDataOut = lDataOut;
                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public object InsertaHeasi(object pDataIn, out object pDataOut)
        {
            // Forwards the array and returns both the service result and its output array. Errors
            // are not retried.
            try
            {
                object[] lData = (object[])pDataIn;
                object[] lDataOut;
                var r = com.InsertaHeasi(lData, out lDataOut);
                pDataOut = lDataOut;
                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public object ActualizaVencidos(object pDataIn, out object pDataOut, out string pError)
        {
            // Besides the output array, the service's own error text is copied to pError,
            // separately from any exception.
            try
            {
                object[] lData = (object[])pDataIn;
                object[] lDataOut;
                var r = com.ActualizaVencidos(lData, out lDataOut, out pError);
                pDataOut = lDataOut;
                return r;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (System.TimeoutException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Releases only the current channel. Channels replaced earlier by reconnections are not
        /// touched here.
        /// </summary>
        public void Dispose()
        {
            if (this.com != null)
            {
                System.ServiceModel.IClientChannel channel = (System.ServiceModel.IClientChannel)this.com;
                // A faulted WCF channel cannot be closed (Close throws on a faulted channel), so
                // it is aborted. Any other state gets an orderly Close.
                if (channel.State == System.ServiceModel.CommunicationState.Faulted)
                {
                    channel.Abort();
                }
                else
                {
                    channel.Close();
                }
            }
        }

        #endregion
    }
}
