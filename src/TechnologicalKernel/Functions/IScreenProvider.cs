namespace TechnologicalKernel.Functions
{
	/// <summary>
	/// What the DTM's user interface (HMIActiveX) asks of the DTM about its screens.
	/// </summary>
	public interface IScreenProvider
	{
		/// <summary>Asks the DTM whether the screen of the function may be closed.</summary>
		bool BeforeCloseHMI();

		/// <summary>Asks the frame to close the screen opened under the given invoke id.</summary>
		bool CloseHMI(string invokeId);

		/// <summary>Tells the DTM that the screen opened under the given invoke id has been released.</summary>
		void OnHmiRelease(string invokeId);
	}
}
