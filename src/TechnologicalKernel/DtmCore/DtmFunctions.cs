namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The functions the frame calls on the DTM: the transitions of the DTM state machines. The values index the automaton arrays.
	/// </summary>
	public enum DtmFunctions
	{
		NoDtmFunction,
		ComInitNew,
		ComLoad,
		ComSave,
		ComStart,
		ComStop,
		Config,
		Environment,
		InitNew,
		StartOfflineOperation,
		PrepareToRelease,
		PrepareToDelete,
		SetLanguage,
		SetSystemGuiLabel,
		GetInformation,
		GetFunctions,
		PrivateDialogEnabled,
		SetCommunication,
		InvokeFunctionRequest,
		GetActiveXGuid,
		GetActiveXProgId,
		PrepareToReleaseCommunication,
		ReleaseCommunication,
		DownloadRequest,
		UploadRequest,
		GetParameters,
		SetParameters,
		CancelAction,
		GetDeviceIdentificationInformation,
		GetDocumentation,
		GetChannels,
		GoOnline,
		GoOffline,
		OnConnectResponse,
		OnConnectFailure,
		OnDisconnectResponse,
		OnDisconnectFailure,
		OnAbort
	}
}
