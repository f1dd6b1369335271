/*
 * Lays out a fixed-size light-grey panel and lazily creates one SketchViewBasePresenter bound to
 * itself, returning that same cached presenter on every later call.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace HMIDeviceLibrary.SketchView
{
    /// <summary>
    /// Base class for all device sketchView.
    /// </summary>
    public class SketchViewBase : FunctionalPanel
    {
        private IContainer components;

        /// <summary>
        /// Subclasses can set this first, and CreateHMIPresenter then returns their presenter
        /// unchanged.
        /// </summary>
        protected SketchViewBasePresenter SketchViewPresenter { set; get; }

        public SketchViewBase()
        {
            InitializeComponent();
        }

        public override HMIPresenter CreateHMIPresenter(string id)
        {
            // Only the first call's id is used; later ids are ignored.
            if (SketchViewPresenter == null)
            {
                SketchViewPresenter = new SketchViewBasePresenter(id, this);
            }

            return SketchViewPresenter;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null unless other code
            // sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SketchViewBase
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.FromArgb(247, 247, 247);
            this.Name = "SketchViewBase";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.Size = new Size(855, 555);
            this.ResumeLayout(false);
        }
    }
}
