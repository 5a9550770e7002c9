namespace KNmEasigBD.ServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmEasigWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IPayrollServiceWcf {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmEasigWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmEasigWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmEasigWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmEasigWCF/AS_GetProviderNamesResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_GetParams", ReplyAction="http://kactus/IKNmEasigWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmEasigWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AS_Execute", ReplyAction="http://kactus/IKNmEasigWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/ProgramLogin", ReplyAction="http://kactus/IKNmEasigWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/Generic", ReplyAction="http://kactus/IKNmEasigWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmEasigWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmEasigWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmEasigWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/GenerarRMT", ReplyAction="http://kactus/IKNmEasigWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmEasigWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmEasigWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmEasigWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);

        [System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmEasigWCF/ActualizarSueldos", ReplyAction = "http://kactus/IKNmEasigWCF/ActualizarSueldosResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object ActualizarSueldos(object[] pDataIn, out object[] pDataOut);

        [System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmEasigWCF/GrabarNovedad", ReplyAction = "http://kactus/IKNmEasigWCF/GrabarNovedadResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object GrabarNovedad(object[] pDataIn, out object[] pDataOut);

        [System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmEasigWCF/ObtValDigiFlag", ReplyAction = "http://kactus/IKNmEasigWCF/ObtValDigiFlagResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object ObtValDigiFlag(object[] pDataIn, out object[] pDataOut);

        [System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmEasigWCF/InsertaHeasi", ReplyAction = "http://kactus/IKNmEasigWCF/InsertaHeasiResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object InsertaHeasi(object[] pDataIn, out object[] pDataOut);

        [System.ServiceModel.OperationContractAttribute(Action = "http://kactus/IKNmEasigWCF/ActualizaVencidos", ReplyAction = "http://kactus/IKNmEasigWCF/ActualizaVencidosResponse")]
        [System.ServiceModel.ServiceKnownType(typeof(object[]))]
        object ActualizaVencidos(object[] pDataIn, out object[] pDataOut, out string pError);
    }
}
