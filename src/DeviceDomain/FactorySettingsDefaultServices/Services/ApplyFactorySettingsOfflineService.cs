/*
 * Applies the selected factory-setting groups listed in an XML file to a device's
 * "DeviceParameters" model. DoExecute opens a reader on the hierarchy file, passing the schema
 * path, and hands it to a FactorySettingsXmlLoader. For each Group element, the loader reads its
 * label and selected flag and looks up the model group named by groupId. For a selected group it
 * copies parameters or a configuration and writes trigger values. Nested Group elements get their
 * own loader through a provider, and every loader shares one context, so the model and a single
 * copier are shared across the whole read.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Tools;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Globalization;
using System.Xml;
using Tools.Xml;

namespace DeviceDomain.FactorySettingsDefaultServices.Services
{
	/// <summary>
	/// Synchronous service whose arguments are positional, in ServiceArg order; it returns null and
	/// does nothing when the device has no parameters manager or no "DeviceParameters" model.
	/// </summary>
	[DefaultService(true)]
	public class ApplyFactorySettingsOfflineService : SynchronousService
	{
		/// <summary>
		/// Public so that ApplyFactorySettingsService can run this service by its id.
		/// </summary>
		public const string _ServiceId = "ApplyFactorySettingsOfflineService";

		private const string _FactorySettingsModelIdParametersManagerName = "DeviceParameters";
		private const string _FactorySettingsXmlNodeName = "Group";
		private const string _FactorySettingsLabelXmlAttributeName = "label";
		private const string _FactorySettingsSelectedXmlAttributeName = "selected";
		private const string _FactorySettingsIdXmlAttributeName = "groupId";

		/// <summary>
		/// Names of attributes read from a model group, not from the XML; they hold the element
		/// paths of the source and target configurations, used only when the group has no
		/// "Parameter 1".
		/// </summary>
		private const string _FactorySettingsSourceConfigurationParametersManagerId = "FactorySetting_SourceConfiguration";
		private const string _FactorySettingsTargetConfigurationParametersManagerId = "FactorySetting_TargetConfiguration";

		/// <summary>
		/// The source/target values are handed to the copier as an attribute pair; the exclusion
		/// attribute names a subgroup of the "FactorySettingExclusionGroups" model group.
		/// </summary>
		private const string _FactorySettingsSourceAttributeIdParametersManagerId = "FactorySetting_SourceAttribute";
		private const string _FactorySettingsTargetAttributeIdParametersManagerId = "FactorySetting_TargetAttribute";
		private const string _FactorySettingsExcludeGroupIdParametersManagerId = "FactorySettingExclusionGroups";
		private const string _FactorySettingsExcludeAttributeIdParametersManagerId = "FactorySetting_ExclusionGroup";

		private const string _FactorySettingsCurrentVersion = "1.0.0.0";

		#region ServiceMethodName
		private const string _FunctionNameDoExecute = "DoExecute";
		#endregion

		#region ServiceMethodArgs
		/// <summary>
		/// Each member's value is the index of that argument in the DoExecute arguments array.
		/// </summary>
		public enum ServiceArg
		{
			Device,
			Hierarchy,
			Version
		}
		private const string _FactorySettingsXsdPath = ".\\data\\Schemas\\DtmFmk\\DeviceDomain\\SystemDevice\\DD.SysDev.SGH.xsd";
		#endregion

		private const string _ErrorMsgBadArgumentsCountForFunction = "{0}-{1} : Bad arguments count : found {2} and should be {3}.";

		public ApplyFactorySettingsOfflineService(IArchitectureElement serviceOwner)
			: base(_ServiceId, serviceOwner)
		{
		}

		/// <summary>
		/// Casts the arguments by ServiceArg position, so a wrong order or type throws
		/// InvalidCastException; the work happens as a side effect on the model.
		/// </summary>
		protected override object[] DoExecute(params object[] arguments)
		{
			IDeviceBrick device = (IDeviceBrick)arguments[(int)ServiceArg.Device];
			string hierarchy = (string)arguments[(int)ServiceArg.Hierarchy];
			Version version = (Version)arguments[(int)ServiceArg.Version];

			IParametersManagerPort factorySettingsParametersManagerPort = device.ParametersManager;
			if (factorySettingsParametersManagerPort != null)
			{
				IModel factorySettingsModel = factorySettingsParametersManagerPort.GetModel(_FactorySettingsModelIdParametersManagerName);
				if (factorySettingsModel != null)
				{
					// The hierarchy argument is the file the reader opens, and the schema path is
					// resolved against the kernel's data directory.
					XmlReader reader = Tools.Xml.Reading.CreateXmlReader(kernel.FilesManager, hierarchy, false, false, true, new string[] { kernel.GetFullAbsoluteDataPath(null, _FactorySettingsXsdPath) });
					// Moves the reader off its initial state onto the first node before the loader
					// reads it.
					reader.Read();
					new FactorySettingsXmlLoader(new FactorySettingsXmlReaderContext(version, factorySettingsModel)).Read(reader);
				}
			}
			return null;
		}

		/// <summary>
		/// One instance is built per DoExecute call and passed to every loader, nested ones
		/// included, so all groups write into the same model through the same copier.
		/// </summary>
		private class FactorySettingsXmlReaderContext
		{
			private Version version;
			private readonly IModel parametersManagerModel;
			private readonly ParametersManagerElementCopier modelCopier = new ParametersManagerElementCopier();

			public FactorySettingsXmlReaderContext(Version myXmlVersion, IModel myModel)
			{
				version = myXmlVersion;
				parametersManagerModel = myModel;
			}

			public Version XmlVersion
			{
				get
				{
					return version;
				}
			}

			public ParametersManagerElementCopier MyModelCopier
			{
				get
				{
					return modelCopier;
				}
			}

			public IModel MyParametersManagerModel
			{
				get
				{
					return parametersManagerModel;
				}
			}

			/// <summary>
			/// Resolves a path taken from a model attribute as a child of the model; callers cast
			/// the result and ignore anything that is not an IConfiguration.
			/// </summary>
			public IElement GetElement(string elementPath)
			{
				return parametersManagerModel.GetChild(elementPath);
			}
		}

		/// <summary>
		/// Reads the label and selected attributes common to every Group element before subclasses
		/// act on them.
		/// </summary>
		private class BaseXmlLoader : CustomNodeContextualReader<FactorySettingsXmlReaderContext>
		{
			private const string _NodeLabelAttributeName = "label";
			private const string _NodeSelectedAttributeName = "selected";

			private string myLabel;
			private bool isSelected;

			public BaseXmlLoader(string myNodeName, FactorySettingsXmlReaderContext myContext)
				: base(myNodeName, myContext)
			{
			}

			protected string MyLabel
			{
				get
				{
					return myLabel;
				}
			}

			protected bool IsSelected
			{
				get
				{
					return isSelected;
				}
			}

			/// <summary>
			/// A missing or empty selected attribute leaves isSelected false. Text that
			/// bool.TryParse rejects, such as "yes", also sets it false, so only "true" in any
			/// letter case selects a group.
			/// </summary>
			protected override void ReadRoot()
			{
				myLabel = GetAttributeValue(_FactorySettingsLabelXmlAttributeName);
				string isSelected = GetAttributeValue(_FactorySettingsSelectedXmlAttributeName);
				if (!String.IsNullOrEmpty(isSelected))
				{
					bool.TryParse(isSelected, out this.isSelected);
				}
			}
		}

		private class FactorySettingsXmlLoader : BaseXmlLoader
		{
			#region XmlArgs
			public const string _NodeName = _FactorySettingsXmlNodeName;
			private const string _NodeFactorySettingsIdAttributeName = _FactorySettingsIdXmlAttributeName;
			#endregion

			/// <summary>
			/// Builds a new FactorySettingsXmlLoader, with the same context, for each child Group
			/// node, which lets nested groups be handled recursively.
			/// </summary>
			public class FactorySettingsXmlLoaderProvider : ContextualDynamicReaderProviderBase<FactorySettingsXmlReaderContext>
			{
				public FactorySettingsXmlLoaderProvider(FactorySettingsXmlReaderContext loadingContext)
					: base(loadingContext)
				{
					base.AllowPersistentReader = true;
				}

				protected override CustomNodeReader CreateReader()
				{
					return new FactorySettingsXmlLoader(ReaderContext);
				}
			}

			private readonly FactorySettingsXmlLoaderProvider factorySettingsXmlLoaderProvider;

			protected const string _ValidVersionNumber = _FactorySettingsCurrentVersion;
			protected const string _FactorySettingParameterIdFormat = "Parameter {0}";
			protected const string _FactorySettingTriggerIdFormat = "Trigger {0}";
			protected const string _FactorySettingTriggerValueFormat = "Trigger {0}";

			private const string _FactorySettingsTriggerTargetAttribute = "Value";

			private const string _ErrorMsgCanNotFindFactorySettingsGroup = "{0}-{1} : can not find the factory settings group \"{2}\".";
			private const string _ErrorMsgCanNotFindFactorySettingElement = "{0}-{1} : can not find the factory setting parameter or configuration to copy.";
			protected const string _ErrorMsgVersionValidityError = "{0}-{1} : This printable datas model version is not managed : \"{2}\".";
			private const string _ErrorMsgCanNotFindTriggerValueElement = "{0}-{1} : can not find the value attribute or trigger \"{2}\".";
			private const string _ErrorMsgCanNoTFindTriggerTargetElement = "{0}-{1} : can not find the trigger \"{2}\" target attribute \"{3}\" for the group \"{4}\".";

			/// <summary>
			/// Marks the node as having children and registers the provider, which only accepts
			/// children named Group.
			/// </summary>
			public FactorySettingsXmlLoader(FactorySettingsXmlReaderContext myContext)
				: base(_NodeName, myContext)
			{
				this.HasChilds = true;
				factorySettingsXmlLoaderProvider = new FactorySettingsXmlLoaderProvider(myContext);
				factorySettingsXmlLoaderProvider.NodeName = _NodeName;
				factorySettingsXmlLoaderProvider.MustCheckNodeName = true;
				RegisterChildReader(factorySettingsXmlLoaderProvider);
			}

			/// <summary>
			/// Nothing is applied unless the group is selected and its groupId names an existing
			/// model group.
			/// </summary>
			protected override void ReadRoot()
			{
				base.ReadRoot();

				string factorySettingId = GetAttributeValue(_NodeFactorySettingsIdAttributeName);

				IGroup factorySettingGroup = factorySettingId != null ? Context.MyParametersManagerModel.GetGroup(factorySettingId) : null;
				if (IsSelected && factorySettingGroup != null)
				{
					IAttribute sourceAttributeId = factorySettingGroup.GetAttribute(_FactorySettingsSourceAttributeIdParametersManagerId);
					IAttribute targetAttributeId = factorySettingGroup.GetAttribute(_FactorySettingsTargetAttributeIdParametersManagerId);

					// The shared copier is reset before this group's exclusion and attribute pair
					// are set, so the group does not reuse state configured by an earlier group.
					Context.MyModelCopier.Reset();

					IAttribute excludeGroupAttribute = factorySettingGroup.GetAttribute(_FactorySettingsExcludeAttributeIdParametersManagerId);
					// The exclusion is only set when the attribute, the exclusion parent group and
					// the named subgroup all exist; otherwise the copier runs without one.
					if (excludeGroupAttribute != null)
					{
						string excludedGroupValue = excludeGroupAttribute.AsString();
						IGroup groupWithExludes = Context.MyParametersManagerModel.GetGroup(_FactorySettingsExcludeGroupIdParametersManagerId);
						if (groupWithExludes != null)
						{
							IGroup groupToExclude = groupWithExludes.GetSubgroup(excludedGroupValue);
							if (groupToExclude != null)
							{
								Context.MyModelCopier.groupToExclude = groupToExclude;
							}
						}

					}

					if (sourceAttributeId != null && targetAttributeId != null)
					{
						string sourceValue = sourceAttributeId.AsString();
						string targetValue = targetAttributeId.AsString();
						// Both names must be non-empty or nothing is copied, but triggers below
						// still run.
						if (!String.IsNullOrEmpty(sourceValue) && !String.IsNullOrEmpty(targetValue))
						{
							Context.MyModelCopier.AddAttributeToCopy(sourceValue, targetValue);

							// copy parameter(s)
							int parameterIndex = 1;
							// Parameters are looked up as a contiguous run starting at 1. With
							// "Parameter 1", "Parameter 2" and "Parameter 3" present, three are
							// copied; if "Parameter 2" is missing, only the first is copied, even
							// when "Parameter 3" exists.
							IParameter factorySettingParameter = factorySettingGroup.GetParameter(String.Format(CultureInfo.InvariantCulture, _FactorySettingParameterIdFormat, parameterIndex));
							if (factorySettingParameter != null)
							{
								do
								{
									Context.MyModelCopier.CopyParameter(factorySettingParameter, factorySettingParameter);
									parameterIndex++;
									factorySettingParameter = factorySettingGroup.GetParameter(String.Format(CultureInfo.InvariantCulture, _FactorySettingParameterIdFormat, parameterIndex));
								} while (factorySettingParameter != null);
							}
							else
							// copy configuration
							{
								// Reached only when the group has no "Parameter 1"; both paths
								// must resolve to configurations for the copy to happen.
								IExtendedAttribute sourceConfigurationAttributeId = factorySettingGroup.GetAttribute(_FactorySettingsSourceConfigurationParametersManagerId);
								IExtendedAttribute targetConfigurationAttributeId = factorySettingGroup.GetAttribute(_FactorySettingsTargetConfigurationParametersManagerId);
								if (sourceConfigurationAttributeId != null && targetConfigurationAttributeId != null)
								{
									IConfiguration sourceConfiguration = Context.GetElement(sourceConfigurationAttributeId.AsString()) as IConfiguration;
									IConfiguration targetConfiguration = Context.GetElement(targetConfigurationAttributeId.AsString()) as IConfiguration;

									if (sourceConfiguration != null && targetConfiguration != null)
									{
										Context.MyModelCopier.CopyConfiguration(sourceConfiguration, targetConfiguration);
									}
								}
							}
						}
					}
					// copy triggers
					int triggerIndex = 1;

					// Trigger N pairs the group parameter "Trigger N" with the group attribute of
					// the same name. For example, if attribute "Trigger 1" holds "5", then "5" is
					// written to the "Value" attribute of parameter "Trigger 1". The loop stops at
					// the first missing trigger parameter.
					string triggerId = String.Format(CultureInfo.InvariantCulture, _FactorySettingTriggerIdFormat, triggerIndex);
					IParameter triggerParameter = factorySettingGroup.GetParameter(triggerId);
					while (triggerParameter != null)
					{
						IAttribute triggerIndexAttribute = factorySettingGroup.GetAttribute(String.Format(CultureInfo.InvariantCulture, _FactorySettingTriggerValueFormat, triggerIndex));
						if (triggerIndexAttribute != null)
						{
							string triggerIndexValue = triggerIndexAttribute.AsString();

							IAttribute targetValueAttribute = triggerParameter.GetAttribute(_FactorySettingsTriggerTargetAttribute);
							if (targetValueAttribute != null)
							{
								// The loader is passed as the originator of the change.
								targetValueAttribute.ChangeFromString(this, triggerIndexValue);
							}
						}
						triggerIndex++;
						triggerId = String.Format(CultureInfo.InvariantCulture, _FactorySettingTriggerIdFormat, triggerIndex);
						triggerParameter = factorySettingGroup.GetParameter(triggerId);
					}
				}
			}
		}
	}
}
