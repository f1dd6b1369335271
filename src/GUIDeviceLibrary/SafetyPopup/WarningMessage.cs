/*
 * Shows a danger warning with a red banner and header, body, failure and footer texts taken from
 * the library's resources, which are reloaded on culture change. The cancel button stores CANCEL
 * in Result[0] and closes the dialog, and Alt+F stores OK and closes it, so Result needs at least
 * one slot.
 */
namespace GUIDeviceLibrary.SafetyPopup
{
  using System.Windows.Forms;
  using System.ComponentModel;
  using GUILibraryInterfaces.DialogBox;
  using GUIDeviceLibrary.Properties;

  public class WarningMessage : PSDialogBoxGeneric
  {
    /// <summary>
    /// Controls must exist before SetMessageStrings runs, because it writes to the labels.
    /// </summary>
    public WarningMessage()
    {
      this.InitializeComponent();
      this.SetMessageStrings();
    }

    IContainer components;
    System.Windows.Forms.Label lblMessageHeader;
    System.Windows.Forms.Label lblMessageBody;
    System.Windows.Forms.Button btnCancel;
    System.Windows.Forms.Panel pnlBase;
    private System.Windows.Forms.Panel pnlDanger;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Label lblDanger;
    private System.Windows.Forms.Label lblMessageFailure;
    private System.Windows.Forms.Label lblMessageFooter;

    #region MESSAGE TEXTE SETTER
    private void SetMessageStrings()
    {
      lblMessageHeader.Text = GUIDeviceLibrary.Properties.Resources.Message_DangerDialogHeader;
      lblMessageBody.Text = GUIDeviceLibrary.Properties.Resources.Message_DangerDialogBody;
      lblMessageFailure.Text = GUIDeviceLibrary.Properties.Resources.Message_DangerDialogFailure;
      lblMessageFooter.Text = GUIDeviceLibrary.Properties.Resources.Message_DangerDialogFooter;
    }
    #endregion

    #region USER INTERFACE CONFIGURATION API
    /// <summary>
    /// Base culture handling runs first, and then the label texts are read from the resources
    /// again.
    /// </summary>
    public override void ChangeUICulture(System.Globalization.CultureInfo newCulture)
    {
      base.ChangeUICulture(newCulture);
      this.SetMessageStrings();
    }
    #endregion//USER INTERFACE API

    #region Overrides

    /// <summary>
    /// Management for the ALT+F key
    /// If ALT+F is pressed then new flash process will be invoked
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand,
    Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override bool ProcessCmdKey(ref Message message, Keys keyData)
    {
      bool launchFlashProcess = false;

      // Only the two message codes tested here, together with exactly Alt+F and no other modifier,
      // set the flag.
      if (message.Msg == 256 || message.Msg == 260)
      {
        if (keyData == (Keys.F | Keys.Alt))
        {
          launchFlashProcess = true;
        }
      }

      // The base handler runs before the dialog closes, and its result is returned unchanged, so
      // Alt+F counts as handled only if the base handled it.
      bool procesed = base.ProcessCmdKey(ref message, keyData);

      if (launchFlashProcess)
      {
        object[] res = this.Result;
        res[0] = (int)DialogBoxResult.OK;
        this.CloseDialogBox();
      }

      return procesed;
    }
    #endregion//Overrides

    #region BUTTONS-EVENTS HANDLERS
    /// <summary>
    /// Besides the button's DialogResult, this records CANCEL in the dialog's own result array
    /// before closing.
    /// </summary>
    private void cancelButton_Click(object sender, System.EventArgs eventArguments)
    {
      object[] res = this.Result;
      res[0] = (int)DialogBoxResult.CANCEL;
      this.CloseDialogBox();
    }
    #endregion
    #region Component Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the designer components are released here, and the base class disposes the rest.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WarningMessage));
      this.lblMessageHeader = new System.Windows.Forms.Label();
      this.lblMessageBody = new System.Windows.Forms.Label();
      this.btnCancel = new System.Windows.Forms.Button();
      this.pnlBase = new System.Windows.Forms.Panel();
      this.lblMessageFooter = new System.Windows.Forms.Label();
      this.lblMessageFailure = new System.Windows.Forms.Label();
      this.pnlDanger = new System.Windows.Forms.Panel();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.lblDanger = new System.Windows.Forms.Label();
      this.pnlBase.SuspendLayout();
      this.pnlDanger.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // lblMessageHeader
      // 
      resources.ApplyResources(this.lblMessageHeader, "lblMessageHeader");
      this.lblMessageHeader.BackColor = System.Drawing.Color.Transparent;
      this.lblMessageHeader.Name = "lblMessageHeader";
      // 
      // lblMessageBody
      // 
      this.lblMessageBody.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.lblMessageBody, "lblMessageBody");
      this.lblMessageBody.Name = "lblMessageBody";
      // 
      // btnCancel
      // 
      this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = false;
      this.btnCancel.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // pnlBase
      // 
      this.pnlBase.BackColor = System.Drawing.Color.White;
      this.pnlBase.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pnlBase.Controls.Add(this.btnCancel);
      this.pnlBase.Controls.Add(this.lblMessageFooter);
      this.pnlBase.Controls.Add(this.lblMessageFailure);
      this.pnlBase.Controls.Add(this.pnlDanger);
      this.pnlBase.Controls.Add(this.lblMessageHeader);
      resources.ApplyResources(this.pnlBase, "pnlBase");
      this.pnlBase.Name = "pnlBase";
      // 
      // lblMessageFooter
      // 
      resources.ApplyResources(this.lblMessageFooter, "lblMessageFooter");
      this.lblMessageFooter.Name = "lblMessageFooter";
      // 
      // lblMessageFailure
      // 
      resources.ApplyResources(this.lblMessageFailure, "lblMessageFailure");
      this.lblMessageFailure.Name = "lblMessageFailure";
      // 
      // pnlDanger
      // 
      this.pnlDanger.BackColor = System.Drawing.Color.Red;
      this.pnlDanger.Controls.Add(this.pictureBox1);
      this.pnlDanger.Controls.Add(this.lblDanger);
      resources.ApplyResources(this.pnlDanger, "pnlDanger");
      this.pnlDanger.Name = "pnlDanger";
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::GUIDeviceLibrary.Properties.Resources.ExclamWhite;
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // lblDanger
      // 
      resources.ApplyResources(this.lblDanger, "lblDanger");
      this.lblDanger.ForeColor = System.Drawing.Color.White;
      this.lblDanger.Name = "lblDanger";
      // 
      // WarningMessage
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Gainsboro;
      this.Controls.Add(this.lblMessageBody);
      this.Controls.Add(this.pnlBase);
      this.Name = "WarningMessage";
      this.PSBackColor.AttributeName = "";
      this.PSBackColor.AttributeType = "";
      this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
      this.PSVisible.AttributeName = "";
      this.PSVisible.AttributeType = "";
      this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
      this.PSWidgetIdentifer.AttributeName = "";
      this.PSWidgetIdentifer.AttributeType = "";
      this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
      this.pnlBase.ResumeLayout(false);
      this.pnlBase.PerformLayout();
      this.pnlDanger.ResumeLayout(false);
      this.pnlDanger.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
