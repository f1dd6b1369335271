namespace DriveTransportServices
{
	public class DriveTransportTypes
	{
        #region ServicesResults
        public enum eServiceResult { Svc_OK, Svc_InvObjCnt, Svc_InvLng };
        public enum eServiceStatusResult { STS_RDY, STS_OK, STS_KO, STS_ERROR, STS_InProgress, STS_Busy, STS_NOTEXIST };
        public enum eSessionResult { SESSION_OK, SESSION_FAIL, SESSION_REQID };
        public enum eGetParamDesc { Desc_OK, Desc_KO, Desc_InvPrm };
        public enum eReadWriteParam { Param_OK, Param_KO, InvParam };
        public enum eReadWriteObj { Obj_OK, Obj_KO, Obj_AccFail, InvObj };
        #endregion
        #region Structures
        public struct Requester
        {
            public byte accessLevel;
            public byte familyType;
            public byte deviceType;
        }
        public struct ExecuteServiceResult
        {
            public byte specificServiceResult;          /*!< Result of the requested service.*/
            public ushort speicifcDataLength;           /*!< The length of the Specific Data and Data fields.*/
            public byte[] specificDataSection;    /*!< Specific Data section of the service.*/
            public eResponseCode responseCode;          /*!< Response Code return of the Service.*/
            public eServiceStatusResult serviceStatus;  /*!< The result of the service.*/
        }
        public struct GetSessionInfoServiceResult
        {
            public eResponseCode responseCode;      /*!< Response Code return of the Service*/
            public eSessionResult Error;            /*!< Session Result ...*/
            public byte SessionCount;               /*!< Session Count*/
            public bool oldestSession;              /*!< Oldest Session*/
        }
        public struct OpenSessionServiceResult
        {
            public byte Error;                      /*!< Error Result ...*/
            public eSessionResult sessionError;     /*!< Session Result*/
            public eResponseCode responseCode;      /*!< Response Code return of the Service*/
            public eServiceResult serviceResult;    /*!< Service Result*/
            public byte SessionId;                  /*!< Session ID*/
            public ushort TimeOut;                  /*!< Session Timeout ...*/
        }
        public struct ParamDesc
        {
            public ushort address;                      /*!< Parameter Address*/
            public string code;                         /*!< Parameter Code*/
            public uint defaultValue;                   /*!< Parameter Default value*/
            public byte dot;                            /*!< Parameter Dot*/
            public eGetParamDesc result;                /*!< Description result*/
            public uint max;                            /*!< Maximum value of the parameter*/
            public uint min;                            /*!< Minimum value of the parameter*/
            public eMutable mutable;                    /*!< Mutability state of the parameter*/
            public byte[] possibleValue;                /*!< Possible values of the parameter if its type is 'List16'*/
            public bool signed;                         /*!< Signed state of the parameter*/
            public eType type;                          /*!< Parameter Type*/
            public string unit;                         /*!< Parameter unit*/
            public uint value;                          /*!< Parameter value*/
            public bool visible;                        /*!< Parameter visible*/
        }
        public struct ParamDescServiceResult
        {
            public eResponseCode responseCode;      /*!< Response Code return of the Service*/
            public eServiceResult serviceResult;    /*!< Service Result*/
            public ParamDesc[] tParamDesc;          /*!< Parameter Description List*/
        }
        public struct ReadObjectResult
        {
            public eReadWriteObj result;    /*!< Read object result*/
            public ushort length;           /*!< Length of the object value*/
            public byte[] value;            /*!< Object value (byte array)*/
        }
        public struct ReadObjectServiceResult
        {
            public ReadObjectResult[] objectResults;    /*!< Read Objects Result List*/
            public eResponseCode responseCode;          /*!< Response Code return of the Service*/
            public eServiceResult serviceResult;        /*!< Service Result*/
        }
        public struct ReadParamResult
        {
            public eReadWriteParam result;  /*!< Read parameter Result*/
            public eType type;              /*!< Parameter Type*/
            public uint value;              /*!< Parameter value*/
        }
        public struct ReadParamsServiceResult
        {
            public ReadParamResult[] paramsResult;  /*!< Read Parameters Result List*/
            public eResponseCode responseCode;      /*!< Response Code return of the Service*/
            public eServiceResult serviceResult;    /*!< Service Result*/
        }
        public struct WriteObjectResult
        {
            public eReadWriteObj result;            /*!< Write Object Result*/
        }
        public struct WriteObjectServiceResult
        {
            public WriteObjectResult[] objectResults;   /*!< Write Objects Result List*/
            public eResponseCode responseCode;          /*!< Response Code return of the Service*/
            public eServiceResult serviceResult;        /*!< Service Result*/
        }
        public struct WriteParamArgs
        {
            public eType type;  /*!< Parameter Type*/
            public uint value;  /*!< Parameter value*/
        }
        public struct WriteParamsServiceResult
        {
            public eReadWriteParam[] paramsResult;  /*!< Write Parameters Result List*/
            public eResponseCode responseCode;      /*!< Response Code return of the Service*/
            public eServiceResult serviceResult;    /*!< Service Result*/
        }
        #endregion
        #region Parameter
        public enum eType { List16, Num16, Num32, Register16 }
        public enum eMutable { Never, GatingOff, Always }
        #endregion
        #region Services
        public enum eServiceId { ReadParam = 1, WriteParam, ParamDesc, ReadObjects, WriteObjects, FastFileRead, OpenSession, CloseSession, HeartBeat, GetSessionInfo, ExecuteService, GetServiceStatus }
        #endregion
        #region Responses
        public enum eResponseCode { Resp_OK, Resp_InvLng, Resp_InvSessId, Resp_InvSvcId, Svc_DecryptErr = 129, Svc_DecryptIncst = 130 }
        #endregion
	}
}
