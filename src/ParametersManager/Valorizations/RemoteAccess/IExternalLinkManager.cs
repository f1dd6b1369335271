using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizations.RemoteAccess
{
    /// <summary>Links an attribute to an information outside its model (published or remote).</summary>
    public interface IExternalLinkManager
    {
        ExternalLinkData.LinkType LinkType { get; }

        void Build(Attribute linkedAttribute);

        void Release();
    }
}
