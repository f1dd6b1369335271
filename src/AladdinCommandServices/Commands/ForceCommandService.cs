/*
 * Forces a device parameter, either as a whole value or as a two-bit state at a given bit
 * position, once the user has accepted a warning and the device is in forced mode. DoExecute runs
 * under a per-instance lock. It shows the warning until it is accepted and calls
 * CheckAndSendEnterForceCommand. It then resolves the unit id through the base class, optionally
 * builds the new value by read-modify-write in GetCurrentValueAndAppendNewValue, and writes it
 * only for owners present in the unit id mapping. Connections are closed after each attempt that
 * passed the argument checks.
 */
using ArchitectureLayer;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using DtmCommonShared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows;

namespace AladdinCommandServices.Commands
{
    public class ForceCommandService : CommandBaseService
    {
       public const string ServiceId = "ForceCommandService";
       /// <summary>
       /// Set once the user accepts the warning, so this instance does not show the dialog again; a
       /// decline leaves it false and the dialog reappears on the next call.
       /// </summary>
       bool warningShown = false;
       object lockObject = new object();

        public ForceCommandService(IArchitectureElement serviceOwner)
            : base(ForceCommandService.ServiceId, serviceOwner)
        {

        }

        protected override object[] DoExecute(params object[] arguments)
        {
            // Serializes calls so that warningShown and the multi-step read-modify-write sequence
            // on the device are not interleaved between callers.
            lock (lockObject)
            {
                bool success = false;
                bool isAccess = true;
                
                // With no functions manager no dialog can be shown, and isAccess keeps its initial
                // true.
                if (!warningShown && this.functionsManager != null)
                {
                    // Culture is a static setting shared by all users of the resources, so it is
                    // filled from the kernel's UI culture only when nothing has set it yet.
                    if (AladdinCommandServices.Properties.Resources.Culture == null)
                    {
                        AladdinCommandServices.Properties.Resources.Culture = this.kernel.ServicesManager.GetUICulture();
                    }
                    object[] results = this.functionsManager.DisplayComplexDialogBoxNoBorder("CommonWarningDialog"
                        , new object[] { AladdinCommandServices.Properties.Resources.Message_Force_Command });
                    // Only a first result whose string form is "1" counts as acceptance; a null or
                    // empty result counts as a decline.
                    if (results != null && results.Length > 0 && "1".Equals(results[0].ToString()))
                    {
                        isAccess = warningShown = true;
                    }
                    else
                    {
                        isAccess = warningShown = false;
                    }
                }

                // Arguments must be exactly one ExecuteServiceArgs; otherwise nothing is sent,
                // DisconnectAll is skipped and the result is false.
                if (isAccess && arguments != null && arguments.Length == 1 && arguments[0] is DtmCommonShared.Common.ExecuteServiceArgs 
                    && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {
                    if (!CheckAndSendEnterForceCommand())
                    {
                        this.functionsManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.ICOERROR, MsgStyle.STYLE_MODAL_APPLICATION, MsgBt.BUTTON_OK, AladdinCommandServices.Properties.Resources.Message_Title_Force_Command),
                       new List<string>() { AladdinCommandServices.Properties.Resources.Message_Force_Command_Failed });
                    }
                    else
                    {
                        ushort unitId = 0;
                        ushort address = 0;
                        ushort value = 0;
                        DtmCommonShared.Common.ExecuteServiceArgs service = arguments[0] as DtmCommonShared.Common.ExecuteServiceArgs;
                        unitId = GetUnitId(service.OwnerId);
                        value = service.Value;
                        address = service.Address;
                        // Without StartingBit, or with StartingBit but no ForceCommand, the
                        // caller's Value is written to the address unchanged.
                        if (service.StartingBit.HasValue)
                        {
                            if (service.ForceCommand.HasValue)
                            {
                                ushort newValue = 0;
                                if (GetCurrentValueAndAppendNewValue(unitId, address, service, out newValue))
                                {
                                    value = newValue;
                                }
                                else
                                {
                                    // A zero address disables the write below, so a failed read
                                    // never leads to writing an unread value.
                                    address = 0;
                                }
                            }
                        }

                        // The write also requires a non-zero address, so an argument whose Address
                        // is 0 is never written either.
                        if (AvatarTopology?.UnitIDMapping?.ContainsKey(string.Format(PARAMETER_BRICK_PATH, service.OwnerId)) == true && address != 0)
                        {
                            bool isSucessWrite = this.CommunicationProvider.WriteParameter(unitId, address, value);
                            Trace.WriteLine("SHG::ForceCommandService::ForceCommand()::UnitId=" + unitId + " Address=" + address + " Value=" + value+ " isSucess=" + isSucessWrite);
                            success = isSucessWrite;
                        }
                    }
                    
                    // Runs whether or not entering forced mode and the write succeeded.
                    this.CommunicationProvider.DisconnectAll();
                }
                return new object[] { success };
            }
        }

