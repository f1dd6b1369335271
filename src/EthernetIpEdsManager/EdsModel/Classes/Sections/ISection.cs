/*
 * Contract for EDS sections that parse their text body and write it back out.
 */
namespace EthernetIpEdsManager.EdsModel.Classes.Sections
{
	interface ISection
	{
		void ImportValues(string section);
        string ExportValues();
	}
}
