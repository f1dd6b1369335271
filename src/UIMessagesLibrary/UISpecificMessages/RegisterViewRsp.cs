/*
 * A response message describing a registered view. It gives where the panel type comes from
 * (assembly path, binary path and full type name), plus its configuration, domain, owning module
 * and view id. It also carries flags for modification, dialog box, enabled, multi-process and
 * visibility. Each of the twelve properties is written under its own name and read back under that
 * same name, and the panel id stays with the base.
 */
using System;
using System.Runtime.Serialization;
using UIMessagesLibrary.UIBaseMessages;

namespace UIMessagesLibrary.UISpecificMessages
{
    /// <summary>
    /// Describes the registered view: where its panel is built from and its state
    /// </summary>
    [Serializable]
    public class RegisterViewRsp : UIDtmResponseMessage
    {
        /// <summary>
        /// The five flags default to false, so a response built with only the panel id reports a
        /// view that is hidden, disabled, not modifiable and not a dialog box.
        /// </summary>
        public bool AllowModification { get; set; }
        public string AssemblyPath { get; set; }
        public string BinaryPath { get; set; }
        public string Configuration { get; set; }
        public string DomainId { get; set; }
        public bool IsDialogBox { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsMultiProcPanel { get; set; }
        public string OwnerUIModule { get; set; }
        public string PanelFullNameType { get; set; }
        public string ViewId { get; set; }
        public bool Visible { get; set; }

        public RegisterViewRsp(string panelId)
            : base(panelId)
        {
        }

        protected RegisterViewRsp(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region ISerializable Members

        /// <summary>
        /// SerializationInfo looks values up by name, so the order of keys does not matter. A key
        /// added here but never read below is simply ignored. A key read below but not added here
        /// throws SerializationException.
        /// </summary>
        protected override void BuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("AllowModification", AllowModification);
            info.AddValue("AssemblyPath", AssemblyPath);
            info.AddValue("BinaryPath", BinaryPath);
            info.AddValue("Configuration", Configuration);
            info.AddValue("DomainId", DomainId);
            info.AddValue("IsDialogBox", IsDialogBox);
            info.AddValue("IsEnabled", IsEnabled);
            info.AddValue("IsMultiProcPanel", IsMultiProcPanel);
            info.AddValue("OwnerUIModule", OwnerUIModule);
            info.AddValue("PanelFullNameType", PanelFullNameType);
            info.AddValue("ViewId", ViewId);
            info.AddValue("Visible", Visible);
        }

        protected override void UnbuildSerializedSpecificData(SerializationInfo info, StreamingContext context)
        {
            AllowModification = info.GetBoolean("AllowModification");
            AssemblyPath = info.GetString("AssemblyPath");
            BinaryPath = info.GetString("BinaryPath");
            Configuration = info.GetString("Configuration");
            DomainId = info.GetString("DomainId");
            IsDialogBox = info.GetBoolean("IsDialogBox");
            IsEnabled = info.GetBoolean("IsEnabled");
            IsMultiProcPanel = info.GetBoolean("IsMultiProcPanel");
            OwnerUIModule = info.GetString("OwnerUIModule");
            PanelFullNameType = info.GetString("PanelFullNameType");
            ViewId = info.GetString("ViewId");
            Visible = info.GetBoolean("Visible");
        }

        #endregion
    }
}
