/*
 * Backs the add-avatar dialog, answering its get and set requests by id. On the read side it
 * serves the avatar catalog from an XML data file, the favorites from a binary file under the
 * user's application-data folder, custom avatars built by matching the custom list against the
 * catalog, the island's remaining space, and the drive's reference. On the write side it saves
 * favorites and shows warning boxes through the functions manager. favAvatarCollection is shared
 * by the favorites load, the favorites save and ReleasePresenter, which writes it back on close.
 * When the data folder is zipped, tempFileInformation holds the isolated-storage copy made by the
 * catalog read, and release deletes it. InitializePresenter must run before any message-box
 * request, because it is what obtains _functionManager.
 */
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using DtmCommonPresenter.Common;
using DtmCommonPresenter.Properties;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter
{
    public class AddAvatarDialogPresenter : PSDialogBoxGenericPresenter
    {
        /// <summary>
        /// Filled by ExtractFileToIsoLatedStorage when the data folder is zipped: index 0 is the
        /// readable path used by GetAllAvatarList, and index 1 is passed to
        /// DeleteIsolatedStorageFile on release. It is set to null after deletion.
        /// </summary>
        private string[] tempFileInformation = new string[2];

        /// <summary>
        /// Holds the favorites last loaded or saved, and is written back to disk on release. An
        /// UpdateFavList call whose value is not a FavAvatarCollection leaves it null.
        /// </summary>
        private FavAvatarCollection favAvatarCollection;
        private AladdinParametersManager.IDtmCommonParametersManagerPort aladdinParameterManagerPort;

        /// <summary>
        /// These three attributes are resolved lazily through their properties and cached once a
        /// lookup returns non-null.
        /// </summary>
        private IAttribute islandWidthAttr;
        private IAttribute islandEnergyConsumptionAttr;
        private IAttribute islandMaxWidthAttr;
        private FunctionsManagerBrick _functionManager;
        private AvatarTopology avatarTopology;

        /// <summary>
        /// Element paths inside the drive's device parameter model, looked up through
        /// AladdinParameterManagerPort.
        /// </summary>
        private const string ISLAND_WIDTH_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D416|ATB#Value";
        private const string ISLAND_ENERGY_CONSUMPTION_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D_EnergyConsumption|ATB#Value";
        private const string ISLAND_MAX_WIDTH_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D417|ATB#Value";
        private const string FunctionsManagerBrickPath = "FunctionModule#FunctionModule.DD.UserFunctions";
        /// <summary>
        /// {0} is a slot id, so "DEV#Drive" gives
        /// "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel".
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// Name of the group whose ByteCount attribute is summed across NA-type avatars.
        /// </summary>
        private const string inputIOScanGroupName = "InputParameters";

        /// <summary>
        /// Returns false without a kernel. Otherwise it keeps id as the sender id for every
        /// response and fetches the functions manager under the kernel's domain-id prefix.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            if (kernel == null)
                return false;

           panelId = id;
            _functionManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(kernel.DomainId + "#" + FunctionsManagerBrickPath);

            return true;
        }

        /// <summary>
        /// Dispatches on InfoId. Unknown ids, other request types and the two message-box ids all
        /// return null.
        /// </summary>
        public override UiResponseMessage TreatCurrentExternalRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;
            string responseValue;
            if (request is GetInfoRqst getInfoRqst)
            {
                switch (getInfoRqst.InfoId)
                {
                    case "GET_AVATAR_LIST":

                        GetInfoRsp infoRes = new GetInfoRsp(panelId);
                        // Value is a two-element array: the catalog, and the bitmaps folder
                        // against which the dialog can resolve avatar images.
                        infoRes.Value = new object[] { GetAllAvatarList(), kernel.FilesManager.BitmapsFolderAbsolutePath };
                        response = infoRes;
                        break;

                    case "GET_FAV_AVATAR_LIST":

                        response = new GetInfoRsp(panelId) { Value = GetFavAvatarList() };
                        break;

                    case "GET_CUSTOM_AVATAR_LIST":
                        response = new GetInfoRsp(panelId) { Value = CreateCustomAvatarList() };
                        break;

                    case "GET_AVAILABLE_SPACE_DETAILS":
                        response = new GetInfoRsp(panelId) { Value = GetAvailableSpaceDetails() };
                        break;
                    case "GET_DEVICE_REFERENCE":
                        // Formats to the drive's parameter brick, the same path
                        // AladdinParameterManagerPort reads.
                        string inputDevicePMPath=string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
                        ParametersManagerBrick inputDevicePMBrick =kernel.ElementsProvider.GetElement<ParametersManagerBrick>(inputDevicePMPath);
                        // The null-conditionals turn a missing brick or attribute into a null
                        // Value instead of an exception.
                        responseValue = (inputDevicePMBrick?.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value")as IAttribute)?.AsString();
                         response = new GetInfoRsp(panelId) { Value = responseValue };
                        break;
                }
            }
            else if (request is SetInfoRqst setInfoRqst)
            {
                switch (setInfoRqst.InfoId)
                {
                    case "SET_FAV_LIST":

                        // Fails when the value is not a FavAvatarCollection or when writing the
                        // file throws.
                        if (UpdateFavList(setInfoRqst.Value))
                            response = new SetInfoRsp(panelId) { Success = true };
                        else
                            response = new SetInfoRsp(panelId) { Success = false };

                        break;
                    case "ShowAvailableSpace_Warning":

                        DisplayMessageBox(Properties.Resources.Message_Title_AvailableSpace, new List<string> { Resources.Message_AvailableSpace_Warning }, MsgIco.Warning, MsgStyle.Application, MsgBt.Ok);
                        break;
                    case "ShowMessage":
                        // Value must be non-null, because its ToString text becomes the message.
                        DisplayMessageBox(Resources.Message_Title_Add_Avatar, new List<string> { setInfoRqst.Value.ToString() }, MsgIco.Warning, MsgStyle.Application, MsgBt.Ok);
                        break;
                }
            }

            return response;
        }

        /// <summary>
        /// Returns the button the user pressed, as reported by the functions manager.
        /// </summary>
        protected MsgBt DisplayMessageBox(string caption, List<string> message, MsgIco msgIco, MsgStyle msgStyle, MsgBt msgBt)
        {
            var msgConf = new MsgConf(msgIco, msgStyle, msgBt, caption);
            return _functionManager.DisplayMessageDialogBox(msgConf, message);
        }

        public override bool ReleasePresenter()
        {
            // Saves the favorites before base release. If they were never loaded, the field is
            // null and nothing is written.
            UpdateFavList(favAvatarCollection);
            if (kernel != null
                && kernel.FilesManager.DataFolderZipped
                && tempFileInformation != null
                && tempFileInformation.Length > 0)
            {
                // Deletes the isolated-storage copy by its index-1 entry, then nulls the array so
                // a second release skips deletion.
                kernel.FilesManager.DeleteIsolatedStorageFile(tempFileInformation[1]);
                tempFileInformation = null;
            }
            return base.ReleasePresenter();
        }

        /// <summary>
        /// Loads the custom list and a fresh catalog, then matches each custom entry to the first
        /// catalog avatar with the same id. The match is copied, and the custom id, location and
        /// devices are overlaid on the copy. Custom entries whose id is absent from the catalog are
        /// dropped. Calling GetAllAvatarList here re-extracts the catalog in zipped mode and
        /// replaces tempFileInformation.
        /// </summary>
        private AvatarInformationCollection CreateCustomAvatarList()
        {
            AvatarInformationCollection customAvatarInformation = new AvatarInformationCollection();
            List<Avatar> customAvatars = CustomAvatarHelper.GetCustomAvatarsList();

            AvatarInformationCollection avatarInformation = GetAllAvatarList();

            for (int i = 0; i < customAvatars.Count; i++)
            {
                Avatar avatar = avatarInformation.AvatarInformation.Find(x => x.id.Equals(customAvatars[i].id));

                if (avatar != null)
                {
                    // The as-cast skips the entry if CreateObjectCopy returns something other than
                    // an Avatar.
                    avatar = avatar.CreateObjectCopy() as Avatar;
                    if (avatar != null)
                    {
                        avatar.IsCustomAvatar = true;
                        avatar.CustomAvatarID = customAvatars[i].CustomAvatarID;
                        avatar.CustomAvatarLocation = customAvatars[i].CustomAvatarLocation;
                        avatar.Devices = customAvatars[i].Devices;
                        customAvatarInformation.AvatarInformation.Add(avatar);
                    }
                }
            }

            return customAvatarInformation;
        }

        /// <summary>
        /// Takes the raw request value. A non-FavAvatarCollection nulls the field and returns false
        /// without touching the file. Any exception is swallowed and also yields false.
        /// </summary>
        private bool UpdateFavList(object avatarInfo)
        {
            bool ret = false;

            try
            {
                string path = GetFavAvatarFilePath();

                favAvatarCollection = avatarInfo as FavAvatarCollection;

                if (favAvatarCollection != null)
                {
                    using (Stream fstream = File.OpenWrite(path))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();

                        formatter.Serialize(fstream, favAvatarCollection);

                        ret = true;
                    }
                }
            }
            catch (Exception) { }

            return ret;
        }

        /// <summary>
        /// The field is reset to an empty collection first. A missing file, or an exception before
        /// the assignment, therefore returns an empty collection. Content that deserializes to
        /// another type returns null.
        /// </summary>
        private object GetFavAvatarList()
        {
            favAvatarCollection = new FavAvatarCollection();
            try
            {
                string path = GetFavAvatarFilePath();
                if (File.Exists(path))
                {
                    using (FileStream fstream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        BinaryFormatter formatter = new BinaryFormatter();
                        favAvatarCollection = formatter.Deserialize(fstream) as FavAvatarCollection;
                    }
                }
             }
            catch (Exception){}

            return favAvatarCollection;
        }

        /// <summary>
        /// Builds a path of three folders under ApplicationData ending in a file named
        /// FavoriteAvatars. When the file does not exist yet, its parent directory is created so
        /// that the first save can open it.
        /// </summary>
        private string GetFavAvatarFilePath()
        {
            string path = Path.Combine(
                Path.Combine(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        "Zallanex Electric"), "TeSys_island"), "FavoriteAvatars");

            FileInfo fi = new FileInfo(path);
            if (!fi.Exists && fi.Directory != null)
                fi.Directory.Create();

            return path;
        }

        /// <summary>
        /// Chooses the catalog source. In zipped mode the XML is extracted to isolated storage and
        /// the pair is recorded; otherwise it is read straight from the data folder. Without a
        /// kernel or files manager, filePath stays null, File.Exists(null) is false, and an empty
        /// collection is returned. Read errors are swallowed the same way.
        /// </summary>
        private AvatarInformationCollection GetAllAvatarList()
        {
            string filePath = null;

            if (kernel != null && kernel.FilesManager != null)
            {
                // Get Avatar Information File absolute path
                if (kernel.FilesManager.DataFolderZipped)
                {
                    string dataPath = kernel.GetFullAbsoluteDataPath(null, "data\\AvatarInformation.xml");

                    // Copy the File (Data File) to IsolatedStorage and retrieve isolated storage file path
                    tempFileInformation = kernel.FilesManager.ExtractFileToIsoLatedStorage(dataPath);
                    filePath = tempFileInformation[0];
                }
                else
                    filePath = Path.Combine(kernel.FilesManager.DataFolderAbsolutePath, "data/AvatarInformation.xml");
            }

            AvatarInformationCollection avatarInfoList = new AvatarInformationCollection();

            try
            {
                XmlSerializer filereader = new XmlSerializer(typeof(AvatarInformationCollection));

                if (File.Exists(filePath))
                {
                    using (FileStream xmlstreams = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        avatarInfoList = filereader.Deserialize(xmlstreams) as AvatarInformationCollection;
                    }
                }
            }
            catch (Exception) { }

            return avatarInfoList;
        }

        /// <summary>
        /// Returns five values in order: remaining avatar count (20 minus counted devices),
        /// remaining width, remaining energy (3000 minus consumption), whether an enabled SIM
        /// exists, and the summed input byte count. Unparsable or missing attributes read as 0
        /// through TryParse. Example: max width 200 and width 150 give 50; consumption 1200 gives
        /// 1800; three non-drive avatars with two devices each plus one SIM give 20 - 7 = 13.
        /// </summary>
        private object GetAvailableSpaceDetails()
        {
            ushort inputParamCount = 0;
            ushort islandWidth = 0;
            ushort islandEnergyConspResult = 0;
            ushort islandMaxWidth = 0;
            ushort noOfAvatarsCount = 0;
            bool SIMAvatarPresent = false;

            ushort.TryParse(IslandWidthAttr?.AsString(), out islandWidth);
            ushort.TryParse(IslandEnergyConsumptionAttr?.AsString(), out islandEnergyConspResult);
            ushort.TryParse(IslandMaxWidthAttr?.AsString(), out islandMaxWidth);

            int maxEnergyConsumption = 3000;
            int maxAvatarsCount = 20;

            foreach (AvatarInfo avatar in AvatarTopology.Avatars)
            {
                // Read the ByteCount value for each Avtar has Input Params and calulcate the total_ByteCount
                if (avatar.Type == AvatarType.NA)
                {
                    string paramModelPath = string.Format(PARAMETER_BRICK_PATH, avatar.SlotId);
                    ParametersManagerBrick parameterBrick = null;
                    // ContainsElement is checked first so that an absent slot brick is skipped
                    // rather than requested.
                    if (kernel.ElementsProvider.ContainsElement(paramModelPath))
                        parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramModelPath);
                    if (parameterBrick != null)
                    {
                        IModel deviceParams = parameterBrick.GetModel("DeviceParameters");
                        if (deviceParams != null)
                        {
                            // Read input IO Scan Group and calculate the byte count
                            IGroup inputIOSGroup = deviceParams.GetGroup(inputIOScanGroupName);
                            if (inputIOSGroup != null)
                            {
                                IExtendedAttribute byteCountAttr = inputIOSGroup.GetAttribute("ByteCount");
                                if (byteCountAttr != null)
                                {
                                    ushort byteCount = (ushort)byteCountAttr?.AsObject();
                                    inputParamCount += byteCount;
                                }
                            }
                        }
                    }
                }

                // Read total module count
                if (!"DEV#Drive".Equals(avatar.SlotId))
                {
                    foreach (AvatarDevice moduleAvatar in avatar.Devices)
                    {
                        noOfAvatarsCount++;
                    }

                    // Update the total module count if the module contains an enabled SIM Module
                    if (avatar.SimEnabled && !string.IsNullOrEmpty(avatar.SIMID))
                    {
                        // SIM is present
                        SIMAvatarPresent = true;

                        // Read the Simmodule paramModel information from the PMBrick
                        string simParamModelPath = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel"
                            , kernel.DomainId, avatar.SIMID);

                        ParametersManagerBrick parameterBrick = null;
                        if (kernel.ElementsProvider.ContainsElement(simParamModelPath))
                            parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(simParamModelPath);
                        // The SIM adds one to the count only when its brick exposes the Aladdin
                        // port type.
                        if (parameterBrick?.parameterManagerPort is AladdinParametersManager.IDtmCommonParametersManagerPort)
                        {
                            // Adding SIMAvatar info
                            noOfAvatarsCount++;
                        }
                    }
                }
            }

            // These are ints, so a configuration over a limit yields a negative remainder rather
            // than zero.
            int availableAvatarsCount = maxAvatarsCount - noOfAvatarsCount;
            int islandAvaialableWidth = islandMaxWidth - islandWidth;
            int availableEnergyConsumption = maxEnergyConsumption - islandEnergyConspResult;

            return new object[] {
                availableAvatarsCount,
                islandAvaialableWidth,
                availableEnergyConsumption,
                SIMAvatarPresent,
                inputParamCount };
        }

        /// <summary>
        /// Resolved once per presenter. If no "AvatarTopology" element exists, an empty one is
        /// created and registered, so later lookups by anyone share the same instance. It needs a
        /// non-null kernel.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                if (avatarTopology == null)
                {
                    if (!kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        avatarTopology = new AvatarTopology();
                        // Avatar topology does not exists. Create a new object and store it in the ElementsProvider
                        kernel.ElementsProvider.RegisterElement("AvatarTopology", avatarTopology);
                    }
                    else
                    {
                        avatarTopology =
                            kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }

                return avatarTopology;
            }
        }

        /// <summary>
        /// Cached once found. While the kernel is missing or the drive brick is not registered, it
        /// stays null and the lookup is retried on every access.
        /// </summary>
        private AladdinParametersManager.IDtmCommonParametersManagerPort AladdinParameterManagerPort
        {
            get
            {
                if (aladdinParameterManagerPort == null
                    && kernel != null
                    && kernel.ElementsProvider.ContainsElement(kernel.DomainId + "#DEV#Drive#DeviceModule.CD.ParameterModel"))
                {
                    aladdinParameterManagerPort =
                        kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel").parameterManagerPort
                            as AladdinParametersManager.IDtmCommonParametersManagerPort;
                }

                return aladdinParameterManagerPort;
            }
        }

        /// <summary>
        /// Null while the port is unavailable, which GetAvailableSpaceDetails turns into 0 through
        /// TryParse.
        /// </summary>
        private IAttribute IslandWidthAttr
        {
            get
            {
                if (islandWidthAttr == null && AladdinParameterManagerPort != null)
                {
                    islandWidthAttr = aladdinParameterManagerPort.GetElement(ISLAND_WIDTH_PATH) as IAttribute;
                }

                return islandWidthAttr;
            }
        }

        /// <summary>
        /// Same caching as IslandWidthAttr: null until the port resolves, then fixed.
        /// </summary>
        private IAttribute IslandEnergyConsumptionAttr
        {
            get
            {
                if (islandEnergyConsumptionAttr == null && AladdinParameterManagerPort != null)
                {
                    islandEnergyConsumptionAttr = aladdinParameterManagerPort.GetElement(ISLAND_ENERGY_CONSUMPTION_PATH) as IAttribute;
                }

                return islandEnergyConsumptionAttr;
            }
        }

        /// <summary>
        /// Same caching as IslandWidthAttr. A null here makes the available width equal minus the
        /// current width.
        /// </summary>
        private IAttribute IslandMaxWidthAttr
        {
            get
            {
                if (islandMaxWidthAttr == null && AladdinParameterManagerPort != null)
                {
                    islandMaxWidthAttr = aladdinParameterManagerPort.GetElement(ISLAND_MAX_WIDTH_PATH) as IAttribute;
                }

                return islandMaxWidthAttr;
            }
        }
    }
}
