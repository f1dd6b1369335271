/*
 * Five enum values without explicit numbers, so List08 is 0 and List16 is 4.
 */
namespace RENLAVO.ProtMgr.src.CommunicationData.DTS
{
    public enum ADLType
	{
		List08,
		Num16,
		Num32,
		Register16,
		List16
	}
}
