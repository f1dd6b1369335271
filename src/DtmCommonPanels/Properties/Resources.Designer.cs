namespace DtmCommonPanels.Properties
{
    /// <summary>
    /// Strongly typed access to the strings and images of the DTM common panels (Resources.resx beside it).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("DtmCommonPanels.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AvatarPosition
        {
            get { return ResourceManager.GetString("AvatarPosition", resourceCulture); }
        }

        internal static string Channel1
        {
            get { return ResourceManager.GetString("Channel1", resourceCulture); }
        }

        internal static string Channel2
        {
            get { return ResourceManager.GetString("Channel2", resourceCulture); }
        }

        internal static string Channel3
        {
            get { return ResourceManager.GetString("Channel3", resourceCulture); }
        }

        internal static string Channel4
        {
            get { return ResourceManager.GetString("Channel4", resourceCulture); }
        }

        internal static string Custom_Avatar_Remove_Confirmation_Text
        {
            get { return ResourceManager.GetString("Custom_Avatar_Remove_Confirmation_Text", resourceCulture); }
        }

        internal static string FaultEventColumn_Header
        {
            get { return ResourceManager.GetString("FaultEventColumn_Header", resourceCulture); }
        }

        internal static string From_Text
        {
            get { return ResourceManager.GetString("From_Text", resourceCulture); }
        }

        internal static string Label_PowerVoltageDipAndSwell
        {
            get { return ResourceManager.GetString("Label_PowerVoltageDipAndSwell", resourceCulture); }
        }

        internal static string Label_PowerVoltageStatus
        {
            get { return ResourceManager.GetString("Label_PowerVoltageStatus", resourceCulture); }
        }

        internal static string Label_Reset
        {
            get { return ResourceManager.GetString("Label_Reset", resourceCulture); }
        }

        internal static string Message_Avatar_Not_Supported
        {
            get { return ResourceManager.GetString("Message_Avatar_Not_Supported", resourceCulture); }
        }

        internal static string MinorFaultRecordRegister_Header
        {
            get { return ResourceManager.GetString("MinorFaultRecordRegister_Header", resourceCulture); }
        }

        internal static string Mismatch_AvatarNumber
        {
            get { return ResourceManager.GetString("Mismatch_AvatarNumber", resourceCulture); }
        }

        internal static string Mismatch_DevicePosition
        {
            get { return ResourceManager.GetString("Mismatch_DevicePosition", resourceCulture); }
        }

        internal static string Mismatch_IslandDeviceValue
        {
            get { return ResourceManager.GetString("Mismatch_IslandDeviceValue", resourceCulture); }
        }

        internal static string Mismatch_Parameter
        {
            get { return ResourceManager.GetString("Mismatch_Parameter", resourceCulture); }
        }

        internal static string Mismatch_ProjectDeviceValue
        {
            get { return ResourceManager.GetString("Mismatch_ProjectDeviceValue", resourceCulture); }
        }

        internal static string No_Trigger_Selected_Value
        {
            get { return ResourceManager.GetString("No_Trigger_Selected_Value", resourceCulture); }
        }

        internal static string Remove_Custom_Avatar_Text
        {
            get { return ResourceManager.GetString("Remove_Custom_Avatar_Text", resourceCulture); }
        }

        internal static string SystemSettings
        {
            get { return ResourceManager.GetString("SystemSettings", resourceCulture); }
        }

        internal static string Title_Close
        {
            get { return ResourceManager.GetString("Title_Close", resourceCulture); }
        }

        internal static string Title_Description
        {
            get { return ResourceManager.GetString("Title_Description", resourceCulture); }
        }

        internal static string Title_ETHERNETSERVICES
        {
            get { return ResourceManager.GetString("Title_ETHERNETSERVICES", resourceCulture); }
        }

        internal static string Title_FIELDBUS
        {
            get { return ResourceManager.GetString("Title_FIELDBUS", resourceCulture); }
        }

        internal static string Title_Open
        {
            get { return ResourceManager.GetString("Title_Open", resourceCulture); }
        }

        internal static string Title_Reset
        {
            get { return ResourceManager.GetString("Title_Reset", resourceCulture); }
        }

        internal static string Title_Set
        {
            get { return ResourceManager.GetString("Title_Set", resourceCulture); }
        }

        internal static string Title_Title
        {
            get { return ResourceManager.GetString("Title_Title", resourceCulture); }
        }

        internal static string TripEventColumn_Header
        {
            get { return ResourceManager.GetString("TripEventColumn_Header", resourceCulture); }
        }

        internal static string TripRecordRegister_Header
        {
            get { return ResourceManager.GetString("TripRecordRegister_Header", resourceCulture); }
        }

        internal static System.Drawing.Bitmap A001
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("A001", resourceCulture); }
        }

        internal static System.Drawing.Bitmap A001_0
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("A001_0", resourceCulture); }
        }

        internal static System.Drawing.Bitmap A001_1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("A001_1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap A003
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("A003", resourceCulture); }
        }

        internal static System.Drawing.Bitmap A004
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("A004", resourceCulture); }
        }

        internal static System.Drawing.Bitmap D004
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("D004", resourceCulture); }
        }

        internal static System.Drawing.Bitmap D005
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("D005", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L001
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L001", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L002
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L002", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L003
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L003", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L004
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L004", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L006
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L006", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L007
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L007", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L008
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L008", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L009
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L009", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L010
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L010", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L013
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L013", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L015
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L015", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L017_18_19
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L017_18_19", resourceCulture); }
        }

        internal static System.Drawing.Bitmap L017_ThreePhase
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("L017_ThreePhase", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Pencil
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Pencil", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Settings
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Settings", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SettingsGray
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SettingsGray", resourceCulture); }
        }

        internal static System.Drawing.Bitmap _48_Locate_Island_Normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_48_Locate_Island_Normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap _48_System_Maintenance_Stop_Normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_48_System_Maintenance_Stop_Normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap _48_System_Reset_Normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_48_System_Reset_Normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap _48_System_Restart_Normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_48_System_Restart_Normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap _48_Trip_Reset_Normal
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_48_Trip_Reset_Normal", resourceCulture); }
        }

        internal static System.Drawing.Bitmap critical
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("critical", resourceCulture); }
        }

        internal static System.Drawing.Bitmap green_tag
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("green_tag", resourceCulture); }
        }

        internal static System.Drawing.Bitmap grey_tag
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("grey_tag", resourceCulture); }
        }

        internal static System.Drawing.Bitmap info
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("info", resourceCulture); }
        }

        internal static System.Drawing.Bitmap offline
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("offline", resourceCulture); }
        }

        internal static System.Drawing.Bitmap ok_unselected
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("ok_unselected", resourceCulture); }
        }

        internal static System.Drawing.Bitmap warning
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("warning", resourceCulture); }
        }
    }
}
