/*
 * Builds a panel of two labels whose text, like the panel's back colour, is bound through
 * attribute paths to identification data, with the remaining properties applied from the class's
 * resources.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using GUILibrary.Controls.WindowsForms;
using GUILibrary;
using System.Xml.Serialization;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.Common.PropertyModel;
using System.Resources;

namespace GeneratedPanels
{
	public class DeviceView_IdentificationPanel_Description : PanelContainer
	{
		#region Constructeurs

		public DeviceView_IdentificationPanel_Description()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Suspends layout until both labels are configured and added, then lays out once.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceView_IdentificationPanel_Description));
			psDeviceReference = new GUILibrary.Controls.WindowsForms.PSLabel();
            psDeviceType = new GUILibrary.Controls.WindowsForms.PSLabel();			
			SuspendLayout();
			// 
			// psDeviceReference
			// 
			resources.ApplyResources(psDeviceReference, "psDeviceReference");
			psDeviceReference.Name = "psDeviceReference";
			psDeviceReference.PSText.AttributeName = @"{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.IdentificationPanel|ATB#identificationPanel.deviceReference";
			psDeviceReference.PSText.AttributeType = "String";
			psDeviceReference.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			psDeviceReference.PropertyObjectType = null;
			psDeviceReference.UseCompatibleTextRendering = true;
			// 
			// psDeviceType
			// 
			resources.ApplyResources(psDeviceType, "psDeviceType");
			psDeviceType.Name = "psDeviceType";
			psDeviceType.PSText.AttributeName = @"{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.IdentificationPanel|ATB#identificationPanel.deviceType";
			psDeviceType.PSText.AttributeType = "String";
			psDeviceType.PSText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			psDeviceType.PropertyObjectType = null;
			psDeviceType.UseCompatibleTextRendering = true;
			// 
			// this
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(psDeviceReference);
			Controls.Add(psDeviceType);
			this.ForeColor = System.Drawing.Color.White;
			Name = "DeviceView_IdentificationPanel_Description";
			PSBackColor.AttributeName = @"{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.IdentificationPanel|ATB#identificationPanel.backColor";
			PSBackColor.AttributeType = null;
			PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			PSVisible.AttributeName = null;
			PSVisible.AttributeType = null;
			PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			this.PSWidgetIdentifer.AttributeName = null;
			this.PSWidgetIdentifer.AttributeType = null;
			this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
		#region labelDeclarations

		private GUILibrary.Controls.WindowsForms.PSLabel psDeviceReference;
		private GUILibrary.Controls.WindowsForms.PSLabel psDeviceType;

		#endregion
	}
}
