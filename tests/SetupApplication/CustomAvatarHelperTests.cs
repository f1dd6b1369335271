/*
 * Tests reading custom avatar files with CustomAvatarHelper. A hand-written file is read and
 * validated. An avatar of a started DTM is saved, read back and written into its model. Read
 * writes its file to a temporary path and deletes it afterwards. The save test puts its file in
 * the custom avatars folder under a unique name and deletes it in finally.
 */
using System;
using System.IO;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonShared;
using DtmCommonShared.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.SetupApplication
{
    /// <summary>
    /// Reading a custom avatar file, as the import of a custom avatar file does before copying it: the avatar, its
    /// devices (named from their commercial references) and its parameters, and whether the data are valid.
    /// </summary>
    public class CustomAvatarHelperTests
    {
        /// <summary>
        /// Only the avatar id varies between calls; custom_avatar_id, the parameter and the two
        /// devices are fixed. The file is deleted in finally, after GetCustomAvatarData has
        /// returned or thrown.
        /// </summary>
        private static AvatarInfoEx Read(string avatarId)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path,
                    "<?xml version='1.0' encoding='utf-8'?>" +
                    "<CustomAvatar version='0.1' custom_avatar_id='CustomPump1' id='" + avatarId + "' type='Avatar'>" +
                    "<Parameters><Parameter id='D1067' value='Level'/></Parameters>" +
                    "<DeviceList>" +
                    "<Device deviceNumber='1' tag='Starter1' comRef='TPRSS025' IsOptionalDevice='False' IsPvDevice='False'/>" +
                    "<Device deviceNumber='2' tag='IO1' comRef='TPRAN2X1' IsOptionalDevice='False' IsPvDevice='True'>" +
                    "<Port devicePortName='AnalogInput00' avatarPortName='PVSensor0' avatarPortLabel='Level'/></Device>" +
                    "</DeviceList></CustomAvatar>");
                return CustomAvatarHelper.GetCustomAvatarData(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ACustomAvatarFileIsReadAndValid()
        {
            // With id A001 the data are expected to be valid.
            AvatarInfoEx avatar = Read("A001");

            Assert.True(CustomAvatarHelper.IsCustomAvatarDataValid(avatar));
            Assert.Equal("CustomPump1", avatar.CustomAvatarID);
            Assert.Equal(AvatarType.Avatar, avatar.Type);
            // ParametersXml keeps the file's Parameters element as XML text.
            Assert.StartsWith("<Parameters>", avatar.ParametersXml);
            Assert.Equal(2, avatar.Devices.Count);
            // Device ids come from the commercial references, in file order: TPRSS025 gives
            // SafeSwitch and TPRAN2X1 gives AnalogIO.
            Assert.Equal("SafeSwitch", avatar.Devices[0].Id);
            Assert.Equal(DeviceType.DEVICE, avatar.Devices[0].Type);
            Assert.Equal("AnalogIO", avatar.Devices[1].Id);
            Assert.Equal(DeviceType.IO, avatar.Devices[1].Type);
            Assert.True(avatar.Devices[1].IsPvDevice);
            Assert.Equal("PVSensor0", avatar.Devices[1].DevicePort[0].AvatarPortName);
        }

        [Fact]
        public void TheSystemAvatarIsNoValidCustomAvatar()
        {
            // Only the id differs from the valid file, yet with S001 the data are refused.
            Assert.False(CustomAvatarHelper.IsCustomAvatarDataValid(Read("S001")));
        }

        /// <summary>
        /// An avatar saved as a custom avatar as My Avatars saves it (003 MyAvatarPresenter's SaveCustomAvatar), its setting
        /// then changed: the file, read as its import reads it, is valid, and written into the avatar's model as My Avatars
        /// adds a custom avatar (003 UpdateCustomerAvatarData), it brings the setting back.
        /// </summary>
        [Fact]
        public void AnAvatarSavedAsACustomAvatarImportsBackWithItsSettings()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001");
            IKernel kernel = TopologyTests.Kernel(dtm);
            AvatarInfo avatar = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology").Avatars.Find(a => a.ID == "D001");
            // The DeviceParameters model of the slot the avatar is placed in.
            IModel model = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#" + avatar.SlotId + "#DeviceModule.CD.ParameterModel").GetModel("DeviceParameters");
            IAttribute d414 = (IAttribute)model.GetChild("CFG#CONFIGURATION|PRM#D414|ATB#Value");
            // A unique file name, so that no custom avatar already in the folder is overwritten.
            string id = "Test" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(CustomAvatarHelper.GetCustomAvatarsFilePath(), id + ".xml");
            try
            {
                // 500 is saved, then the value is changed to 230 so that a restore can be told
                // apart from the current value.
                d414.ChangeFromString(this, "500");
                Assert.True(CustomAvatarHelper.SaveAvatar(avatar, id, kernel));
                d414.ChangeFromString(this, "230");

                AvatarInfoEx saved = CustomAvatarHelper.GetCustomAvatarData(file);
                Assert.True(CustomAvatarHelper.IsCustomAvatarDataValid(saved));
                // Loading the saved parameters file brings the value back to 500.
                model.SetFileContent("AvatarParameters", CreateAvatarHelper.GetFileVersion("AvatarParameters", saved.ID), saved.ParametersXml);
                Assert.Equal("500", d414.AsString());
                // Reset to 230, so the settings file is shown to restore the value on its own.
                d414.ChangeFromString(this, "230");
                model.SetFileContent("AvatarSettings", CreateAvatarHelper.GetFileVersion("AvatarSettings", saved.ID), saved.SettingFileData, "AvatarSettings");
                Assert.Equal("500", d414.AsString());
                // The DTM must still release after its model was written to.
                Assert.True(dtm.PrepareToRelease());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
