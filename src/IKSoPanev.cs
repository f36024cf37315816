/*
 * Declares the COM-visible contract that KSoPanev implements, so COM clients can reach the service
 * operations; untyped object parameters carry arrays that the implementation casts to object[]
 * before forwarding them to the WCF channel.
 */
using System;
using System.Runtime.InteropServices;

namespace KSoPanevBD
{
    [ComVisible(true)]
    [Guid("E5071286-22F0-40BC-A668-CB1950A88AAD")]
    public interface IKSoPanev
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        /// <summary>
        /// The implementation returns 1 here on communication or timeout errors, with the message
        /// in p_txtError.
        /// </summary>
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, 
                                                                 string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
        int DiviPol(object pDataInt, out object pDataOut, out string pStError);
    }
}
