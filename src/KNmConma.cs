/*
 * Exposes a COM-visible class that passes each call from COM clients on to a sessioned WCF
 * service. On the way in it turns COM variants into object arrays, and on the way out it hands
 * results back as plain objects. Set_Appserver must run first: it builds the channel held in com
 * and stores the two connection values. ProgramLogin stores its input array, so InicializaServer
 * can rebuild the channel and repeat that login after a communication failure. Some methods then
 * retry their call once on the new channel, while the rest report failures as a COMException.
 * Dispose closes or aborts the channel depending on its state.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusDiscovery;

namespace KNmConmaBD
{
    /// <summary>
    /// COM contract for the operations outside the provider calls. Array-like parameters are typed
    /// object so COM variants can pass through, and the class casts them to object[] before calling
    /// the service.
    /// </summary>
    [Guid("3D222EE9-D8B9-4FE4-8C83-8EE91FB6E56A")]
    [ComVisible(true)]
    public interface IKNmConma
    {
        /// <summary>
        /// Configura la conexión con el servidor de aplicaciones.
        /// </summary>
        /// <param name="valueA"></param>
        /// <param name="valueB"></param>
        void Set_Appserver(string valueA, string valueB);

        /// <summary>
        /// Método para verificar si usuario puede entrar al programa
        /// </summary>
        /// <param name="p_data_in" type="Object">
        ///    <para>
        ///        Parámetro de entrada. - p_data(0) = Código Programa - p_data(1) = Código Usuario - p_data(2) = Código Equipo - p_data(3) = Código Empresa - p_data(4) = Código Sistema - p_data(5) = Código Compañía - p_data(6) = Código Países 
        ///    </para>
        /// </param>
        /// <param name="p_data_out" type="Object">
        ///    <para>
        ///        Parámetro de salida. - p_data_out(0) = Nombre del Usuario - p_data_out(1) = Código del tipo de usuario - p_data_out(2) = Nombre del tipo de usuario - p_data_out(3) = Estado del Programa - p_data_out(4) = Código Empresa - p_data_out(5) = Fecha Último Cierre - p_data_out(6) = Fecha Último Cierre del Mes - p_data_out(7) = Usuario de Red - p_data_out(8) = Adm_oficial - p_data_out(9) = Módulo - p_data_out(10) = Nombre País - p_data_out(11) = Nombre Sistema - p_data_out(12) = Código del cargo del trabajador - p_data_out(13) = Nombre del cargo del trabajador
    ///    </para> 
        /// </param>
        /// <returns type="Int32" />
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);

        /// <summary>
        /// Método que se llama desde el genérico dinámico
        /// </summary>
        /// <param name="pDataIN" type="Object">
        ///    <para>
        ///        Parámetro de entrada
        ///    </para>
        /// </param>
        /// <param name="pDataOUT" type="Object">
        ///    <para>
        ///        Parámetro de salida.
        ///    </para> 
        /// </param>
        /// <returns type="Int32">
        /// <para>
        ///     Tipo de dato que retorna la función
        /// </para>
        /// </returns>
        int Generic(object pDataIN, out object pDataOUT);

        /// <summary>
        /// Método para generar fecha del servidor
        /// </summary>
        /// <returns type="DateTime"> DateTime </returns>
        DateTime BuscarFechaServidor();

        /// <summary>
        /// Actualiza el tipo de usuario y el sistema en la tabla LOG_NET_PLUS cuando es desde el navegador.
        /// </summary>
        /// <param name="pStCodProg">
        /// pStCodProg : Código del Programa (Tabla LOG_NET_PLUS)
        /// </param>
        void ActualizarSalidas(string pStCodProg);

        /// <summary>
        /// Rellena con el path de cada programa que se encuentra dentro del arreglo.
        /// </summary>
        /// <param name="pArrPrograma">
        /// pArrProgram[0] : CodProg
        /// </param>
        /// <param name="pStParams">
        /// "personalizado" : Genérico Creador de reportes
        /// </param>
        /// <param name="pStTipUsua"></param>
        /// <param name="pStCodUsua"></param>
        /// <param name="pDataOUT"></param>
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua,
                                       string pStCodUsua, out object pDataOUT);

        /// <summary>
        /// Genera RMT
        /// </summary>
        /// <param name="pDataIN">
        /// pDataIN[0] : int(Código de Empresa),
        /// pDataIN[1] : int(Código de Sucursal de la empresa de origen),
        /// pDataIN[2] : int(Código de la empresa destino),
        /// pDataIN[3] : int(Código de Sucursal de la empresa destino),
        /// pDataIN[4] : int(Código de Item que se origina),
        /// pDataIN[5] : int(Código de Correlativo del Item que se origina),
        /// pDataIN[6] : int(Número de Movimiento que se origina)
        /// </param>
        int GenerarRMT(object pDataIN);

        /// <summary>
        /// Asigna el nuevo valor al campo NO_CLASE_RESP en la tabla DOCUMENTO.
        /// </summary>
        /// <param name="pDataIN">
        /// pDataIN[0] : Código Empresa,
        /// pDataIN[1] : Código Sucursal,
        /// pDataIN[2] : Código Clase de Responsabilidad,
        /// pDataIN[3] : Número de Movimiento
        /// </param>
        void AsignaEmpresa(object pDataIN);

        /// <summary>
        /// Ejecuta un sql que se le entre
        /// </summary>
        /// <param name="pDataIN"></param>
        /// <param name="pDataOUT"></param>
        /// <param name="pStError"></param>
        /// <returns></returns>
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }

    /// <summary>
    /// AutoDual exposes the class members to COM through both dispatch and vtable binding, and the
    /// ProgId lets late-bound clients create the class by name.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("B565FDF2-0D68-4619-9DA7-83D974FC9ACE")]
    [ProgId("KNmConmaBD.KNmConma")]
    public class KNmConma : IKNmConma, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Current service channel. It is null until Set_Appserver runs, and each later
        /// Set_Appserver call aborts it and replaces it. Every operation dereferences it, so
        /// Set_Appserver is a precondition for all of them.
        /// </summary>
        private ServiceReference.IAppServerWcf com;
        /// <summary>
        /// Last input passed to ProgramLogin, kept so InicializaServer can log in again with the
        /// same data after rebuilding the channel.
        /// </summary>
        private object g_data_in;
        /// <summary>
        /// Receives the output of the replayed login in InicializaServer; it is never read.
        /// </summary>
        private object g_data_out;
        /// <summary>
        /// Error text from the replayed login, used as the COMException message when that login
        /// returns 1.
        /// </summary>
        private string g_Txterror;
        /// <summary>
        /// The two connection values from the last Set_Appserver call, kept so InicializaServer can
        /// rebuild the channel with the same values.
        /// </summary>
        private string g_valueA;
        private string g_valueB;
        /// <summary>
        /// Text appended after the exception type name for timeouts and, in several methods, for
        /// communication failures. It tells the user that inactivity time was exceeded and that
        /// they must log in again.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// COM creation by ProgId needs a public parameterless constructor. The channel stays null
        /// here until the client calls Set_Appserver.
        /// </summary>
        public KNmConma()
        {

        }

        /// <summary>
        /// Rebuilds the channel from the stored connection values and replays the last login. It is
        /// called only from catch blocks, so it relies on Set_Appserver and ProgramLogin having
        /// both run earlier. A COMException it throws leaves the calling catch block directly,
        /// because sibling handlers of that try do not catch it.
        /// </summary>
        private void InicializaServer()
        {
            // Set_Appserver aborts the current, failed channel before installing the new one.
            Set_Appserver(g_valueA, g_valueB);
            // Passing g_data_in here also writes the same array back into g_data_in, so the stored
            // login data is unchanged.
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
        }

        /// <summary>
        /// Builds a new channel through ServiceWrapper and swaps it in place of the current one.
        /// The values are stored first, so a later reconnect uses exactly these.
        /// </summary>
        public void Set_Appserver(string valueA, string valueB)
        {
            g_valueA = valueA;
            g_valueB = valueB;
            var srv = new ServiceWrapper<ServiceReference.IAppServerWcf>(valueA, valueB);
            // Abort ends the old channel in any state without throwing, whereas Close throws on a
            // faulted channel.
            if (com != null)
                ((IClientChannel)com).Abort();
            com = srv.Channel;
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closes the channel gracefully unless it has faulted, and aborts it in that case because
        /// Close would throw. It does nothing if Set_Appserver never ran. The field is not cleared,
        /// so a second Dispose acts on the same channel object again.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                }
                else
                {
                    ((IClientChannel)com).Close();
                }
        }

        #region AS_db_add.idl
        /// <summary>
        /// Sends a delta to the named provider and returns the service's result. A communication
        /// failure or timeout leads to one reconnect through InicializaServer and one repeat of the
        /// call.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta,
            int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                object arr = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                // A null result becomes DBNull.Value, which reaches a COM caller as a null variant
                // instead of an empty one.
                return (arr == null) ? System.DBNull.Value : arr;
            }
            catch (FaultException ex)
            {
                // FaultException derives from CommunicationException, so this handler must stay
                // before the CommunicationException one. Otherwise errors reported by the service
                // would trigger a reconnect and a repeat of the call.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {

                // An exception from the reconnect or from the repeated call below is not wrapped
                // by this method's other handlers, so it reaches the caller as thrown.
                InicializaServer();

                object arr = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                return (arr == null) ? System.DBNull.Value : arr;
            }
            catch (TimeoutException)
            {

                InicializaServer();

                object arr = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                return (arr == null) ? System.DBNull.Value : arr;
            }
            catch (Exception ex)
            {
                // The exception type name and message are joined with no separator, for example
                // "System.InvalidCastException" followed directly by its text.
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Reads records from the named provider. It first normalises its inputs because the
        /// service requires a string command and an object[] parameter list. A communication
        /// failure or timeout leads to one reconnect and one repeat of the call.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut,
            int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // A null CommandText becomes an empty string before the call.
            if (CommandText == null)
                CommandText = "";
            if (Params is System.DBNull)
                Params = "";
            // Only a real object[] passes through unchanged; any other value, including the empty
            // string set above, is wrapped. For example, Params = 5 becomes {5}, and DBNull
            // becomes {""}.
            object[] _Params;
            if (!(Params is System.DBNull) && Params is object[])
                _Params = (object[])Params;
            else
            {
                _Params = new object[1];
                _Params[0] = Params;
            }

            try
            {
                object arr = com.AS_GetRecords(ProviderName, Count, out RecsOut,
                    Options, CommandText, ref _Params, ref OwnerData);

                // The caller's Params comes back as an empty string. Any values the service wrote
                // into _Params are not returned to the caller.
                Params = "";
                return arr;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {

                InicializaServer();

                object arr = com.AS_GetRecords(ProviderName, Count, out RecsOut,
                    Options, CommandText, ref _Params, ref OwnerData);

                Params = "";
                return arr;
            }
            catch (TimeoutException)
            {

                InicializaServer();

                object arr = com.AS_GetRecords(ProviderName, Count, out RecsOut,
                    Options, CommandText, ref _Params, ref OwnerData);

                Params = "";
                return arr;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Sends data to the named provider. DBNull becomes a one-element array holding an empty
        /// string, and any other value is cast to object[]. That cast is outside the try block, so
        /// an InvalidCastException reaches the caller unwrapped.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] _Data;
            if (!(Data is System.DBNull))
                _Data = (object[])Data;
            else
            {
                _Data = new object[1];
                _Data[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, _Data);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                // Only communication failures get a reconnect and a repeated call here.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, _Data);
            }
            catch (TimeoutException te)
            {
                // A timeout is not retried; the caller gets the type name followed directly by the
                // inactivity message.
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Lists the service's provider names. It handles errors like AS_DataRequest: one retry
        /// after a communication failure, and the inactivity message on timeout.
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
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Fetches the named provider's parameters, passing OwnerData through by reference. Errors
        /// are handled as in AS_DataRequest.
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
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Sends a row request to the named provider, with Row passed on uncast. Errors are handled
        /// as in AS_DataRequest.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row,
                        int RequestType, ref object OwnerData)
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
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Runs a command on the named provider with no retry. A communication failure yields a
        /// COMException carrying only that exception's message, without its type name.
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
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion
        #region KNmConma.idl
        /// <summary>
        /// Forwards the login and returns the service's result code unchanged; InicializaServer
        /// treats 1 as a rejected login. Communication failures and timeouts do not throw here.
        /// Instead they return 0 with the exception message in p_txtError, and p_data_out set to
        /// the integer 0 rather than an array.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out,
            out string p_txtError)
        {
            try
            {
                // Stored before the cast and the call, so the input is kept for replay even when
                // the cast or the call fails.
                g_data_in = p_data_in;
                object[] _p_data_in = (object[])p_data_in;

                object[] _p_data_out;

                int resp = com.ProgramLogin(_p_data_in, out _p_data_out, out p_txtError);

                p_data_out = _p_data_out;

                return resp;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ce)
            {
                p_data_out = 0;
                p_txtError = ce.Message;
                return 0;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;
                return 0;
            }
            catch (Exception ex)
            {
                // Other failures, such as a non-array input, carry only the exception message,
                // without its type name.
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        /// <summary>
        /// Entry point for dynamic generic requests. A DBNull input becomes {""}, and other values
        /// are cast to object[] outside the try block. No failure is retried: communication
        /// failures and timeouts both produce the inactivity message.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] _pDataIN;
            if (pDataIN is System.DBNull)
            {
                _pDataIN = new object[1];
                _pDataIN[0] = "";
            }
            else
                _pDataIN = (object[])pDataIN;
            try
            {
                object[] _pDataOUT;

                int resp = com.Generic(_pDataIN, out _pDataOUT);
                pDataOUT = _pDataOUT;

                return resp;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Returns the date and time the service reports. No failure is retried, and from here
        /// onward messages put two spaces between the exception type name and its text.
        /// </summary>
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
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the program code to the service. It handles errors like BuscarFechaServidor.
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
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Gets program paths for the given programs and user data. The cast is inside the try
        /// block, so a non-array input becomes a COMException naming InvalidCastException.
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua,
                                              string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] _pArrPrograma = (object[])pArrPrograma;

                object[] _pDataOUT;

                com.BuscarPathProgramaArreglo(_pArrPrograma, pStParams,
                                              pStTipUsua, pStCodUsua, out _pDataOUT);
                pDataOUT = _pDataOUT;
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the origin and destination codes as one array and returns the service's integer
        /// result, with no retry.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIN;

                return com.GenerarRMT(_pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the company, branch, class and movement values as one array. It returns nothing
        /// and does not retry.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] _pDataIN = (object[])pDataIN;

                com.AsignaEmpresa(_pDataIN);
            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }

        }

        /// <summary>
        /// Runs the requested statement through the service and passes back its result code, output
        /// array and error text. A communication failure or timeout leads to one reconnect and one
        /// repeat of the call.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[]VL_DataIn = (object[])pDataIN;
                object[] VL_DataOut;

                var resp = com.EjecutarSQL(VL_DataIn, out VL_DataOut, out pStError);

                pDataOUT = VL_DataOut;

                return resp;

            }
            catch (FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (CommunicationException)
            {
                InicializaServer();

                // VL_DataIn is cast again because locals declared inside the try block are not in
                // scope in its catch blocks.
                object[] VL_DataIn = (object[])pDataIN;
                object[] VL_DataOut;

                var resp = com.EjecutarSQL(VL_DataIn, out VL_DataOut, out pStError);

                pDataOUT = VL_DataOut;

                return resp;
            }
            catch (TimeoutException)
            {
                InicializaServer();

                object[] VL_DataIn = (object[])pDataIN;
                object[] VL_DataOut;

                var resp = com.EjecutarSQL(VL_DataIn, out VL_DataOut, out pStError);

                pDataOUT = VL_DataOut;

                return resp;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion

    }
}
