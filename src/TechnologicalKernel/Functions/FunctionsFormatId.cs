namespace TechnologicalKernel.Functions
{
	/// <summary>
	/// The formats the functions data convertor translates.
	/// </summary>
	public enum FunctionsFormatId
	{
		GetFunctionsArgs,
		GetFunctionsRet,
		InvokeFunctionRequestArgs,
		EnablePrivateDialogArgs,
		SetSystemGuiLabelArgs,
		OpenScreenInModalWindowArgs,
		OpenScreenInModalWindowRet,
		OpenScreenInEmbbeddedWindowArgs,
		OpenScreenInEmbbeddedWindowRet,
		OpenScreenMessageInModalWindowArgs,
		OpenScreenMessageInModalWindowRet
	}
}
