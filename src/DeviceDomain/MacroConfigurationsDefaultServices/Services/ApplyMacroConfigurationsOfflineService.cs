/*
 * Reads an XML document of macro-configuration groups for a device and applies each selected group
 * to the device's parameter model. DoExecute takes the device, hierarchy and version from
 * positional arguments, fetches the "DeviceParameters" model, opens a reader over the hierarchy
 * with the schema path, and hands it to a MacroConfigurationsXmlLoader. Each loader reads its
 * Group node's label, selected flag and groupId, and registers a provider so nested Group nodes
 * are read by further loaders that share one context. For a selected group found in the model, the
 * loader copies numbered parameters or a whole configuration through the context's shared copier.
 * It then writes numbered trigger values into their target parameters.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using System.Globalization;
using System.Xml;

using Tools.Xml;

using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;

using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;

using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Tools;

namespace DeviceDomain.MacroConfigurationsDefaultServices.Services
{
	#region ApplyMacroConfigurationsOfflineService

	/// <summary>
	/// ApplyMacroConfigurationsOfflineService definition.
	/// </summary>
	[DefaultService( true )]
	public class ApplyMacroConfigurationsOfflineService : SynchronousService
	{
		#region Public Fields

		/// <summary>
		/// ApplyMacroConfigurationsOfflineService Service identifier.
		/// </summary>
		public const string _ServiceId = "ApplyMacroConfigurationsOfflineService";

		#endregion

		#region Private Fields

		/// <summary>
		/// Model name looked up on the device's parameters manager; groups named by groupId are
		/// searched only in this model.
		/// </summary>
		private const string _MacroConfigurationsModelIdParametersManagerName = @"DeviceParameters";
		private const string _MacroConfigurationsXmlNodeName = @"Group";
		private const string _MacroConfigurationsLabelXmlAttributeName = @"label";
		private const string _MacroConfigurationsSelectedXmlAttributeName = @"selected";
		private const string _MacroConfigurationsIdXmlAttributeName = @"groupId";


		// ParametersManager group attribute identifers :
		private const string _MacroConfigurationsSourceConfigurationParametersManagerId = @"MacroConfiguration_SourceConfiguration";
		/// <summary>
		/// The Source/TargetConfiguration group attributes hold element paths that are resolved
		/// with GetElement and must lead to configurations.
		/// </summary>
		private const string _MacroConfigurationsTargetConfigurationParametersManagerId = @"MacroConfiguration_TargetConfiguration";
		/// <summary>
		/// The Source/TargetAttribute group attributes hold the attribute identifiers handed to the
		/// copier as a source-to-target pair.
		/// </summary>
		private const string _MacroConfigurationsSourceAttributeIdParametersManagerId = @"MacroConfiguration_SourceAttribute";
		private const string _MacroConfigurationsTargetAttributeIdParametersManagerId = @"MacroConfiguration_TargetAttribute";

		private const string _MacroConfigurationsCurrentVersion = @"1.0.0.0";

		/// <summary>
		/// Attribute on each trigger parameter that receives the trigger value.
		/// </summary>
		private const string _MacroConfigurationsTriggerTargetAttribute = @"Value";

		/// <summary>
		/// Relative path, turned into an absolute data path by the kernel before it is passed to
		/// the reader factory.
		/// </summary>
		private const string _MacroConfigurationsXsdPath = @".\data\Schemas\DtmFmk\DeviceDomain\SystemDevice\DD.SysDev.SGH.xsd";

		#endregion

		#region ApplyMacroConfigurationsOfflineService members

		#region Enums

		/// <summary>
		/// ApplyMacroConfigurationsOfflineService Service arguments.
		/// </summary>
		public enum ServiceArg
		{
			/// <summary>
			/// Device attribute flag.
			/// </summary>
			Device,

			/// <summary>
			/// Hierarchy attribute flag.
			/// </summary>
			Hierarchy,

			/// <summary>
			/// Version attribute flag.
			/// </summary>
			Version
		}

		#endregion

		#region Constructor

		/// <summary>
		/// To instantiate a <see cref="ApplyMacroConfigurationsOfflineService"/>
		/// </summary>
		/// <param name="serviceOwner"><see cref="IArchitectureElement"/> that owns the service.</param>
		public ApplyMacroConfigurationsOfflineService( IArchitectureElement serviceOwner )
		   : base( ApplyMacroConfigurationsOfflineService._ServiceId, serviceOwner )
		{

		}

		#endregion

		#endregion

		#region Private members

		#region Execute Methods

		#region Service

		private const string _FunctionNameDoExecute = "DoExecute";
		private const string _ErrorMsgBadArgumentsCountForFunction =
			@"{0}-{1} : Bad arguments count : found {2} and should be {3}.";

		/// <summary>
		/// Do execution method.
		/// </summary>
		/// <param name="arguments"><see cref="IService"/> implied execution parameters.</param>
		/// <returns>Service execution result.</returns>
		protected override object[] DoExecute( params object[] arguments )
		{
			// Arguments are positional in ServiceArg order: 0 device, 1 hierarchy, 2 version. A
			// wrong type throws InvalidCastException, and fewer than three arguments throws
			// IndexOutOfRangeException.
			IDeviceBrick device = ( IDeviceBrick ) arguments[ ( int ) ServiceArg.Device ];
			string hierarchy = ( string ) arguments[ ( int ) ServiceArg.Hierarchy ];
			Version version = ( Version ) arguments[ ( int ) ServiceArg.Version ];

			IParametersManagerPort parametersManagerPort = device.ParametersManager;
			// Without a parameters manager or a matching model nothing is read, and the service
			// still returns null.
			if ( parametersManagerPort != null )
			{

				IModel model = parametersManagerPort.GetModel( _MacroConfigurationsModelIdParametersManagerName );
				if ( model != null )
				{
					XmlReader reader = Reading.CreateXmlReader( kernel.FilesManager, hierarchy, false, false, true,
						new string[] { kernel.GetFullAbsoluteDataPath( null, _MacroConfigurationsXsdPath ) } );
					// Moves the reader onto its first node before the loader takes over.
					reader.Read();
					// One context, holding the version, the model and a single copier, is passed
					// to this loader and to every nested loader its provider creates.
					MacroConfigurationsXmlLoader macroConfigurationsXmlLoader = new MacroConfigurationsXmlLoader( new MacroConfigurationsXmlReaderContext( version, model ) );
					macroConfigurationsXmlLoader.Read( reader );
				}
			}

			// Results exist only as changes to the model; the return value is null on every path.
			return null;
		}

		#endregion

		#endregion

		#region Accessors

		#endregion

		#region Xml loading

		private class MacroConfigurationsXmlReaderContext
		{
			private readonly Version version;

			private readonly IModel parametersManagerModel;

			/// <summary>
			/// Created once per context and shared by every loader of a run, which is why each
			/// group resets it before use.
			/// </summary>
			private readonly ParametersManagerElementCopier modelCopier = new ParametersManagerElementCopier();


			public MacroConfigurationsXmlReaderContext(Version myXmlVersion, IModel myModel)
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
			/// Resolves a path against the model with GetChild; callers cast the result and ignore
			/// anything that is not a configuration.
			/// </summary>
			public IElement GetElement(string elementPath)
			{
				return parametersManagerModel.GetChild(elementPath);
			}

		}


		/// <summary>
		/// Reads the label and selected attributes that every Group node carries, for derived
		/// loaders to use in their own ReadRoot.
		/// </summary>
		private class BaseXmlLoader : CustomNodeContextualReader<MacroConfigurationsXmlReaderContext>
		{
			private const string _NodeLabelAttributeName = "label";
			private const string _NodeSelectedAttributeName = "selected";

			private string myLabel;
			private bool isSelected;

			public BaseXmlLoader(string myNodeName, MacroConfigurationsXmlReaderContext myContext)
				: base(myNodeName, myContext)
			{
			}

			#region Accessors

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
			#endregion

			protected override void ReadRoot()
			{
				myLabel = this.GetAttributeValue(_NodeLabelAttributeName);

				// When the attribute is missing or empty, the field is not assigned here. For
				// other text, bool.TryParse stores the parsed value, e.g. "true" or "True" gives
				// true, and any text that isn't a boolean gives false.
				string readingsSelected = this.GetAttributeValue(_NodeSelectedAttributeName);
				if (!string.IsNullOrEmpty(readingsSelected))
				{
					bool.TryParse(readingsSelected, out isSelected);
				}
			}
		}



		/// <summary>
		/// Reader for one Group node. It applies that group and lets its provider read nested Group
		/// children recursively.
		/// </summary>
		private class MacroConfigurationsXmlLoader : BaseXmlLoader
		{
			#region Class MacroConfigurationsXmlLoaderProvider
			/// <summary>
			/// Builds a new MacroConfigurationsXmlLoader with the same context for each child node
			/// it is asked to read.
			/// </summary>
			public class MacroConfigurationsXmlLoaderProvider : ContextualDynamicReaderProviderBase<MacroConfigurationsXmlReaderContext>
			{
				public MacroConfigurationsXmlLoaderProvider(MacroConfigurationsXmlReaderContext loadingContext)
					: base(loadingContext)
				{
					this.AllowPersistentReader = true;
				}
				protected override CustomNodeReader CreateReader()
				{
					return new MacroConfigurationsXmlLoader(base.ReaderContext);
				}
			}
			#endregion

			public const string _NodeName = _MacroConfigurationsXmlNodeName;

			private const string _NodeMacroConfigurationsIdAttributeName = "groupId";

			private readonly MacroConfigurationsXmlLoaderProvider macroConfigurationsXmlLoaderProvider;

			protected const string _ValidVersionNumber = @"1.0.0.0";

			/// <summary>
			/// Gives identifiers such as "Parameter 1", "Parameter 2" for the numbered parameters
			/// to copy.
			/// </summary>
			protected const string macroConfigurationParameterIdFormat = @"Parameter {0}";

			/// <summary>
			/// Trigger n uses "Trigger n" both as its parameter identifier and as the group
			/// attribute holding its value.
			/// </summary>
			protected const string _MacroConfigurationTriggerIdFormat = @"Trigger {0}";

			protected const string _MacroConfigurationTriggerValueFormat = @"Trigger {0}";


			#region Xml load messgaes.
			private const string _ErrorMsgCanNotFindMacroConfigurationsGroup = @"{0}-{1} : can not find the macro configurations group ""{2}"".";

			private const string _ErrorMsgCanNotFindMacroConfigurationElement = @"{0}-{1} : can not find the macro configuration parameter or configuration to copy.";

			protected const string _ErrorMsgVersionValidityError =
			@"{0}-{1} : This printable datas model version is not managed : ""{2}"".";

			private const string _ErrorMsgCanNotFindTriggerValueElement = @"{0}-{1} : can not find the value attribute or trigger ""{2}"".";

			private const string _ErrorMsgCanNoTFindTriggerTargetElement = @"{0}-{1} : can not find the trigger ""{2}"" target attribute ""{3}"" for the group ""{4}"".";
			#endregion


			public MacroConfigurationsXmlLoader(MacroConfigurationsXmlReaderContext myContext)
				: base(_NodeName, myContext)
			{
				// Marks the node as having children and registers a provider that checks node
				// names, so only child nodes named Group are handed to nested loaders.
				this.HasChilds = true;
				macroConfigurationsXmlLoaderProvider = new MacroConfigurationsXmlLoaderProvider(myContext);
				macroConfigurationsXmlLoaderProvider.NodeName = _NodeName;
				macroConfigurationsXmlLoaderProvider.MustCheckNodeName = true;
				this.RegisterChildReader(macroConfigurationsXmlLoaderProvider);
			}

			protected override void ReadRoot()
			{
				// Label and selected must be read first, since IsSelected decides below whether
				// the group is applied.
				base.ReadRoot();
				string macroConfigurationsIdString = this.GetAttributeValue(_NodeMacroConfigurationsIdAttributeName);

				// Without a groupId attribute the group is null and the node changes nothing.
				IGroup groupToMacroConfigure = macroConfigurationsIdString != null ? Context.MyParametersManagerModel.GetGroup(macroConfigurationsIdString) : null;

				// Copying and triggers run only for selected groups that exist in the model.
				if (IsSelected && groupToMacroConfigure != null)
				{
					IAttribute sourceConfigurationAttribute = groupToMacroConfigure.GetAttribute(
					   _MacroConfigurationsSourceAttributeIdParametersManagerId);

					IAttribute targetConfigurationAttribute = groupToMacroConfigure.GetAttribute(
					   _MacroConfigurationsTargetAttributeIdParametersManagerId);

					if (sourceConfigurationAttribute != null && targetConfigurationAttribute != null)
					{
						string sourceConfigurationIndex = sourceConfigurationAttribute.AsString();
						string targetConfigurationAttributeIndex = targetConfigurationAttribute.AsString();
						bool isSourceAttributeMissing = string.IsNullOrEmpty(sourceConfigurationIndex);
						bool isTargetAttributeMissing = string.IsNullOrEmpty(targetConfigurationAttributeIndex);

						if (!isSourceAttributeMissing && !isTargetAttributeMissing)
						{
							// Clears the pair left by the previous group before adding this
							// group's source-to-target attribute pair.
							Context.MyModelCopier.Reset();
							Context.MyModelCopier.AddAttributeToCopy(sourceConfigurationIndex, targetConfigurationAttributeIndex);
							// Scans "Parameter 1", "Parameter 2", and so on, and stops at the
							// first missing number. With parameters 1, 2 and 3 present and 4
							// absent, three copies run; if 2 is absent, only 1 is copied.
							int macroConfigurationsIndex = 1;
							IParameter macroConfigurationsParameter =
							   groupToMacroConfigure.GetParameter(string.Format(CultureInfo.InvariantCulture, macroConfigurationParameterIdFormat, macroConfigurationsIndex));
							if (macroConfigurationsParameter != null)
							{
								do
								{
									// Source and target are the same parameter, so the attribute
									// pair registered above is the only other input that decides
									// what the copier writes.
									Context.MyModelCopier.CopyParameter(macroConfigurationsParameter, macroConfigurationsParameter);
									macroConfigurationsIndex++;
									macroConfigurationsParameter = groupToMacroConfigure.GetParameter(
										string.Format(CultureInfo.InvariantCulture,
										macroConfigurationParameterIdFormat, macroConfigurationsIndex));
								}
								while (macroConfigurationsParameter != null);
							}
							else
							{
								// When no "Parameter 1" exists, the group copies a whole
								// configuration whose source and target paths are stored in two
								// group attributes.
								IExtendedAttribute macroConfigurationsSourceConfigurationAttribute = groupToMacroConfigure.GetAttribute(
								   _MacroConfigurationsSourceConfigurationParametersManagerId);

								IExtendedAttribute macroConfigurationsTargetCOnfigurationAttribute = groupToMacroConfigure.GetAttribute(
								   _MacroConfigurationsTargetConfigurationParametersManagerId);

								if (macroConfigurationsSourceConfigurationAttribute != null && macroConfigurationsTargetCOnfigurationAttribute != null)
								{
									IConfiguration sourceConfiguration = Context.GetElement(macroConfigurationsSourceConfigurationAttribute.AsString()) as IConfiguration;

									IConfiguration targetConfiguration = Context.GetElement(macroConfigurationsTargetCOnfigurationAttribute.AsString()) as IConfiguration;
									// Paths that don't resolve, or that lead to elements other
									// than configurations, skip the copy without error.
									if (sourceConfiguration != null && targetConfiguration != null)
									{
										Context.MyModelCopier.CopyConfiguration(sourceConfiguration, targetConfiguration);
									}
								}
							}
						}
					}
					// Triggers are applied to every selected group, whichever copy branch ran and
					// even when the source or target attribute was missing.
					int triggerNumber = 1;
					string triggerIdString = string.Format(CultureInfo.InvariantCulture, _MacroConfigurationTriggerIdFormat, triggerNumber);
					IParameter triggerParameter = groupToMacroConfigure.GetParameter(triggerIdString);
					// Walks "Trigger 1", "Trigger 2", and so on, until the first number with no
					// parameter.
					while (triggerParameter != null)
					{
						IAttribute triggerValueAttribute = groupToMacroConfigure.GetAttribute(
							string.Format(CultureInfo.InvariantCulture, _MacroConfigurationTriggerValueFormat, triggerNumber));
						// A trigger without a value attribute, or whose parameter lacks a Value
						// attribute, is skipped, and the scan still moves to the next number.
						if (triggerValueAttribute != null)
						{
							string triggerValue = triggerValueAttribute.AsString();
							IAttribute triggerTargetAttribute = triggerParameter.GetAttribute(_MacroConfigurationsTriggerTargetAttribute);
							if (triggerTargetAttribute != null)
							{
								// Writes the value as text into the trigger parameter, passing
								// this loader as the source of the change.
								triggerTargetAttribute.ChangeFromString(this, triggerValue);
							}
						}
						triggerNumber++;
						triggerIdString = string.Format(CultureInfo.InvariantCulture, _MacroConfigurationTriggerIdFormat, triggerNumber);
						triggerParameter = groupToMacroConfigure.GetParameter(triggerIdString);
					}
				}
			}
		}

		#endregion

		#endregion


	}

	#endregion

}
