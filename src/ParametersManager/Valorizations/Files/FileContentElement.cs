using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizations.Files
{

    /// <summary>
    /// Class of objects that are used in file content. Content is the content read from configuration (with path, value, ...)
    /// For each value in content (even multiple defined parameters) we associate a reference to an attribute to access current valorization, 
    /// </summary>
	public sealed class FileContentElement
	{
		/// <summary>
		/// This attribute from metamodel is referenced by VWT, to get current valorization
		/// </summary>
		private IAttribute attribute;

        /// <summary>
        /// This is a reference to the group in which attribute lies.
        /// </summary>
		private IGroup groupReference;

        /// <summary>
        /// Parent configuration referencing this content.
        /// </summary>
		private IConfiguration parent;

        /// <summary>
        /// Constructor of objects.
        /// </summary>
        /// <param name="referencedAtt">Attribute to access valorization</param>
        /// <param name="groupReference">Group reference </param>
        /// <param name="parent">The parent configuration</param>
		public FileContentElement(IAttribute referencedAtt, IGroup groupReference, IConfiguration parent)
		{
			attribute = referencedAtt;
			this.groupReference = groupReference;
			this.parent = parent;
		}

        /// <summary>
        /// Get the attribute of this element
        /// </summary>
        /// <returns>Attribute of this file content</returns>
		public IAttribute GetAttribute()
		{
			return attribute;
		}

        /// <summary>
        /// Get the configuration of this element.
        /// </summary>
        /// <returns>Parent configuration of the file content</returns>
		public IConfiguration GetParentConfiguration(){
			return parent;
		}

        /// <summary>
        /// Obtains the group in which the file contentattribute lies.
        /// </summary>
        /// <returns>The Group reference of this group,</returns>
		public IGroup GetParentGroup(){
			return groupReference;
		}
	}
}
