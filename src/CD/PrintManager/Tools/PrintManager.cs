/*
 * Loads a printable data hierarchy from an XML file into the context manager's activated context,
 * and later writes the selected entries to another XML file. SetPrintableDataHierarchy replaces
 * the context and clears the element map, then builds one PrintableDataSet per top-level element,
 * with ReadPrintableDatas recursing through nested groups and datas. The printableDatas map,
 * filled while loading and read while printing, links each printable data element to its XML
 * definition, from which Print takes the data source and representation ids. Print walks each
 * set's tree, passing selection down to children, and writes the text DataToPrintProvider returns
 * for each selected mapped element.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SYSATIX.PrintManager.Services;

namespace CD.PrintManager.Tools
{
    /// <summary>
    /// A device's print data: its printable data hierarchy (read from its file: printable data sets holding groups and
    /// printable datas, each of a data source and representation), offered to the user as the activated context of its
    /// context manager, and the providers of its data to print; prints the selected printable datas to a file.
    /// </summary>
    public class PrintManager
    {
        private const string _PrintedDataXmlNodeName = "PrintedData";
        private const string _PrintableDataXmlNodeName = "PrintableData";
        private const string _PrintableDataGroupXmlNodeName = "PrintableDataGroup";
        private const string _TitleXmlAttributeName = "title";
        private const string _DataSourceIdXmlAttributeName = "dataSourceId";
        private const string _RepresentationIdXmlAttributeName = "representationId";

        /// <summary>
        /// Callers register providers through DatasToPrintProvider; they must be in place before
        /// Print runs, otherwise the default provider or an empty string is used.
        /// </summary>
        private readonly DataToPrintProvider datasToPrintProvider = new DataToPrintProvider();
        private readonly PrintableDataSetContextManager contextManager = new PrintableDataSetContextManager();
        /// <summary>
        /// Holds only elements read from PrintableData nodes, so a lookup miss in Print marks a
        /// group or set root that writes nothing itself.
        /// </summary>
        private readonly Dictionary<PrintableDataElement, XmlElement> printableDatas = new Dictionary<PrintableDataElement, XmlElement>();

        public DataToPrintProvider DatasToPrintProvider
        {
            get { return this.datasToPrintProvider; }
        }

        public PrintableDataSetContextManager ContextManager
        {
            get { return this.contextManager; }
        }

        public void SetPrintableDataHierarchy(string printableDataHierarchyFilePath)
        {
            // The context is replaced and the map cleared before the file check, so a missing file
            // leaves an empty context rather than the previous hierarchy.
            this.contextManager.ActivatedContext = new PrintableDataSetContext();
            this.printableDatas.Clear();
            if (!File.Exists(printableDataHierarchyFilePath))
            {
                return;
            }

            XmlDocument hierarchy = new XmlDocument();
            // A malformed file makes Load throw an XmlException after the context has already been
            // reset.
            hierarchy.Load(printableDataHierarchyFilePath);
            // Each top-level element becomes one set titled by its title attribute; GetAttribute
            // returns an empty string when the attribute is absent, so an untitled set gets "".
            foreach (XmlElement setElement in hierarchy.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                PrintableDataSet printableDataSet = new PrintableDataSet(setElement.GetAttribute(_TitleXmlAttributeName));
                this.ReadPrintableDatas(setElement, printableDataSet.RootPrintableDataElement);
                this.contextManager.ActivatedContext.RootPrintableDataSetList.Add(printableDataSet);
            }
        }

        private void ReadPrintableDatas(XmlElement parentElement, PrintableDataElement parent)
        {
            foreach (XmlElement element in parentElement.ChildNodes.OfType<XmlElement>())
            {
                string title = element.GetAttribute(_TitleXmlAttributeName);
                // Only an element named PrintableDataGroup makes a group; any other name, not just
                // PrintableData, becomes a plain element.
                PrintableDataElement printableData = element.Name == _PrintableDataGroupXmlNodeName
                    ? new PrintableDataGroup(parent.Owner, title)
                    : new PrintableDataElement(parent.Owner, title);
                // Only PrintableData elements are mapped; an element of any other non-group name
                // joins the tree but is never printed.
                if (element.Name == _PrintableDataXmlNodeName)
                {
                    this.printableDatas[printableData] = element;
                }
                // Children are read before the element joins its parent, so the subtree is
                // complete once it is added; the recursion depth follows the XML nesting.
                this.ReadPrintableDatas(element, printableData);
                parent.Childs.Add(printableData);
            }
        }

        /// <summary>
        /// Writes the data of every selected printable data (or of every printable data of a selected group) of the
        /// activated context to the file, each as its data source's provider gives it.
        /// </summary>
        public void Print(string filePath)
        {
            // XmlWriter.Create overwrites an existing file, and the using block flushes and closes
            // the writer even if a provider throws.
            using (XmlWriter writer = XmlWriter.Create(filePath, new XmlWriterSettings { Indent = true }))
            {
                writer.WriteStartElement(_PrintedDataXmlNodeName);
                foreach (PrintableDataSet printableDataSet in this.contextManager.ActivatedContext.RootPrintableDataSetList)
                {
                    // The set root's own selection seeds the walk, so selecting a whole set prints
                    // every mapped element beneath it.
                    this.Print(writer, printableDataSet.RootPrintableDataElement, printableDataSet.RootPrintableDataElement.IsSelected);
                }
                writer.WriteEndElement();
            }
        }

        private void Print(XmlWriter writer, PrintableDataElement printableData, bool selected)
        {
            // Selection is inherited: once an ancestor is selected, every descendant counts as
            // selected. For example, with a group selected and its child data unselected, the
            // child is still printed.
            selected |= printableData.IsSelected;
            XmlElement definition;
            if (selected && this.printableDatas.TryGetValue(printableData, out definition))
            {
                writer.WriteStartElement(_PrintableDataXmlNodeName);
                writer.WriteAttributeString(_TitleXmlAttributeName, printableData.Title);
                // WriteRaw inserts the provider's text unescaped, so it must be a well-formed XML
                // fragment for the output to parse; an empty string yields an element carrying
                // only the title. The filters are always passed as an empty dictionary.
                writer.WriteRaw(this.datasToPrintProvider.GetDataToPrint(printableData.Title, definition.GetAttribute(_DataSourceIdXmlAttributeName),
                    definition.GetAttribute(_RepresentationIdXmlAttributeName), new Dictionary<string, string>()));
                writer.WriteEndElement();
            }
            // Children are visited even under unselected nodes, so a selected descendant of an
            // unselected parent still prints.
            foreach (PrintableDataElement child in printableData.Childs)
            {
                this.Print(writer, child, selected);
            }
        }
    }
}
