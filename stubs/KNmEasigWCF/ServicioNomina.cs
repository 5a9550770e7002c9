// Stand-in for the Kactus payroll app server (IKNmEasigWCF): one instance per session; the
// answers are computed from what each call receives, the providers are shared by all sessions.
using System;
using System.Collections.Generic;
using System.Linq;
using KNmEasigBD.ServiceReference;

namespace KNmEasigWCF
{
    public class Proveedor
    {
        public List<object> Registros { get; } = new List<object>();
        public object Parametros { get; set; }
    }

    public class ServicioNomina : IPayrollServiceWcf
    {
        private readonly Dictionary<string, Proveedor> proveedores;

        public ServicioNomina(Dictionary<string, Proveedor> proveedores)
        {
            this.proveedores = proveedores;
        }

        public bool Iniciada { get; private set; }

        private Proveedor Buscar(string nombre, bool crear)
        {
            if (!proveedores.TryGetValue(nombre, out Proveedor proveedor))
            {
                proveedor = new Proveedor();
                if (crear) proveedores.Add(nombre, proveedor);
            }
            return proveedor;
        }

        private static int Eco(object[] pDataIn, out object[] pDataOut)
        {
            pDataOut = pDataIn;
            return pDataIn.Length;
        }

        #region Proveedores
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            lock (proveedores) Buscar(ProviderName, true).Registros.Add(Delta);
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            object[] registros;
            lock (proveedores) registros = Buscar(ProviderName, false).Registros.Take(Count == -1 ? int.MaxValue : Count).ToArray();
            RecsOut = registros.Length;
            return registros;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            return Data;
        }

        public object AS_GetProviderNames()
        {
            lock (proveedores) return proveedores.Keys.ToArray<object>();
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            lock (proveedores) return Buscar(ProviderName, false).Parametros;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            lock (proveedores) Buscar(ProviderName, true).Parametros = Params;
        }
        #endregion

        #region Nomina
        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(Convert.ToString(pDataIN[0])))
            {
                pDataOUT = null;
                pStError = "Usuario requerido";
                return 1;
            }
            Iniciada = true;
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT) => Eco(pDataIN, out pDataOUT);

        public DateTime BuscarFechaServidor() => DateTime.Now;

        public void ActualizarSalidas(string pStCodProg)
        {
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = pArrPrograma.Concat(new object[] { pStParams, pStTipUsua, pStCodUsua }).ToArray();
        }

        public int GenerarRMT(object[] pDataIN) => pDataIN.Length;

        public void AsignaEmpresa(object[] pDataIN)
        {
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pStError = "";
            return Eco(pDataIN, out pDataOUT);
        }

        public object ActualizarSueldos(object[] pDataIn, out object[] pDataOut) => Eco(pDataIn, out pDataOut);

        public object GrabarNovedad(object[] pDataIn, out object[] pDataOut) => Eco(pDataIn, out pDataOut);

        public object ObtValDigiFlag(object[] pDataIn, out object[] pDataOut) => Eco(pDataIn, out pDataOut);

        public object InsertaHeasi(object[] pDataIn, out object[] pDataOut) => Eco(pDataIn, out pDataOut);

        public object ActualizaVencidos(object[] pDataIn, out object[] pDataOut, out string pError)
        {
            pError = "";
            return Eco(pDataIn, out pDataOut);
        }
        #endregion
    }
}
