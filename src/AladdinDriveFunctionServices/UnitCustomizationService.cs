/*
 * Opens the unit customization dialog through the function manager and turns the dialog's reply
 * into the function's success flag.
 */
using System;
using ArchitectureLayer.Architecture;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;

namespace AladdinDriveFunctionServices
{
	public class UnitCustomizationService : FunctionService
	{
		#region Fields

		private const string functionManagerBrickPath = "#FunctionModule#FunctionModule.DD.UserFunctions";
		private const string FunctionDialog = "UnitCustomizationDialog";

		private readonly FunctionsManagerBrick functionManager;
		private readonly DeviceBrick deviceBrick;

		#endregion

		#region Construction and Initialization

		public UnitCustomizationService(IArchitectureElement serviceOwner) : base("UnitCustomizationService", "UnitCustomizationService", serviceOwner)
		{
			deviceBrick = serviceOwner as DeviceBrick;

			if (deviceBrick != null)
			{
				// Without a DeviceBrick owner functionManager stays null, and ExecuteFunction then
				// returns false without showing anything.
				functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
			}
		}

		#endregion

		#region Functions

		protected override bool ExecuteFunction()
		{
			var status = false;

			if (functionManager != null)
			{
				// The dialog is opened with no arguments, and its reply is an object array whose
				// first element carries the outcome.
				object[] response = functionManager.DisplayComplexDialogBox(FunctionDialog, new object[0]);

				// Only a first element whose text is exactly "1" counts as success: for example
				// {"1"} gives true, while {"0"}, an empty array or a null reply gives false.
				if (response != null && response.Length > 0 && "1".Equals(response[0].ToString()))
				{
					status = true;
				}
			}

			return status;
		}
		#endregion

	}
}
