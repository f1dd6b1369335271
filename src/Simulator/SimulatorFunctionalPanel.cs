/*
 * A Windows Forms panel that fills itself with a single model viewer control. The viewer shows the
 * parameters-manager ports the panel receives through SetPropertyValue. BuildLayout marks the
 * panel as displayed and reloads the viewer only when a list has been set and the change flag is
 * raised. A change notification triggers an immediate rebuild only while the panel is displayed;
 * otherwise the reload waits for the next BuildLayout. Unload releases the viewer's ports and
 * drops the list.
 */
namespace Simulator
{
    #region Using directives

    using ArchitectureLayer.Services;
    using GUILibraryInterfaces.BaseClassContainer;
    using GUILibraryInterfaces.FunctionalPanel;
    using ModelViewerControl;
    using ParametersManager.Architecture;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    #endregion

    internal class SimulatorFunctionalPanel : FunctionalPanel
    {
        private ModelViewerControl modelViewerControl;
        private List<IParametersManagerPort> parametersManagerPorts;
        /// <summary>
        /// Starts true so the first BuildLayout after a list is set loads the viewer.
        /// </summary>
        private bool bParametersManagerPortsHasChanged = true;
        /// <summary>
        /// True between BuildLayout and DestroyLayout; it decides whether a change notification
        /// rebuilds immediately.
        /// </summary>
        private bool isDisplayed;

        public SimulatorFunctionalPanel()
        {
            this.InitializeComponent();
            modelViewerControl.Initialize(null);
        }

        private void ParametersManagerPortsHasChanged()
        {
            bParametersManagerPortsHasChanged = true;
            if (isDisplayed)
            {
                this.BuildLayout(null);
            }
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            isDisplayed = true;
            // Without a list nothing loads, and the flag stays raised so a later BuildLayout can
            // load once the list arrives.
            if (parametersManagerPorts != null && this.bParametersManagerPortsHasChanged)
            {
                modelViewerControl.LoadAllPM(parametersManagerPorts);
                bParametersManagerPortsHasChanged = false;
            }
        }

        public override void SetPropertyValue(string propertyName, object propertyValue)
        {
            switch (propertyName)
            {
                case "ParametersManagerPorts":
                    {
                        // Keeps the caller's list reference, so later in-place changes to that
                        // list appear on the next reload.
                        this.parametersManagerPorts = (List<IParametersManagerPort>)propertyValue;
                        break;
                    }
                case "ParametersManagerPortsHasChanged":
                    {
                        this.ParametersManagerPortsHasChanged();
                        break;
                    }
                default:
                    {
                        base.SetPropertyValue(propertyName, propertyValue);
                        break;
                    }
            }
        }

        public override void DestroyLayout()
        {
            base.DestroyLayout();
            isDisplayed = false;
        }

        public override void Unload()
        {
            // Releases the ports loaded into the viewer; the null check covers an unload with no
            // viewer.
            if (modelViewerControl != null)
            {
                modelViewerControl.ReleaseAllPM();
            }
            parametersManagerPorts = null;
            base.Unload();
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            if (this.IsHandleCreated)
            {
                // Defers the base size handling to the message loop; before the handle exists the
                // base handler is not called at all.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    base.OnSizeChanged(e);

                }));
            }
        }

        private void InitializeComponent()
        {
            this.modelViewerControl = new ModelViewerControl();
            this.SuspendLayout();
            // 
            // modelViewerControl
            // 
            this.modelViewerControl.Dock = DockStyle.Fill;
            this.modelViewerControl.Location = new System.Drawing.Point(0, 0);
            this.modelViewerControl.Margin = new Padding(4, 4, 4, 4);
            this.modelViewerControl.Name = "modelViewerControl";
            this.modelViewerControl.Size = new System.Drawing.Size(1165, 622);
            this.modelViewerControl.TabIndex = 0;
            // 
            // SimulatorFunctionalPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.Controls.Add(this.modelViewerControl);
            this.Name = "SimulatorFunctionalPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.Size = new System.Drawing.Size(1165, 622);
            this.ResumeLayout(false);
        }
    }
}
