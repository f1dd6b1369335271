namespace DtmCommonPresenter.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DtmCommonPresenter.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string A001_Name {
            get {
                return ResourceManager.GetString("A001_Name", resourceCulture);
            }
        }
        
        internal static string A002_Name {
            get {
                return ResourceManager.GetString("A002_Name", resourceCulture);
            }
        }
        
        internal static string A003_Name {
            get {
                return ResourceManager.GetString("A003_Name", resourceCulture);
            }
        }
        
        internal static string A004_Name {
            get {
                return ResourceManager.GetString("A004_Name", resourceCulture);
            }
        }
        
        internal static string A005_Name {
            get {
                return ResourceManager.GetString("A005_Name", resourceCulture);
            }
        }
        
        internal static string A006_Name {
            get {
                return ResourceManager.GetString("A006_Name", resourceCulture);
            }
        }
        
        internal static string A007_Name {
            get {
                return ResourceManager.GetString("A007_Name", resourceCulture);
            }
        }
        
        internal static string A008_Name {
            get {
                return ResourceManager.GetString("A008_Name", resourceCulture);
            }
        }
        
        internal static string A009_Name {
            get {
                return ResourceManager.GetString("A009_Name", resourceCulture);
            }
        }
        
        internal static string A010_Name {
            get {
                return ResourceManager.GetString("A010_Name", resourceCulture);
            }
        }
        
        internal static string A011_Name {
            get {
                return ResourceManager.GetString("A011_Name", resourceCulture);
            }
        }
        
        internal static string A012_Name {
            get {
                return ResourceManager.GetString("A012_Name", resourceCulture);
            }
        }
        
        internal static string A013_Name {
            get {
                return ResourceManager.GetString("A013_Name", resourceCulture);
            }
        }
        
        internal static string A014_Name {
            get {
                return ResourceManager.GetString("A014_Name", resourceCulture);
            }
        }
        
        internal static string A015_Name {
            get {
                return ResourceManager.GetString("A015_Name", resourceCulture);
            }
        }
        
        internal static string A016_Name {
            get {
                return ResourceManager.GetString("A016_Name", resourceCulture);
            }
        }
        
        internal static string Alarm {
            get {
                return ResourceManager.GetString("Alarm", resourceCulture);
            }
        }
        
        internal static string Avatar_Mismatch {
            get {
                return ResourceManager.GetString("Avatar_Mismatch", resourceCulture);
            }
        }
        
        internal static string AvatarMissing {
            get {
                return ResourceManager.GetString("AvatarMissing", resourceCulture);
            }
        }
        
        internal static string AvatarNotFound {
            get {
                return ResourceManager.GetString("AvatarNotFound", resourceCulture);
            }
        }
        
        internal static string D001_Name {
            get {
                return ResourceManager.GetString("D001_Name", resourceCulture);
            }
        }
        
        internal static string D002_Name {
            get {
                return ResourceManager.GetString("D002_Name", resourceCulture);
            }
        }
        
        internal static string D003_Name {
            get {
                return ResourceManager.GetString("D003_Name", resourceCulture);
            }
        }
        
        internal static string D004_Name {
            get {
                return ResourceManager.GetString("D004_Name", resourceCulture);
            }
        }
        
        internal static string D005_Description {
            get {
                return ResourceManager.GetString("D005_Description", resourceCulture);
            }
        }
        
        internal static string D005_Name {
            get {
                return ResourceManager.GetString("D005_Name", resourceCulture);
            }
        }
        
        internal static string High_Internal_Temperature {
            get {
                return ResourceManager.GetString("High_Internal_Temperature", resourceCulture);
            }
        }
        
        internal static string High_Text {
            get {
                return ResourceManager.GetString("High_Text", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string L001_Name {
            get {
                return ResourceManager.GetString("L001_Name", resourceCulture);
            }
        }
        
        internal static string L002_Name {
            get {
                return ResourceManager.GetString("L002_Name", resourceCulture);
            }
        }
        
        internal static string L003_Name {
            get {
                return ResourceManager.GetString("L003_Name", resourceCulture);
            }
        }
        
        internal static string L004_Name {
            get {
                return ResourceManager.GetString("L004_Name", resourceCulture);
            }
        }
        
        internal static string L005_Name {
            get {
                return ResourceManager.GetString("L005_Name", resourceCulture);
            }
        }
        
        internal static string L006_Name {
            get {
                return ResourceManager.GetString("L006_Name", resourceCulture);
            }
        }
        
        internal static string L007_Name {
            get {
                return ResourceManager.GetString("L007_Name", resourceCulture);
            }
        }
        
        internal static string L008_Name {
            get {
                return ResourceManager.GetString("L008_Name", resourceCulture);
            }
        }
        
        internal static string L009_Name {
            get {
                return ResourceManager.GetString("L009_Name", resourceCulture);
            }
        }
        
        internal static string L010_Name {
            get {
                return ResourceManager.GetString("L010_Name", resourceCulture);
            }
        }
        
        internal static string L011_Name {
            get {
                return ResourceManager.GetString("L011_Name", resourceCulture);
            }
        }
        
        internal static string L012_Name {
            get {
                return ResourceManager.GetString("L012_Name", resourceCulture);
            }
        }
        
        internal static string L013_Name {
            get {
                return ResourceManager.GetString("L013_Name", resourceCulture);
            }
        }
        
        internal static string L014_Name {
            get {
                return ResourceManager.GetString("L014_Name", resourceCulture);
            }
        }
        
        internal static string L015_Name {
            get {
                return ResourceManager.GetString("L015_Name", resourceCulture);
            }
        }
        
        internal static string L016_Name {
            get {
                return ResourceManager.GetString("L016_Name", resourceCulture);
            }
        }
        
        internal static string L017_Name {
            get {
                return ResourceManager.GetString("L017_Name", resourceCulture);
            }
        }
        
        internal static string L018_Name {
            get {
                return ResourceManager.GetString("L018_Name", resourceCulture);
            }
        }
        
        internal static string L019_Name {
            get {
                return ResourceManager.GetString("L019_Name", resourceCulture);
            }
        }
        
        internal static string Label_Offline {
            get {
                return ResourceManager.GetString("Label_Offline", resourceCulture);
            }
        }
        
        internal static string Low_Text {
            get {
                return ResourceManager.GetString("Low_Text", resourceCulture);
            }
        }
        
        internal static string Message_AvailableSpace_Warning {
            get {
                return ResourceManager.GetString("Message_AvailableSpace_Warning", resourceCulture);
            }
        }
        
        internal static string Message_Export_Log {
            get {
                return ResourceManager.GetString("Message_Export_Log", resourceCulture);
            }
        }
        
        internal static string Message_ExportedEventLog {
            get {
                return ResourceManager.GetString("Message_ExportedEventLog", resourceCulture);
            }
        }
        
        internal static string Message_FailedToExport {
            get {
                return ResourceManager.GetString("Message_FailedToExport", resourceCulture);
            }
        }
        
        internal static string Message_Switch_Off_Island {
            get {
                return ResourceManager.GetString("Message_Switch_Off_Island", resourceCulture);
            }
        }
        
        internal static string Message_Title_Add_Avatar {
            get {
                return ResourceManager.GetString("Message_Title_Add_Avatar", resourceCulture);
            }
        }
        
        internal static string Message_Title_AvailableSpace {
            get {
                return ResourceManager.GetString("Message_Title_AvailableSpace", resourceCulture);
            }
        }
        
        internal static string Message_Title_ExportEventLog {
            get {
                return ResourceManager.GetString("Message_Title_ExportEventLog", resourceCulture);
            }
        }
        
        internal static string Message_Title_Switch_Off_Island {
            get {
                return ResourceManager.GetString("Message_Title_Switch_Off_Island", resourceCulture);
            }
        }
        
        internal static string Message_Uploading_Event_Log {
            get {
                return ResourceManager.GetString("Message_Uploading_Event_Log", resourceCulture);
            }
        }
        
        internal static string Minor_Fault {
            get {
                return ResourceManager.GetString("Minor_Fault", resourceCulture);
            }
        }
        
        internal static string No_Preditive_Alarm_Triggered_Message {
            get {
                return ResourceManager.GetString("No_Preditive_Alarm_Triggered_Message", resourceCulture);
            }
        }
        
        internal static string No_Trigger_Selected_Value {
            get {
                return ResourceManager.GetString("No_Trigger_Selected_Value", resourceCulture);
            }
        }
        
        internal static string Nominal_Text {
            get {
                return ResourceManager.GetString("Nominal_Text", resourceCulture);
            }
        }
        
        internal static string Not_Ready {
            get {
                return ResourceManager.GetString("Not_Ready", resourceCulture);
            }
        }
        
        internal static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        internal static string Off_Text {
            get {
                return ResourceManager.GetString("Off_Text", resourceCulture);
            }
        }
        
        internal static string On_Text {
            get {
                return ResourceManager.GetString("On_Text", resourceCulture);
            }
        }
        
        internal static string Operational {
            get {
                return ResourceManager.GetString("Operational", resourceCulture);
            }
        }
        
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        internal static string Reference_Override_Message {
            get {
                return ResourceManager.GetString("Reference_Override_Message", resourceCulture);
            }
        }
        
        internal static string Running {
            get {
                return ResourceManager.GetString("Running", resourceCulture);
            }
        }
        
        internal static string S001_Name {
            get {
                return ResourceManager.GetString("S001_Name", resourceCulture);
            }
        }
        
        internal static string Starting {
            get {
                return ResourceManager.GetString("Starting", resourceCulture);
            }
        }
        
        internal static string Title_DeviceStatus {
            get {
                return ResourceManager.GetString("Title_DeviceStatus", resourceCulture);
            }
        }
        
        internal static string TPRAN2X1 {
            get {
                return ResourceManager.GetString("TPRAN2X1", resourceCulture);
            }
        }
        
        internal static string TPRBCEIP {
            get {
                return ResourceManager.GetString("TPRBCEIP", resourceCulture);
            }
        }
        
        internal static string TPRBCETC {
            get {
                return ResourceManager.GetString("TPRBCETC", resourceCulture);
            }
        }
        
        internal static string TPRBCPFB {
            get {
                return ResourceManager.GetString("TPRBCPFB", resourceCulture);
            }
        }
        
        internal static string TPRBCPFN {
            get {
                return ResourceManager.GetString("TPRBCPFN", resourceCulture);
            }
        }
        
        internal static string TPRDG4X2 {
            get {
                return ResourceManager.GetString("TPRDG4X2", resourceCulture);
            }
        }
        
        internal static string TPRPM009 {
            get {
                return ResourceManager.GetString("TPRPM009", resourceCulture);
            }
        }
        
        internal static string TPRPM038 {
            get {
                return ResourceManager.GetString("TPRPM038", resourceCulture);
            }
        }
        
        internal static string TPRPM080 {
            get {
                return ResourceManager.GetString("TPRPM080", resourceCulture);
            }
        }
        
        internal static string TPRSM001 {
            get {
                return ResourceManager.GetString("TPRSM001", resourceCulture);
            }
        }
        
        internal static string TPRSS009 {
            get {
                return ResourceManager.GetString("TPRSS009", resourceCulture);
            }
        }
        
        internal static string TPRSS025 {
            get {
                return ResourceManager.GetString("TPRSS025", resourceCulture);
            }
        }
        
        internal static string TPRSS038 {
            get {
                return ResourceManager.GetString("TPRSS038", resourceCulture);
            }
        }
        
        internal static string TPRSS065 {
            get {
                return ResourceManager.GetString("TPRSS065", resourceCulture);
            }
        }
        
        internal static string TPRSS080 {
            get {
                return ResourceManager.GetString("TPRSS080", resourceCulture);
            }
        }
        
        internal static string TPRST009 {
            get {
                return ResourceManager.GetString("TPRST009", resourceCulture);
            }
        }
        
        internal static string TPRST025 {
            get {
                return ResourceManager.GetString("TPRST025", resourceCulture);
            }
        }
        
        internal static string TPRST038 {
            get {
                return ResourceManager.GetString("TPRST038", resourceCulture);
            }
        }
        
        internal static string TPRST065 {
            get {
                return ResourceManager.GetString("TPRST065", resourceCulture);
            }
        }
        
        internal static string TPRST080 {
            get {
                return ResourceManager.GetString("TPRST080", resourceCulture);
            }
        }
        
        internal static string TPRVM001 {
            get {
                return ResourceManager.GetString("TPRVM001", resourceCulture);
            }
        }
        
        internal static string Tripped {
            get {
                return ResourceManager.GetString("Tripped", resourceCulture);
            }
        }
    }
}
