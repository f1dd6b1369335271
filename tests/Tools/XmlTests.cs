/*
 * Writes a small buffer with the Writing helpers into a StringBuilder, then reads it back twice:
 * once with XElement to check each attribute, and once with the Reading helpers to check
 * navigation. A separate test expects ReadToMandatoryElement to throw XmlException when the named
 * element never appears.
 */
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Tools.Xml;
using Xunit;

namespace DriveDtm.Tests.Tools
{
    public class XmlTests
    {
        [Fact]
        public void BufferIsWrittenAndReadBack()
        {
            StringBuilder output = new StringBuilder();
            XmlWriter writer = Writing.CreateXmlWriter(true, true, output);

            // as 060's GetUserConnectionInfoAsString writes it
            Writing.StartBuffer(writer, "UserConnectionInfo");
            writer.WriteStartElement("Protocol");
            writer.WriteAttributeString("id", "EtherNetIP");
            // A null source is expected to add no attribute at all, so the parsed Protocol element
            // must have no "skipped" attribute.
            Writing.WriteAttributeIfSourceNotNull(null, "skipped", writer);
            Writing.WriteAsBooleanAttribute(writer, "True", "online");
            writer.WriteEndElement();
            Writing.CloseBuffer(writer);

            XElement root = XElement.Parse(output.ToString());
            Assert.Equal("UserConnectionInfo", root.Name.LocalName);
            XElement protocol = root.Element("Protocol");
            Assert.Equal("EtherNetIP", protocol.Attribute("id").Value);
            Assert.Null(protocol.Attribute("skipped"));
            // The string "True" passed to WriteAsBooleanAttribute is expected to come out as "1",
            // not as "True".
            Assert.Equal("1", protocol.Attribute("online").Value);

            // After ReadToMandatoryElement the reader is expected to sit on Protocol, so
            // GetAttribute reads that element's attributes directly.
            XmlReader reader = Reading.CreateXmlReader(output.ToString(), true, true, null);
            Reading.ReadToMandatoryElement(reader, "Protocol");
            Assert.Equal("EtherNetIP", reader.GetAttribute("id"));
        }

        [Fact]
        public void MissingMandatoryElementFails()
        {
            XmlReader reader = Reading.CreateXmlReader("<Root><Child/></Root>", true, true, null);

            XmlException exception = Assert.Throws<XmlException>(() => Reading.ReadToMandatoryElement(reader, "Other"));

            // The exact message text is asserted, so any change to the wording in
            // ReadToMandatoryElement breaks this test.
            Assert.Equal("Cannot reach the element 'Other'.", exception.Message);
        }
    }
}