        /// <summary>
        /// Reads the current register, replaces the two bits starting at StartingBit with the code
        /// for the requested state, and returns the rebuilt 16-bit value. For example, a current
        /// value of 0x0000 with StartingBit 3 gives 0x0008 for ON, 0x0010 for FORCED_ON and 0x0000
        /// for OFF. A ForceCommand that matches no case leaves the bits as read, and the method
        /// still reports success. Returns false with newValue 0 when args is null, StartingBit is
        /// missing, the provider is in timeout or the read fails.
        /// </summary>
        private bool GetCurrentValueAndAppendNewValue(ushort unitId, ushort address, DtmCommonShared.Common.ExecuteServiceArgs args, out ushort newValue)
        {
            bool isSucess = false;
            newValue = 0;
            if(args != null)
            {
                if(args.StartingBit.HasValue && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {                    
                    if (!this.CommunicationProvider.ReadParameter(unitId, address, out newValue))
                    {
                        newValue = 0;
                        return false;
                    }
                    // GetBytes of a ushort yields two bytes, so the array holds 16 bits, with
                    // index 0 as the least significant bit.
                    BitArray ba = new BitArray(BitConverter.GetBytes(newValue));                    
                    int bitPos = args.StartingBit.Value;
                    switch(args.ForceCommand)
                    {
                        case DtmCommonShared.Diagnostics.ToggleState.OFF :
                            ba[bitPos++] = false;
                            ba[bitPos] = false;
                            break;

                        case DtmCommonShared.Diagnostics.ToggleState.ON:
                            ba[bitPos++] = true;
                            ba[bitPos] = false;
                            break;

                        case DtmCommonShared.Diagnostics.ToggleState.FORCED_ON:
                            ba[bitPos++] = false;
                            ba[bitPos] = true;
                            break;
                    }
                    // CopyTo packs the 16 bits into the low half of an int, which the cast back to
                    // ushort keeps.
                    int[] array = new int[1];
                    ba.CopyTo(array, 0);
                    newValue = (ushort)array[0];
                    isSucess = true;
                }
            }
            return isSucess;
        }

        /// <summary>
        /// Returns true without writing when the status read succeeds and bit 2 is already set.
        /// Otherwise it reads 8503, sets bit 6 and writes the register back with its other bits
        /// kept, so 0x0008 becomes 0x0048. Any failed read or write returns false.
        /// </summary>
        private bool CheckAndSendEnterForceCommand()
        {
            bool isSucess = false;
            if (this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
            {
                ushort value;
                isSucess = this.CommunicationProvider.ReadParameter(3201, out value);
                Trace.WriteLine("SHG::ForceCommandService::CheckAndSendEnterForceCommand()::ForcedModeSts::UnitId=" + 255 + " Address=" + 3201 + " Value=" + value + " isSucess=" + isSucess);
                // 0x0004 - bit2 State of forced mode and not in diagnosis mode
                if (isSucess && (value & 4) != 4)
                {
                    isSucess = this.CommunicationProvider.ReadParameter(8503, out value);
                    if(isSucess)
                    {
                        //0x0040 - bit6 Enter the Force Mode
                        value = (ushort)(value | 64);
                        isSucess = this.CommunicationProvider.WriteParameter(8503, value);
                        Trace.WriteLine("SHG::ForceCommandService::CheckAndSendEnterForceCommand()::EnterForcedModeCmd::UnitId=" + 255 + " Address=" + 8503 + " Value=" + value + " isSucess=" + isSucess);
                    }
                }
            }
            return isSucess;
        }
    }
}
