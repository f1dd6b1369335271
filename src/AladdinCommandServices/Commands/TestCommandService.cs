/*
 * Switches single bits of parameter 8501 on a mapped device to open or lock a coil, or to enter or
 * leave test or pairing mode, once the user has accepted a warning and the device is in test mode.
 * DoExecute runs under a per-instance lock, shows the warning until it is accepted, and calls
 * CheckAndSendEnterTestCommand. It then reads 8501, changes the bit selected by CommandType and
 * Command, and writes the result back. Connections are closed after each attempt that passed the
 * argument checks.
 */
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using DtmCommonShared;
using DtmCommonShared.Diagnostics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;

namespace AladdinCommandServices.Commands
{
    public class TestCommandService : CommandBaseService
    {
        public const string ServiceId = "TestCommandService";
        /// <summary>
        /// Becomes true only after the user accepts, so a declined warning is asked again on the
        /// next call.
        /// </summary>
        bool warningShown = false;
        object lockObject = new object();
        public TestCommandService(IArchitectureElement serviceOwner)
            : base(TestCommandService.ServiceId, serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            lock (lockObject)
            {
                bool success = false;               
                bool isAccess = true;

                // Without a functions manager the dialog is skipped and access stays granted.
                if (!warningShown && this.functionsManager != null)
                {
                    if (AladdinCommandServices.Properties.Resources.Culture == null)
                    {
                        AladdinCommandServices.Properties.Resources.Culture = this.kernel.ServicesManager.GetUICulture();
                    }
                    object[] results = this.functionsManager.DisplayComplexDialogBoxNoBorder("CommonWarningDialog"
                        , new object[] { AladdinCommandServices.Properties.Resources.Message_Test_Command });
                    if (results != null && results.Length > 0 && "1".Equals(results[0].ToString()))
                    {
                        isAccess = warningShown = true;
                    }
                    else
                    {
                        isAccess = warningShown = false;
                    }
                }

                // Anything but exactly one ExecuteServiceArgs, or a provider in timeout, returns
                // false without contacting the device.
                if (isAccess && arguments != null && arguments.Length == 1 && arguments[0] is DtmCommonShared.Common.ExecuteServiceArgs 
                    && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {
                    if(!CheckAndSendEnterTestCommand())
                    {
                        this.functionsManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.ICOERROR, MsgStyle.STYLE_MODAL_APPLICATION, MsgBt.BUTTON_OK, AladdinCommandServices.Properties.Resources.Message_Title_Test_Command),
                       new List<string>() { AladdinCommandServices.Properties.Resources.Message_Test_Command_Failed });
                    }
                    else
                    {
                        ushort unitId = 0;
                        ushort address = 8501;
                        ushort value = 0;
                        DtmCommonShared.Common.ExecuteServiceArgs service = arguments[0] as DtmCommonShared.Common.ExecuteServiceArgs;
                        // An owner missing from the mapping yields unit id 0; the read is still
                        // attempted with that id, but the write below is skipped for such owners.
                        unitId = GetUnitId(service.OwnerId);
                        success = this.CommunicationProvider.ReadParameter(unitId, address, out value);
                        if (success)
                        {
                            if(service.CommandType == DtmCommonShared.Common. CommandType.COIL)
                            {
                                // Only the exact string "OPEN" clears bit 0; every other command
                                // sets it.
                                value = service.Command == "OPEN" ? (ushort)(value & ~1) : (ushort)(value | 1);
                            }
                            else if(service.CommandType == DtmCommonShared.Common.CommandType.TEST)
                            {
                                // Only "SET" sets the bit and any other command clears it, so
                                // 0x0301 with a TEST command of "CLEAR" becomes 0x0201; PAIRING
                                // below follows the same rule.
                                value = service.Command == "SET" ? (ushort)(value | 256) : (ushort)(value & ~256);
                            }
                            else if (service.CommandType == DtmCommonShared.Common.CommandType.PAIRING)
                            {
                                value = service.Command == "SET" ? (ushort)(value | 512) : (ushort)(value & ~512);
                            }

                            // Reset so that a successful read alone does not report success and
                            // only the write decides the result; an unrecognized CommandType
                            // writes the read value back unchanged.
                            success = false;
                            if (AvatarTopology?.UnitIDMapping?.ContainsKey(string.Format(PARAMETER_BRICK_PATH, service.OwnerId)) == true && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                            {
                                bool isSucessWrite = this.CommunicationProvider.WriteParameter(unitId, address, value);
                                Trace.WriteLine("SHG::TestCommandService::TestCommand()::UnitId=" + unitId + " Address=" + address + " Value=" + value + " isSucess=" + isSucessWrite);
                                success = isSucessWrite;
                            }
                        }
                        else
                        {
                            // The read failed, so nothing is written and the result stays false.
                            this.functionsManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.ICOERROR, MsgStyle.STYLE_MODAL_APPLICATION, MsgBt.BUTTON_OK, AladdinCommandServices.Properties.Resources.Message_Title_Test_Command),
                           new List<string>() { "Test Command failed." });
                        }
                    }                    
                    // Runs whether entering test mode, the read or the write failed.
                    this.CommunicationProvider.DisconnectAll();
                }
                return new object[] { success };
            }  
        }
        // [COIL] - Open  : (value & ~1)  -> bit 0 (0)
        // [COIL] - Lock  : (value | 1) -> bit 0 (1)

        // [TEST] - Enter : (value | 256)  -> bit 8 (1)
        // [TEST] - Exit  : (value & ~256) -> bit 8 (0)

        // [PAIRING] - Enter : (value | 512) -> 9 (1)
        // [PAIRING] - Exit  : (value & ~512) -> 9 (0)

        private bool CheckAndSendEnterTestCommand()
        {
            // Returns true without writing when the status read succeeds and bit 6 is already set.
            // Otherwise it reads 8503, sets bit 4 and writes the register back with its other bits
            // kept, so 0x0008 becomes 0x0018. Any failed read or write returns false.
            bool isSucess = false;
            ushort value = 0;
            if (this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
            {
                isSucess = this.CommunicationProvider.ReadParameter(3201, out value);
                Trace.WriteLine("SHG::TestCommandService::CheckAndSendEnterTestCommand()::TestModeSts::UnitId=" + 255 + " Address=" + 3201 + " Value=" + value + " isSucess=" + isSucess);
                // bit6 - State of the test mode (0x0040)
                if (isSucess && (value & 64) != 64)
                {
                    isSucess = this.CommunicationProvider.ReadParameter(8503, out value);
                    if(isSucess)
                    {
                        //bit4 - Enter the Test mode (0x0010)
                        value = (ushort)(value | 16);
                        isSucess = this.CommunicationProvider.WriteParameter(8503, value);
                        Trace.WriteLine("SHG::TestCommandService::CheckAndSendEnterTestCommand()::EnterTestModeCmd::UnitId=" + 255 + " Address=" + 8503 + " Value=" + value + " isSucess=" + isSucess);                        
                    }
                }
            }
            return isSucess;
        }      
    }
}
