// Stand-in for the application server, which is a whole back end with its own database and is
// not rebuilt here: it serves IKSoPanevWCF on net.tcp, answers each operation from its own
// arguments and prints one line for each call it receives.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using KSoPanevBD.ServiceReference;

namespace KSoPanevWCF
{
    public class Servidor
    {
        /// <summary>
        /// Last line printed, so that a caller can see what a void operation received.
        /// </summary>
        public static string UltimaLlamada;

        public static ServiceHost Abrir(int pPuerto)
        {
            ServiceHost host = new ServiceHost(typeof(Servicio));
            host.AddServiceEndpoint(typeof(IKSoPanevWCF), new NetTcpBinding(SecurityMode.None),
                                    "net.tcp://localhost:" + pPuerto + "/IKSoPanevWCF");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            Abrir(int.Parse(args[0]));
            Console.WriteLine("Servidor de aplicaciones (stand-in) escuchando en el puerto " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static string Texto(object pValor)
        {
            object[] _arreglo = pValor as object[];
            return _arreglo == null ? Convert.ToString(pValor) : "{" + string.Join(", ", Array.ConvertAll(_arreglo, Texto)) + "}";
        }

        public static void Mostrar(string pOperacion, params object[] pDatos)
        {
            UltimaLlamada = pOperacion + " " + Texto(pDatos);
            Console.WriteLine(UltimaLlamada);
        }
    }

    /// <summary>
    /// One instance per session: it keeps the user of the session's login and the providers asked for.
    /// </summary>
    public class Servicio : IKSoPanevWCF
    {
        private string usuario;
        private SortedSet<string> proveedores = new SortedSet<string>();

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Servidor.Mostrar("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            proveedores.Add(ProviderName);
            ErrorCount = 0;
            return Delta;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Servidor.Mostrar("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            proveedores.Add(ProviderName);
            RecsOut = Params.Length;
            return Servidor.Texto(new object[] { ProviderName, CommandText, Params });
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Servidor.Mostrar("AS_DataRequest", ProviderName, Data);
            proveedores.Add(ProviderName);
            return Servidor.Texto(Data);
        }

        public object AS_GetProviderNames()
        {
            Servidor.Mostrar("AS_GetProviderNames");
            return string.Join(",", proveedores);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Servidor.Mostrar("AS_GetParams", ProviderName, OwnerData);
            proveedores.Add(ProviderName);
            return ProviderName;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Servidor.Mostrar("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            proveedores.Add(ProviderName);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Servidor.Mostrar("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            proveedores.Add(ProviderName);
            OwnerData = CommandText;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Servidor.Mostrar("ProgramLogin", pDataIN);
            pDataOUT = pDataIN;
            string _usuario = pDataIN != null && pDataIN.Length > 0 ? Convert.ToString(pDataIN[0]) : "";
            if (_usuario == "")
            {
                pStError = "Usuario no ingresado";
                return 1;
            }
            usuario = _usuario;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Servidor.Mostrar("Generic", pDataIN);
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Servidor.Mostrar("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Servidor.Mostrar("ActualizarSalidas", pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Servidor.Mostrar("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = new object[] { Servidor.Texto(pArrPrograma), pStParams, pStTipUsua, pStCodUsua };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Servidor.Mostrar("GenerarRMT", pDataIN);
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Servidor.Mostrar("AsignaEmpresa", pDataIN);
        }

        /// <summary>
        /// Runs nothing: a session with no user is refused with 1, any other gets its data back.
        /// </summary>
        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Servidor.Mostrar("EjecutarSQL", usuario, pDataIN);
            pDataOUT = pDataIN;
            pStError = usuario == null ? "Sesion sin usuario" : "";
            return usuario == null ? 1 : 0;
        }

        public int DiviPol(object[] pDataInt, out object[] pDataOut, out string pStError)
        {
            Servidor.Mostrar("DiviPol", pDataInt);
            pDataOut = pDataInt;
            pStError = "";
            return 0;
        }
    }
}
