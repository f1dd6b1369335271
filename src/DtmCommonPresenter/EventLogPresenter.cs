/*
 * Backs a diagnostics event-log panel. On request it reads parameter 20000 from the device and,
 * when bit 0x4 is set, uploads the device's semicolon-separated log file, parses it into EventLog
 * rows sorted newest first, and keeps only the rows for the selected device. The same upload can
 * also be written unchanged to a file the user picks. InitializePresenter must run first: it
 * resolves the attributes for the date format, the status-bar label and rolling mode, and the
 * active tab and function, which later steps read. Any attribute it cannot find stays null, and
 * the features that use it are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using DtmCommonPresenter.Common;

using DtmCommonShared;
using GUILibraryInterfaces;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;

using UIMessagesLibrary.UISpecificMessages;
using Color = System.Drawing.Color;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;

using System.Windows;


using DtmCommonPresenter.Properties;

namespace DtmCommonPresenter
{
    namespace Diagnostics
    {
        /// <summary>
        /// Handles the GET_EVENT_LOGS and ExportToCSV actions and the DATEFORMAT info request. Any
        /// other action or info id goes to the base presenter.
        /// </summary>
        public class EventLogsPresenter : DtmCommonBusinessPresenter
        {
            /// <summary>
            /// Status-bar label path. The presenter writes the "uploading" or "exporting" text here
            /// while a transfer runs and clears it afterwards.
            /// </summary>
            private const String currentoperationLabel = "MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text";
            /// <summary>
            /// Status-bar progress attribute path. It is set true around each upload so the bar
            /// rolls, then reset to false.
            /// </summary>
            private const String progressBarRollingModeAttrPath = "MDL#Environment|CFG#DTMStatusBar|PRM#ProgressAction_Area|ATB#progressBar.UseRollingMode";
            /// <summary>
            /// Appended to kernel.DomainId to locate the brick that holds the status-bar and
            /// applicative-state attributes.
            /// </summary>
            private const String EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";

            /// <summary>
            /// Brick that supplies the unit date-format attribute. If this brick is missing, none
            /// of the other attributes are resolved either.
            /// </summary>
            private const String SYSTEM_AVATAR_BRICK = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel";

            /// <summary>
            /// Device-side path uploaded by both LoadEventLogFile and ExportEventLogsToCSV, so each
            /// call transfers the whole file again.
            /// </summary>
            private const String filePath = "/usr/active/log/EventLog.csv";

            /// <summary>
            /// Together with ACTIVE_FUNCTION_PATH, this must match the event-log screen before
            /// GetEventLogFileData does anything.
            /// </summary>
            private  const String ACTIVE_TAB_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";
            private const String ACTIVE_FUNCTION_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveFunction";


            /// <summary>
            /// Null when the system brick is absent. In that case DATEFORMAT requests fall through
            /// to the base presenter.
            /// </summary>
            private IAttribute dateFormatAttribute;
            private StringAttribute currentOperationLabelAttribute;
            private BooleanAttribute progressBarRollingModeAttr;
            private ParametersManager.Architecture.IParametersManagerPort extraDataParameterModel;
            /// <summary>
            /// Refreshed on every event-log load from the current device model, so it always
            /// reflects the last load.
            /// </summary>
            private IAttribute avatarNameAttr;

            /// <summary>
            /// Read on every load rather than cached as strings, so a tab switch is seen at once.
            /// </summary>
            private IAttribute activeTabAttr;
            private IAttribute activeFunctionAttr;

            public override bool InitializePresenter(String id)
            {
                // Without a kernel, nothing can be resolved and base initialisation is not
                // attempted.
                if (kernel == null)
                {
                    return false;
                }

                ParametersManagerBrick systemBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_BRICK);
                if (systemBrick != null)
                {
                    dateFormatAttribute = systemBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitDateFormat|ATB#Value") as IAttribute;

                    // The null-conditional makes a missing or differently typed brick yield null
                    // instead of throwing.
                    extraDataParameterModel = (kernel.ElementsProvider.GetElement(kernel.DomainId + EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH) as ParametersManagerBrick)?.parameterManagerPort;
                    if (extraDataParameterModel != null)
                    {
                        currentOperationLabelAttribute = extraDataParameterModel.GetAttribute(currentoperationLabel) as StringAttribute;
                        progressBarRollingModeAttr = extraDataParameterModel.GetAttribute(progressBarRollingModeAttrPath) as BooleanAttribute;
                        activeTabAttr= extraDataParameterModel.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab");
                        activeFunctionAttr =  extraDataParameterModel.GetAttribute(ACTIVE_FUNCTION_PATH);
                    }
                }

                // Base initialisation runs whenever a kernel exists, even if some or all
                // attributes were not found.
                return base.InitializePresenter(id);
            }

            public override UiResponseMessage PerformAction(string actionId, object arguments)
            {
                UiResponseMessage result = null;
                // Each handled case wraps its payload in a PerformActionRspExt tagged with the
                // same action id, so the HMI can match the reply to its request.
                switch (actionId)
                {
                    case "GET_EVENT_LOGS":
                        result = new PerformActionRspExt(panelId)
                        {
                            ActionId = actionId,
                            Result = GetEventLogFileData()
                        };
                        break;

                    case "ExportToCSV":
                        string folder = ShowSaveFileDialog();

                        // A cancelled dialog leaves result null and shows no message box.
                        if (String.IsNullOrEmpty(folder))
                        {
                            break;
                        }

                        // The returned value is used as the full target file path, not as a
                        // directory.
                        bool exported = ExportEventLogsToCSV(folder);

                        if (exported)
                        {
                            DisplayInformationMessageBox(Resources.Message_Title_ExportEventLog,
                                            new List<String> { String.Format(Resources.Message_ExportedEventLog, folder) },
                                            RENLAVO.FM.MsgStyle.MsgOkButtons, RENLAVO.FM.MsgBt.MsgBt1);
                        }
                        else
                        {

                            DisplayInformationMessageBox(Resources.Message_Title_ExportEventLog,
                                            new List<String> { Resources.Message_FailedToExport },
                                            RENLAVO.FM.MsgStyle.MsgOkButtons, RENLAVO.FM.MsgBt.MsgBt1);
                        }
                        // The HMI receives the same true or false that selected the message box
                        // above.
                        result = new PerformActionRspExt(panelId)
                        {
                            ActionId = actionId,
                            Result = exported
                        };
                        break;

                    default:
                        result = base.PerformAction(actionId, arguments);
                        break;
                }

                return result;
            }

            protected override UiResponseMessage GetInfoIdValue(String infoId)
            {
                UiResponseMessage result = null;
                String dateFormat = "DDMMYY";
                // Both the id and a resolved attribute are required; otherwise the base class
                // answers, even for DATEFORMAT.
                if ("DATEFORMAT".Equals(infoId) && dateFormatAttribute != null)
                {
                    dateFormat = dateFormatAttribute.AsString();
                    result = new GetInfoRsp(panelId)
                    {
                        Value = dateFormat
                    };
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however often the HMI asks for the format.
                    dateFormatAttribute.ValueChanged -= DateFormatAttribute_ValueChanged;
                    dateFormatAttribute.ValueChanged += DateFormatAttribute_ValueChanged;
                }
                else
                {
                    result = base.GetInfoIdValue(infoId);
                }

                return result;
            }
            
            protected override void UnlinkDeviceParameters()
            {
                // Detaches the handler added in GetInfoIdValue so later changes are no longer
                // pushed to the HMI.
                if (dateFormatAttribute != null)
                {
                    dateFormatAttribute.ValueChanged -= DateFormatAttribute_ValueChanged;
                }

                base.UnlinkDeviceParameters();
            }

            /// <summary>
            /// Builds the parameter-brick path from CLIENT_OWNER_ID. DATA_SOURCE_ID must also be
            /// non-empty, but only as a guard. Returns null when either is missing, when there is
            /// no kernel, or when the lookup throws.
            /// </summary>
            private IModel GetDeviceModel()
            {
                String ownerId = GetPropertyValue("CLIENT_OWNER_ID") as String;
                String dataSourceId = GetPropertyValue("DATA_SOURCE_ID") as String;

                if (!String.IsNullOrEmpty(ownerId) && !String.IsNullOrEmpty(dataSourceId) && kernel != null)
                {
                    var partialPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
                    try
                    {
                        var brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(partialPath);
                        if (brick != null)
                        {
                            // The exception is swallowed, so callers see null and simply skip
                            // filtering.
                            return brick.GetModel(DeviceParameters);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return null;
            }

            private List<EventLog> GetEventLogFileData()
            {
                List<EventLog> eventLogInstanceList= null;

                // Returns null unless the diagnostics tab and the event-log function are both
                // active, so background requests from other screens do no device I/O.
                if ((activeTabAttr != null) && ("DiagnosticsTab".Equals(activeTabAttr.AsString())) &&
                    (activeFunctionAttr != null) && ("Diagnostics.AvatarInformation.EventLogs".Equals(activeFunctionAttr.AsString())))
                {
                    Boolean eventLogDownloadAllowed = false;

                    // From here on the result is a non-null list. It stays empty when download is
                    // not allowed or no device model is found.
                    eventLogInstanceList = new List<EventLog>();

                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                    {
                        UInt16 commandRegisterV;
                        // Both the read and the bit must succeed. For example, a register value of
                        // 0x0006 gives 0x0006 & 0x4 = 0x4, so download is allowed; 0x0003 gives 0
                        // and it is refused. The flag is sent to the HMI either way.
                        eventLogDownloadAllowed = CommunicationProvider.ReadParameter(20000, out commandRegisterV) && ((commandRegisterV & 0x4) == 0x4);
                        SendInfoToHmi("DataLogDownloadAllowed", eventLogDownloadAllowed);
                    }

                    if (eventLogDownloadAllowed)
                    {
                        // The label and rolling mode are changed only as a pair. If either
                        // attribute is missing, the status bar is left untouched.
                        if ((progressBarRollingModeAttr != null) && (currentOperationLabelAttribute != null))
                        {
                            progressBarRollingModeAttr.ChangeFrom(this, true);
                            currentOperationLabelAttribute.ChangeFromString(this, Resources.Message_Uploading_Event_Log);
                        }

                        List<EventLog> eventLogFileData = new List<EventLog>();

                        // This replaces the empty list created just above; the result arrives
                        // already sorted newest first.
                        eventLogFileData = LoadEventLogFile();

                        String selectedAvatarName = String.Empty;

                        IModel deviceModel = GetDeviceModel();
                        if (deviceModel!=null)
                        {
                            // D67 supplies the name compared with each row's second field; D527
                            // supplies the group number used for ss events.
                            avatarNameAttr = deviceModel.GetConfiguration("IDENTIFICATION")?.GetParameter("D67")?.GetAttribute("Value");
                            IAttribute safetyGroupAttr = deviceModel.GetConfiguration("CONFIGURATION")?.GetParameter("D527")?.GetAttribute("Value");
                            if (avatarNameAttr != null)
                            {
                                selectedAvatarName = avatarNameAttr.AsString();
                            }

                            UInt16 silGroupNo = 0;
                            if (safetyGroupAttr != null)
                            {
                                // Parse failure or an empty value leaves silGroupNo at 0, which
                                // selects the name-only filter below.
                                UInt16.TryParse(safetyGroupAttr.AsString(), out silGroupNo);
                            }


                            // With no group, only rows whose second field equals the selected name
                            // are kept.
                            if (silGroupNo == 0)
                            {
                                eventLogInstanceList = eventLogFileData.Where(
                                                        x => x.AvatarNameOrSafeGroup == selectedAvatarName
                                                        ).ToList();
                            }
                            else
                            {
                                // With a group, rows with an empty second field are also kept when
                                // the event name starts with "ss" (any case) and the third field
                                // equals the group number as text. For example, with group 2 the
                                // row ";2;SSx;..." passes, and so does a row tagged "3" only if it
                                // carries the selected name.
                                eventLogInstanceList = eventLogFileData.Where(
                                                        x => x.AvatarNameOrSafeGroup == selectedAvatarName ||
                                                        (x.AvatarNameOrSafeGroup.Equals("") && x.EventName.ToLower().StartsWith("ss") && x.DeviceNameTag.Equals(Convert.ToString(silGroupNo)))
                                                        ).ToList();

                            }

                        }

                        // Restores the status bar after the upload, whether or not a device model
                        // was found.
                        if ((progressBarRollingModeAttr != null) && (currentOperationLabelAttribute != null))
                        {
                            progressBarRollingModeAttr.ChangeFrom(this, false);
                            currentOperationLabelAttribute.ChangeFromString(this, String.Empty);
                        }
                    }
                }

                return eventLogInstanceList;
            }

            /// <summary>
            /// Loads the event log file.
            /// </summary>
            private List<EventLog> LoadEventLogFile()
            {

                // Stays empty when the device is unreachable or in timeout, so callers get an
                // empty list rather than null.
                List<EventLog> eventLogInstanceList = new List<EventLog>();

                if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                {
                    Byte[] eventLogFile = CommunicationProvider.UploadFile(filePath);

                    if (eventLogFile != null && eventLogFile.Length > 0)
                    {
                        using (StreamReader sr = new StreamReader(new MemoryStream(eventLogFile)))
                        {
                            if (sr != null)
                            {
                                while (!sr.EndOfStream)
                                {
                                    // Fields are taken by position. For example, "a;b;c;d;e;f"
                                    // gives six fields and the sixth is ignored, while "a;b;c;d"
                                    // gives four and the line is dropped.
                                    String[] fields = sr.ReadLine().Split(';');

                                    if (fields != null && fields.Length >= 5)
                                    {
                                        eventLogInstanceList.Add(new EventLog
                                        {
                                            DateTimeInfo = ConvertStringToUnitDateFormat(fields[0]),
                                            AvatarNameOrSafeGroup = fields[1],
                                            DeviceNameTag = fields[2],
                                            EventName = fields[3],
                                            Description = fields[4],
                                        });
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("SHG::EventLogPresenter()::UploadFile() filePath=" + filePath + " FAILED");
                    }
                }

                // Descending sort puts the newest first. Rows whose date failed to parse hold
                // DateTime.MinValue and sink to the end.
                return eventLogInstanceList.OrderByDescending(x => x.DateTimeInfo).ToList();
            }

            private DateTime ConvertStringToUnitDateFormat(String dateTimeString)
            {
                // The default DateTime is returned for null, empty or unparsable input.
                DateTime dt = new DateTime();

                try
                {
                    if (!String.IsNullOrEmpty(dateTimeString))
                    {
                        // Invariant culture makes parsing independent of the PC's regional
                        // settings; the unit date format is applied later by the HMI.
                        dt = Convert.ToDateTime(dateTimeString, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine("SHG::EventLogPresenter::ConvertStringToUnitDateFormat() dateTimeString=" + dateTimeString + " ERROR=" + e.Message);
                }

                return dt;
            }

            /// <summary>
            /// Writes the uploaded bytes without parsing or filtering, so the saved file matches
            /// the device file exactly. An existing file at that path is overwritten.
            /// </summary>
            private Boolean ExportEventLogsToCSV(String filename)
            {
                Boolean retVal = false;

                try
                {
                    if ((progressBarRollingModeAttr != null) && (currentOperationLabelAttribute != null))
                    {
                        progressBarRollingModeAttr.ChangeFrom(this, true);
                        currentOperationLabelAttribute.ChangeFromString(this, Resources.Message_Export_Log);
                    }

                    if (!String.IsNullOrEmpty(filePath))
                    {
                        if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout())
                        {
                            Byte[] eventLogFile = CommunicationProvider.UploadFile(filePath);

                            if (eventLogFile != null && eventLogFile.Length > 0)
                            {
                                // Reached only for a non-empty upload; a failed upload leaves
                                // retVal false and only traces.
                                File.WriteAllBytes(filename, eventLogFile);

                                retVal = true;
                            }
                            else
                            {
                                System.Diagnostics.Trace.WriteLine("SHG::EventLogPresenter()::UploadFile() filePath=" + filePath + " FAILED");
                            }
                        }
                    }

                    if ((progressBarRollingModeAttr != null) && (currentOperationLabelAttribute != null))
                    {
                        progressBarRollingModeAttr.ChangeFrom(this, false);
                        currentOperationLabelAttribute.ChangeFromString(this, String.Empty);
                    }
                    return retVal;
                }
                catch
                {
                    return false;
                }
            }

            private void DateFormatAttribute_ValueChanged(object sender, IAttribute attribute)
            {
                // Pushes the new format as text, so an open panel reformats its dates without
                // asking again.
                SendInfoToHmi("DATEFORMAT", attribute.AsString());
            }
        }
    }
}
