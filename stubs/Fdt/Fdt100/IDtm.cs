// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IDtm
	{
		bool Config(string userInfo);
		bool Environment(string systemTag, IFdtContainer container);
		string GetFunctions(string operationState);
		bool InitNew(string deviceType);
		bool InvokeFunctionRequest(string invokeId, string functionCall);
		bool PrepareToDelete();
		bool PrepareToRelease();
		bool PrepareToReleaseCommunication();
		bool PrivateDialogEnabled(bool enabled);
		bool ReleaseCommunication();
		bool SetCommunication(IFdtCommunication communication);
		bool SetLanguage(int languageId);
	}
}
