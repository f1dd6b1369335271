using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using GUIManager;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Device
{
	[DefaultServiceAttribute(true)]
	public abstract class FunctionService : AsynchronousServiceSingle, IFunctionService
	{
		protected string functionModelId;
		private bool executionResult = false;

		public string FunctionModelId
		{
			get
			{
				return functionModelId;
			}
		}

		protected FunctionService(string myFunctionModelId, string serviceId, IArchitectureElement serviceOwner)
			: base(serviceId, serviceOwner)
		{
			functionModelId = myFunctionModelId;
		}


		public override bool BeforeRun(params object[] arguments)
		{
			return true;
		}

		public override object[] AfterRun(bool interupted, params object[] arguments)
		{
			string result = bool.FalseString;

			if (executionResult && ! interupted)
			{
                result = bool.TrueString;
			}

			return new object[] { result };
		}

		protected abstract bool ExecuteFunction();

		protected override void OnRun(params object[] arguments)
		{
			executionResult = false;
			executionResult = ExecuteFunction();
		}

		#region IFunctionService members

		//Note:
		//We cannot simplly redefine method Id, because the same name is used in class hierarchy,
		//so we need to implement it again and then use redirection

		string IFunctionService.Id
		{
			get
			{
				return base.Id;
			}
		}

		#endregion

	}


	public abstract class GraphicalFunctionService : GraphicalService, IFunctionService
	{
		protected string functionModelId;

		public string FunctionModelId
		{
			get
			{
				return functionModelId;
			}
		}

		protected GraphicalFunctionService(string myFunctionModelId, string serviceId, IServiceOwner serviceOwner)
			: base(serviceId, serviceOwner)
		{
			functionModelId = myFunctionModelId;
		}

		#region IFunctionService members

		//Note:
		//We cannot simplly redefine method Id, because the same name is used in class hierarchy,
		//so we need to implement it again and then use redirection

		string IFunctionService.Id
		{
			get
			{
				return base.Id;
			}
		}

		#endregion

	}
}
