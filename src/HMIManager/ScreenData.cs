/*
 * Holds one HMI panel instance: where it comes from (owner module, id, assembly, type name,
 * configuration), its panel container, presenter and manager, plus lists of users and referenced
 * panels. As an IUIHandler it binds widget properties to attribute paths in both directions.
 * CreateWidgetPropertyLink records a binding. OnWidgetPropertyChanged pushes a widget value to the
 * presenter, and LinkedDataHasChanged pushes a value back to every widget bound to that path.
 * Widget actions and bin path requests go to the manager. Release detaches and unloads the panel
 * and drops the manager, while Dispose disposes the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.XPath;

using HMIManager.Manager;

using GUILibraryInterfaces.LinkerWidgetToPM;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.FieldEditor;
using GUILibraryInterfaces.FunctionalPanel;

using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.Architecture;

namespace HMIManager
{
	#region FunctionalProperties

	/// <summary>
	/// A named value plus the flag given as checkIfPropertySupported, kept in lists grouped by
	/// string key in ScreenData's functional property map; only Name can be changed after
	/// construction.
	/// </summary>
	public struct FunctionalProperty
	{
		#region Attributes

		public string			Name;
		public readonly object	Value;
		public readonly bool	CheckProperty;

		#endregion

		#region Constructor

		public FunctionalProperty(string propertyName, object propertyValue, bool checkIfPropertySupported)
		{
			this.Name = propertyName;
			this.Value = propertyValue;
			this.CheckProperty = checkIfPropertySupported;
		}

		#endregion
	}

	#endregion

	public class ScreenData : IUIHandler
	{
		#region Variables

		private readonly bool						isMultiProcSupporterd;
		private readonly string						ownerUIModule;
		private readonly string						id;
		private readonly string						assembly;
		private PanelContainer						panel;
		private readonly string						panelType;
		private IHMIPresenter						hmiPresenter;
		private readonly List<string>				usersList;
		private readonly Dictionary<ReferencedPanelContainer, ScreenData> referencedPanelsList;
		private readonly ScreenData					originalPanel;
		private IHMIManager							hmiManager;
		private readonly bool						isDialogBox;
		private readonly string						configurationData;
		private readonly Dictionary<string, List<FunctionalProperty>>	functionnalPropertiesList;
		private readonly Dictionary<WidgetProperty, string>				PSPropertiesList;

		#endregion

		public const string VIRTUAL_REFERENCED_ROOT_PANEL = "VIRTUAL_REFERENCED_ROOT_PANEL";
        public const string VIRTUAL_CHILD_REFERENCED_PANEL = "VIRTUAL_CHILD_REFERENCED_PANEL";


		#region Properties

		public int UsersListCount
		{
			get
			{
				return usersList.Count;
			}
		}

		/// <summary>
		/// Each user is stored as owner and panel id joined by '|', e.g. "ModA" and "P1" become
		/// "ModA|P1". Duplicates are kept, so adding twice needs two removals before UsersListCount
		/// drops back.
		/// </summary>
		public void AddUser(string uiOwner, string panelId)
		{
			usersList.Add(uiOwner + "|" + panelId);
		}

		/// <summary>
		/// List.Remove drops only the first matching entry and returns false when none matches.
		/// </summary>
		public bool RemoveUser(string uiOwner, string panelId)
		{
			return usersList.Remove(uiOwner + "|" + panelId);
		}

		public string OwnerUIModule
		{
			get
			{
				return this.ownerUIModule;
			}
		}

		public bool MultiProcSupported
		{
			get
			{
				return this.isMultiProcSupporterd;
			}
		}

		public bool InstanceIsUsed
		{
			get;
			set;
		}

		public Dictionary<ReferencedPanelContainer, ScreenData> ReferencedPanelsList
		{
			get
			{
				return this.referencedPanelsList;
			}
		}

		/// <summary>
		/// Returns the live dictionary rather than a copy, so callers fill it directly; Release
		/// clears it.
		/// </summary>
		public Dictionary<string, List<FunctionalProperty>> GetFunctionnalProperties()
		{
			return this.functionnalPropertiesList;
		}

		public Dictionary<WidgetProperty, string> GetPSProperties()
		{
			return this.PSPropertiesList;
		}

		public string Id
		{
			get
			{
				return this.id;
			}
		}

		public string Assembly
		{
			get
			{
				return this.assembly;
			}
		}

		public string FullTypeName
		{
			get
			{
				return this.panelType;
			}
		}

		public IHMIPresenter Presenter
		{
			get
			{
				return this.hmiPresenter;
			}
			set
			{
				this.hmiPresenter	= value;
			}
		}
		
		public string Configuration
		{
			get
			{
				return this.configurationData;
			}
		}

		public PanelContainer Panel
		{
			get
			{
				return this.panel;
			}

			set
			{
				this.panel = value;
			}
		}

		public ScreenData OriginalPanel
		{
			get
			{
				return this.originalPanel;
			}
		}

		public bool IsDialogBox
		{
			get
			{
				return this.isDialogBox;
			}
		}

		public bool IsEnabled
		{
			get;
			set;
		}

		public bool Visible
		{
			get;
			set;
		}

		public bool IsLinked
		{
			get;
			set;
		}

		public bool AllowModification
		{
			get;
			set;
		}

		#endregion

		#region Constructor

		/// <summary>
		/// originalPanelUseToClone is kept as OriginalPanel. InstanceIsUsed and IsLinked always
		/// start false, whatever the other arguments.
		/// </summary>
		public ScreenData(string ownerModule, string panelId, bool multiProcSupported, string assemblyName, string fullNameType, bool dialogBox, bool isEnabled, bool visible, bool allowModification, 
						   string configuration, PanelContainer panelInstance, ScreenData originalPanelUseToClone, IHMIManager uiManager)
		{
			this.InstanceIsUsed = false;

			this.isMultiProcSupporterd = multiProcSupported;
			this.ownerUIModule = ownerModule;
			this.id = panelId;
			this.assembly = assemblyName;
			this.panelType = fullNameType;
			this.configurationData = configuration;

			this.usersList = new List<string>();
			this.referencedPanelsList = new Dictionary<ReferencedPanelContainer, ScreenData > ();
			this.panel = panelInstance;
			this.isDialogBox = dialogBox;
			this.originalPanel = originalPanelUseToClone;
			this.hmiManager = uiManager;
			this.functionnalPropertiesList = new Dictionary<string, List<FunctionalProperty>>();
			this.PSPropertiesList = new Dictionary < WidgetProperty, string > ();
			this.IsEnabled = isEnabled;
			this.Visible = visible;
			this.AllowModification = allowModification;
			this.IsLinked = false;
		}

		#endregion

		#region Methods

		public void Release()
		{
			if (this.panel != null)
			{
				// The panel is cut from its parent control before unloading, so the parent no
				// longer holds it.
				this.panel.Parent = null;
				this.panel.Unload();

				FunctionalPanel functionalPanel = this.panel as FunctionalPanel;

				if (functionalPanel != null)
				{
					if (functionalPanel.GUITool != null)
					{
						// A functional panel also has its GUI tool cleared. The widget links and
						// the user list are left as they are.
						functionalPanel.SetGUITool(null);
					}
				}
			}

			this.functionnalPropertiesList.Clear();
			this.hmiManager = null;
		}

		public void Dispose()
		{
			if (this.panel != null)
			{
				this.panel.Dispose();
			}
		}
		#endregion

		#region IUIHandler Members

		public void CreateWidgetPropertyLink(WidgetProperty widgetProperty, string attributePath)
		{
			// Dictionary.Add throws ArgumentException if the same widget property is linked a
			// second time.
			PSPropertiesList.Add(widgetProperty, attributePath);
		}

		public void OnWidgetPropertyChanged(IWidgetControl widget, string propertyName)
		{
			try
			{
				object value = widget.GetPropertyValue(propertyName);
				// The attribute path is read from the widget's own attribute list, not from
				// PSPropertiesList. An unknown property name throws KeyNotFoundException, which
				// the catch below rewraps.
				string attributePath = widget.GetAttributesPropertiesList()[propertyName].AttributeName;

				hmiPresenter.SetPSProperty(attributePath, value);
			}
			catch(Exception e)
			{
				// %1 becomes the property name and %2 the caught message. The caught exception is
				// not attached as the inner exception, so only its message survives.
				throw new Exception("Error while affectation of the property :  widgetProperty %1 => %2".Replace("%1", propertyName).Replace("%2", e.Message));
			}
		}

		public void LinkedDataHasChanged(string attributePath, object propertyvalue)
		{
			// Every binding is scanned, so one attribute path can update several widgets. Paths
			// match by exact string equality.
			foreach (KeyValuePair < WidgetProperty, string > PSProperty in this.PSPropertiesList)
			{
				if (PSProperty.Value == attributePath)
				{
					string propertyName = PSProperty.Key.PropertyName;

					PSProperty.Key.Widget.SetPropertyValue(propertyName, propertyvalue);
					
				}
			}
		}

		public void OnWidgetAction(IActionsControl widget, string eventName, ActionProperty action)
		{
			// Goes through hmiManager, which Release sets to null, so actions are only forwarded
			// while the manager is still attached.
			hmiManager.ExecuteAction(widget, eventName, action);
		}

		public object GetFullAbsoluteBinPath()
		{
			// Also relies on hmiManager, and returns the manager's result unchanged as an object.
			return hmiManager.GetFullAbsoluteBinPath();
		}

		#endregion
	}
}
