/*
 * Holds every descriptor of a model in separate collections: configurations, data types, groups,
 * parameters, attributes, properties and file descriptors, with a further collection of templates
 * for attributes, configurations, groups and parameters. Add methods hand a descriptor to the
 * matching collection, and getters look one up by id or return that collection's list. Nearly
 * every method locks on the model instance before delegating, so registrations and lookups from
 * different threads run one at a time. Root lookups are answered by the collection classes; for
 * groups that means filtering on IsRoot. The persistence and descriptor release flags are set only
 * in the constructors.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Descriptors.File;
using ParametersManager.Descriptors.Model;
namespace ParametersManager.Descriptors.Model {
	internal sealed class ModelDescriptor:Descriptor,IModelDescriptor
		{
		/// <summary>
		/// Leaves descriptor release disabled; the three-argument constructor runs this one first
		/// and then sets that flag.
		/// </summary>
		public ModelDescriptor(string myId,bool isPersistent):base(myId) {
			this.isPersistent=isPersistent;

			#region Method bodies
			#endregion

			}

		public ModelDescriptor(string myId,bool isPersistent,
		 bool enableReleaseDescriptors):this(myId,isPersistent) {

			#region Method bodies
			descriptorReleaseEnabled=enableReleaseDescriptors;
			#endregion

			}



		#region "IModelDescriptor"
		public IConfigurationDescriptor GetConfigurationDescriptor(
		 string configurationId) {
			lock(this)
				{
				return configurationDescriptors.GetDescriptor(configurationId);
				}
			}

		public IList<IConfigurationDescriptor>
		 
		 GetConfigurationDescriptors() {
			lock(this)
				{
				return configurationDescriptors.GetDescriptors();
				}
			}

		public IList<IConfigurationDescriptor>
		 GetRootConfigurationDescriptors() {
			lock(this)
				{
				return configurationDescriptors.GetRootDescriptors();
				}
			}

		public IDataType GetDataType(
		 string dataTypeId) {
			lock(this)
				{
				return dataTypes.GetDescriptor(dataTypeId);
				}
			}

		public IList<IDataType> GetDataTypes() {
			lock(this)
				{
				return dataTypes.GetDescriptors();
				}
			}

		public IGroupDescriptor GetGroupDescriptor(string groupId) {
			lock(this)
				{
				return groupDescriptors.GetDescriptor(groupId);
				}
			}

		public IList<IGroupDescriptor> GetGroupDescriptors() {
			lock(this)
				{
				return groupDescriptors.GetDescriptors();
				}
			}

		public IList<IGroupDescriptor> GetRootGroupDescriptors() {
			lock(this)
				{
				// Returns only groups still flagged IsRoot, that is, groups never added to another
				// group through AddSubGroupDescriptor.
				return groupDescriptors.GetRootDescriptors();
				}
			}



		public IList<IParameterDescriptor> GetParameterDescriptors() {
			lock(this)
				{
				return parameterDescriptors.GetDescriptors();
				}
			}

		public IParameterDescriptor GetParameterDescriptor(
		 string parameterId) {
			lock(this)
				{
				return parameterDescriptors.GetDescriptor(parameterId);
				}
			}

		public IList<IExtendedAttributeDescriptor>
		 GetAttributeDescriptors() {
			lock(this)
				{
				return attributeDescriptors.GetDescriptors();
				}
			}

		public IExtendedAttributeDescriptor GetAttributeDescriptor(
		 string attributeId) {
			lock(this)
				{
				return attributeDescriptors.GetDescriptor(attributeId);
				}
			}

		public IList<IAttributeDescriptor> GetPropertyDescriptors() {
			lock(this)
				{
				return propertyDescriptors.GetDescriptors();
				}
			}

		public IAttributeDescriptor GetPropertyDescriptor(
		 string propertyId) {
			lock(this)
				{
				return propertyDescriptors.GetDescriptor(propertyId);
				}
			}

		#endregion


		#region "IPersistent"
		public bool IsPersistent {
			get {
				lock(this)
					{
					return isPersistent;
					}
				}
			}
		#endregion
		
		public void AddPropertyDescriptor(
			 IAttributeDescriptor propertyDescriptor) {
				lock(this)
					{
					propertyDescriptors.AddDescriptor(propertyDescriptor);
					}
				}
		
		public void AddAttributeDescriptor(
			 IExtendedAttributeDescriptor attributeDescriptor) {
				lock(this)
					{
					attributeDescriptors.AddDescriptor(attributeDescriptor);
					}
				}

		public void AddTemplateAttributeDescriptor(
		 IExtendedAttributeDescriptor templateAttributeDescriptor) {
			lock(this)
				{
				// Templates live in their own collection, so a template attribute is found only by
				// GetTemplateAttributeDescriptor, not by GetAttributeDescriptor or
				// GetAttributeDescriptors.
				attributeTemplateDescriptors.AddDescriptor(
				 templateAttributeDescriptor);
				}
			}
		public AttributeDescriptor GetTemplateAttributeDescriptor(
		 string templateAttributeId) {
			lock(this)
			    {
			    // Casts to the concrete type: a template stored as some other
			    // IExtendedAttributeDescriptor implementation makes this throw
			    // InvalidCastException, while a null lookup result casts to null.
			    return
			        (AttributeDescriptor)attributeTemplateDescriptors.GetDescriptor(templateAttributeId);
				}
			}
		public void AddParameterDescriptor(
		 IParameterDescriptor parameterDescriptor) {
			lock(this)
				{
				parameterDescriptors.AddDescriptor(parameterDescriptor);
				}
			}

		public void AddTemplateParameterDescriptor(
		 IParameterDescriptor
		  templateParameterDescriptor) {
			lock(this)
				{
				parameterTemplateDescriptors.AddDescriptor(
				 templateParameterDescriptor);
				}
			}

		public ParameterDescriptor GetTemplateParameterDescriptor(
		 string templateParameterId) {
			lock(this)
				{
				// Same cast rule as for attributes: a stored template must be a
				// ParameterDescriptor, or this throws InvalidCastException.
				return
				    (ParameterDescriptor)parameterTemplateDescriptors.GetDescriptor(templateParameterId);
				}
			}

		public void AddConfigurationDescriptor(
		 IConfigurationDescriptor configurationDescriptor) {
			lock(this)
				{
				configurationDescriptors.AddDescriptor(configurationDescriptor);
				}
			}

		public ConfigurationDescriptor GetTemplateConfigurationDescriptor(
		 string templateConfigurationId) {
			lock(this)
				{
				// Same cast rule: a stored configuration template must be a
				// ConfigurationDescriptor.
				return
				    (ConfigurationDescriptor)
				    configurationTemplateDescriptors.GetDescriptor(
					templateConfigurationId);
				}
			}

		public void AddTemplateConfigurationDescriptor(
		 IConfigurationDescriptor configurationTemplateDescriptor) {
			lock(this)
				{
				configurationTemplateDescriptors.AddDescriptor(
				 configurationTemplateDescriptor);
				}
			}

		public void AddGroupDescriptor(
		 IGroupDescriptor groupDescriptor) {
			lock(this)
				{
				groupDescriptors.AddDescriptor(groupDescriptor);
				}
			}

		public void AddFileDescriptor(FileDescriptor fileDescriptor) {
			lock(this)
				{
				fileDescriptors.Add(fileDescriptor);
				}
			}
		public IList<IFileDescriptor> GetFileDescriptors() {
			lock(this)
				{
				// Hands out the stored collection itself rather than a copy, so later
				// AddFileDescriptor calls show up in it and the lock covers only the handing out.
				return fileDescriptors;
				}
			}
		public GroupDescriptor GetTemplateGroupDescriptor(
		 string templateGroupId) {
			lock(this)
				{
				// The concrete GroupDescriptor returned here has the type the GroupDescriptor
				// constructor takes as its template argument.
				return
				    (GroupDescriptor)
				    groupTemplateDescriptors.GetDescriptor(templateGroupId);
				}
			}

		public void AddTemplateGroupDescriptor(
		 IGroupDescriptor groupTemplateDescriptor) {
			lock(this)
				{
				groupTemplateDescriptors.AddDescriptor(groupTemplateDescriptor);
				}
			}

		public void AddDataType(
		 IDataType dataType) {
			lock(this)
				{
				dataTypes.AddDescriptor(dataType);
				}
			}
		/// <summary>
		/// Each template collection has the same type as its regular counterpart and is filled only
		/// through the matching AddTemplate method.
		/// </summary>
		private readonly AttributeDescriptors  attributeDescriptors=
			new AttributeDescriptors();
		private readonly AttributeDescriptors  attributeTemplateDescriptors=
			new AttributeDescriptors();
		private readonly ConfigurationDescriptors  configurationDescriptors=
			new ConfigurationDescriptors();
		private readonly ConfigurationDescriptors  configurationTemplateDescriptors=
			new ConfigurationDescriptors();
		private readonly DataTypes.DataTypes  dataTypes=
			new DataTypes.DataTypes();
		private readonly Groups.GroupDescriptors  groupDescriptors=
			new Groups.GroupDescriptors();
		private readonly Groups.GroupDescriptors  groupTemplateDescriptors=
			new Groups.GroupDescriptors();
		private readonly ParameterDescriptors  parameterDescriptors=
			new ParameterDescriptors();
		private readonly ParameterDescriptors  parameterTemplateDescriptors=
			new ParameterDescriptors();
		private readonly Properties.PropertyDescriptors  propertyDescriptors=
			new Properties.PropertyDescriptors();
		private readonly File.FileDescriptors fileDescriptors=new File.FileDescriptors();
		private readonly bool isPersistent;
		private readonly bool descriptorReleaseEnabled;
		/// <summary>
		/// Returns the flag given to the three-argument constructor; models built with the
		/// two-argument one report false.
		/// </summary>
		public bool DescriptorReleaseEnabled() {

			#region Method bodies
			return descriptorReleaseEnabled;
			#endregion

			}
		}
	}
