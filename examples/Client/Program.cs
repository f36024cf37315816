// Does the COM client's part: creates KSoPanev as a COM client would and calls a few members.
// Arguments: host port user password.
using System;
using KSoPanevBD;

namespace Client
{
    public class Program
    {
        public static void Main(string[] args)
        {
            // Set_Appserver must come before any call, because a KSoPanev with no server set
            // throws COMException when it is called. The port is passed as a string.
            KSoPanev servidor = new KSoPanev();
            servidor.Set_Appserver(args[0], args[1]);
            object _salida;
            string _error;
            // A return of 0 means the login was accepted. _salida comes back as an object array,
            // which the next line casts to join its items.
            int _rta = servidor.ProgramLogin(new object[] { args[2], args[3] }, out _salida, out _error);
            Console.WriteLine("ProgramLogin: " + _rta + " " + string.Join(", ", (object[])_salida) + " " + _error);
            Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());
            _rta = servidor.EjecutarSQL(new object[] { "SELECT COD_EMPR FROM EMPRESAS WHERE NOM_USUA = :USUARIO", args[2] }, out _salida, out _error);
            Console.WriteLine("EjecutarSQL: " + _rta + " " + string.Join(", ", (object[])_salida) + " " + _error);
            object _params = DBNull.Value;
            object _owner = null;
            int _registros;
            // Params and OwnerData go by ref, so the call may hand back changed values. _registros
            // is an out value and is only read after the call.
            object _datos = servidor.AS_GetRecords("EMPRESAS", -1, out _registros, 0, null, ref _params, ref _owner);
            Console.WriteLine("AS_GetRecords: " + _registros + " " + _datos);
            // After Dispose the channel is closed, and any further call throws COMException.
            servidor.Dispose();
        }
    }
}
