/*
 * Contract for a module identified by a full id that saves itself into and loads itself from XML
 * elements.
 */
using System.Xml;

namespace ArchitectureLayer.Architecture
{
    public interface IModule
    {
        string FullId
        {
            get;
        }

        void Save(XmlElement parentData);

        void LoadData(XmlElement elementData);

    }
}
