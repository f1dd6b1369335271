/*
 * Lays out a panel holding a referenced description panel and two zoomed logo images, binding both
 * image file paths and the panel back color to attribute names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GUILibrary.Controls.WindowsForms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GeneratedPanels;

namespace GeneratedPanels
{
    public class DeviceView_IdentificationPanel: PanelContainer
    {
        private ReferencedPanelContainer referencedPanelContainer1;
        private PSImage psManufacturerLogo ;
        private PSImage psDeviceLogo     ;

        public DeviceView_IdentificationPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Layout stays suspended until all resources and bindings are applied, then resumes once
        /// without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceView_IdentificationPanel));
        
            this.referencedPanelContainer1 = new GUILibraryInterfaces.BaseClassContainer.ReferencedPanelContainer();
            this.psManufacturerLogo = new GUILibrary.Controls.WindowsForms.PSImage();
            this.psDeviceLogo = new GUILibrary.Controls.WindowsForms.PSImage();
            this.SuspendLayout();
            // 
            // referencedPanelContainer1
            // 
            resources.ApplyResources(this.referencedPanelContainer1, "referencedPanelContainer1");
            this.referencedPanelContainer1.PSReferencedPanelId.identifierPanel = "DeviceView.IdentificationPanel.Description";
            // 
            // psManufacturerLogo
            // 
            resources.ApplyResources(this.psManufacturerLogo, "psManufacturerLogo");
            this.psManufacturerLogo.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.psManufacturerLogo.Name = "psManufacturerLogo";
            this.psManufacturerLogo.PropertyObjectType = null;
            this.psManufacturerLogo.PSImageFilePath.AttributeName = "{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL" +
                "#LocalizableDatas|CFG#DeviceView.IdentificationPanel|ATB#identificationPanel.ma" +
                "nufacturerLogo.bitmapPath";
            this.psManufacturerLogo.PSImageFilePath.AttributeType = "String";
            this.psManufacturerLogo.PSImageFilePath.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            this.psManufacturerLogo.PSTooltipText.AttributeName = null;
            this.psManufacturerLogo.PSTooltipText.AttributeType = "String";
            this.psManufacturerLogo.PSTooltipText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            // 
            // psDeviceLogo
            // 
            resources.ApplyResources(this.psDeviceLogo, "psDeviceLogo");
            this.psDeviceLogo.ImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.psDeviceLogo.Name = "psDeviceLogo";
            this.psDeviceLogo.PropertyObjectType = null;
            this.psDeviceLogo.PSImageFilePath.AttributeName = "{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL" +
                "#LocalizableDatas|CFG#DeviceView.IdentificationPanel|ATB#identificationPanel.de" +
                "viceLogo.bitmapPath";
            this.psDeviceLogo.PSImageFilePath.AttributeType = "String";
            this.psDeviceLogo.PSImageFilePath.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            this.psDeviceLogo.PSTooltipText.AttributeName = null;
            this.psDeviceLogo.PSTooltipText.AttributeType = "String";
            this.psDeviceLogo.PSTooltipText.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            // 
            // DeviceView_IdentificationPanel
            // 
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.referencedPanelContainer1);
            this.Controls.Add(this.psManufacturerLogo);
            this.Controls.Add(this.psDeviceLogo);
            resources.ApplyResources(this, "$this");
            this.MinimumSize = new System.Drawing.Size(400, 50);
            this.Name = "DeviceView_IdentificationPanel";
            this.PSBackColor.AttributeName = "{domainId}#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel|MDL" +
                "#LocalizableDatas|CFG#DeviceView.IdentificationPanel|ATB#identificationPanel.ba" +
                "ckColor";
            this.PSBackColor.AttributeType = null;
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            this.PSVisible.AttributeName = null;
            this.PSVisible.AttributeType = null;
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            this.PSWidgetIdentifer.AttributeName = null;
            this.PSWidgetIdentifer.AttributeType = null;
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Unspecified;
            this.ResumeLayout(false);
        }
    }

}
