/*
 * Connects a device panel on the HMI to three device-model attributes: the device logo path, the
 * product range logo path and the product range name. InitializePresenter must run first, because
 * it stores the panel id, fetches the functions provider and registers the three links.
 * ReleasePresenter removes those links again. NotificationLinkedDataHasChanged receives linked
 * data changes, caches the three values and pushes them to the HMI. TreatCurrentRequest answers
 * HMI reads from that cache and sends action requests on to either the functions provider or the
 * system device brick.
 */
namespace GUIDeviceLibrary.MyDevice
{
  using System;
  using KernelInterfaces;
  using KernelInterfaces.Techno;
  using ArchitectureLayer.Services;
  using UIMessagesLibrary.UISpecificMessages;
  using GUILibraryInterfaces.UIPresenter;
  using RENLAVO.FM.Architecture;
  using RENLAVO.SysDev.Architecture;

  /// <summary>
  /// Represents the business logic for device specific stuff.
  /// </summary>
  public class MyDeviceBusinessPresenter : FunctionalBusinessPresenter, IAsynchronousServiceLauncher
  {
    #region Constant

    /// <summary>
    /// Device bitmap attribute
    /// </summary>
    private const string deviceBitmapAttributePath = "#SystemDeviceModule#" +
      "SystemDeviceModule" + ".CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.TabsPanel.TopologyPanel|ATB#topologyTabPage.DeviceLogo.bitmapPath";

    /// <summary>
    /// Product range bitmap attribute
    /// </summary>
    private const string productRangeBitmapAttributePath = "#SystemDeviceModule#" +
      "SystemDeviceModule" + ".CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.TabsPanel.TopologyPanel|ATB#topologyTabPage.ProductRange.bitmapPath";

    /// <summary>
    /// Product range name attribute
    /// </summary>
    private const string productRangeAttributePath = "#SystemDeviceModule#" +
      "SystemDeviceModule" + ".CD.ExtraData.ParameterModel|MDL#LocalizableDatas|CFG#DeviceView.TabsPanel.TopologyPanel|ATB#topologyTabPage.ProductRange.name";
    #endregion

    #region Fields

    /// <summary>
    /// device bitmap
    /// </summary>
    private string deviceBitmap;

    /// <summary>
    /// product range bitmap
    /// </summary>
    private string productRangeBitmap;

    /// <summary>
    /// product range name
    /// </summary>
    private string productRangeName;

    /// <summary>
    /// DD.FM.Architecture reference
    /// </summary>
    private IFunctionsProvider functionsManager;

    /// <summary>
    /// System device module brick
    /// </summary>
    private SystemDeviceBrick systemDevice;
    #endregion

    #region Methods

    /// <summary>
    /// Implements the IAsynchronousServiceLauncher interface.
    /// </summary>
    public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner owner, object[] result)
    {
    }

    /// <summary>
    /// Throws when id is null or empty or when the kernel is missing, and otherwise always returns
    /// true. ExecuteFunction requests depend on the functions provider fetched here, so this call
    /// must come before them.
    /// </summary>
    public override bool InitializePresenter(string id)
    {
      if (string.IsNullOrEmpty(id))
      {
        throw new ArgumentNullException("id", "Panel Id can't be null");
      }

      if (kernel == null)
      {
        throw new ArgumentNullException("kernel can't be null");
      }

      this.panelId = id;

      #region Get DD.FM.Architecture brick

      // The element id is the domain id followed by the function module path, so for a domain id D
      // the lookup key is D#FunctionModule#FunctionModule.DD.UserFunctions.
      this.functionsManager = this.kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(this.kernel.DomainId +
        "#FunctionModule#FunctionModule.DD.UserFunctions").functionsProvider;

      #endregion
      this.LinkIdentifyInterface(true);
      return true;
    }

    /// <summary>
    /// Removes the three links registered during initialization and always returns true.
    /// </summary>
    public override bool ReleasePresenter()
    {
      this.LinkIdentifyInterface(false);
      return true;
    }

    /// <summary>
    /// Raises the deviceBitmap changed notification.
    /// </summary>
    public override void NotificationLinkedDataHasChanged(object objectId, object newValue)
    {
      // Only string ids are handled, and any other id type is ignored without notifying the HMI.
      string objectIdString = objectId as string;
      if (objectIdString != null)
      {
        if (objectIdString.Equals("DeviceBitmap"))
        {
          // The incoming bitmap value is turned into a full path by the kernel before it is cached
          // and sent, and TreatCurrentRequest later returns this cached copy.
          this.deviceBitmap = this.kernel.GetFullAbsoluteBinPath(newValue.ToString());
          this.SendInfoToHMI(objectIdString, this.deviceBitmap);
          return;
        }

        if (objectIdString.Equals("Product_Range_Bitmap"))
        {
          this.productRangeBitmap = this.kernel.GetFullAbsoluteBinPath(newValue.ToString());
          this.SendInfoToHMI(objectIdString, this.productRangeBitmap);
          return;
        }

        if (objectIdString.Equals("Product_Range_Name"))
        {
          // The name is cached as plain text, with no path conversion.
          this.productRangeName = newValue.ToString();
          this.SendInfoToHMI(objectIdString, this.productRangeName);
          return;
        }

        // Any linked id other than the three cached ones is passed on as a generic
        // property-changed event carrying the raw value.
        NotificationLinkedPropertyChanged eventMessage = new NotificationLinkedPropertyChanged(this.panelId);
        eventMessage.PropertyName = objectIdString;
        eventMessage.PropertyValue = newValue;

        UiEventMessage[] eventMessages = { eventMessage };
        base.NotifyHMIEventOccured(eventMessages);
      }
    }

    /// <summary>
    /// Register Link
    /// </summary>
    private void LinkIdentifyInterface(bool linkState)
    {
      // With no linker nothing is registered or removed, so no change notices arrive for these ids
      // and the cached values stay null.
      if (this.Linker != null)
      {
        if (linkState)
        {
          #region Link Registration

          // Each link key must match the ids tested in NotificationLinkedDataHasChanged and
          // TreatCurrentRequest. The attribute path is the domain id followed by the constant
          // path.
          this.Linker.RegisterLink("DeviceBitmap", this.kernel.DomainId + MyDeviceBusinessPresenter.deviceBitmapAttributePath);
          this.Linker.RegisterLink("Product_Range_Bitmap", this.kernel.DomainId +
            MyDeviceBusinessPresenter.productRangeBitmapAttributePath);
          this.Linker.RegisterLink("Product_Range_Name", this.kernel.DomainId + MyDeviceBusinessPresenter.productRangeAttributePath);

          #endregion
        }
        else
        {
          #region Unlink Registration

          // Links are removed by key only, so these must be the same strings used at registration.
          this.Linker.UnRegisterLink("DeviceBitmap");
          this.Linker.UnRegisterLink("Product_Range_Bitmap");
          this.Linker.UnRegisterLink("Product_Range_Name");

          #endregion
        }
      }
    }

    /// <summary>
    /// Send some answer to the HMI
    /// </summary>
    private void SendInfoToHMI(string controlId, object newValue)
    {

      // Wraps one value in an EventInfo addressed to this panel and sends it as a one-element
      // batch.
      EventInfo eventInfoMessage = new EventInfo(this.panelId);
      eventInfoMessage.InfoId = controlId;
      eventInfoMessage.Value = newValue;

      UiEventMessage[] infoMessages = { eventInfoMessage };
      this.NotifyHMIEventOccured(infoMessages);
    }

    /// <summary>
    /// Returns null for any request type other than the two handled here, and for action requests
    /// that have no arguments.
    /// </summary>
    public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
    {
      UiResponseMessage returnedMessage = null;

      if (request is GetInfoRqst)
      {
        GetInfoRqst infoRequest = request as GetInfoRqst;
        GetInfoRsp infoResponse = new GetInfoRsp(panelId);
        returnedMessage = infoResponse;

        // A known id is answered with its cached value, which is null until the first matching
        // notification arrives. An unknown InfoId still gets a GetInfoRsp, but its InfoId and
        // Value are left unset.
        switch (infoRequest.InfoId)
        {
          case "DeviceBitmap":
            infoResponse.InfoId = infoRequest.InfoId;
            infoResponse.Value = this.deviceBitmap;
            break;
          case "Product_Range_Bitmap":
            infoResponse.InfoId = infoRequest.InfoId;
            infoResponse.Value = this.productRangeBitmap;
            break;
          case "Product_Range_Name":
            infoResponse.InfoId = infoRequest.InfoId;
            infoResponse.Value = this.productRangeName;
            break;
          default:
            break;
        }
      }
      else if (request is PerformActionRqst)
      {
        PerformActionRqst actionRequest = request as PerformActionRqst;
        if (actionRequest.Arguments != null)
        {
          returnedMessage = new PerformActionRsp(this.panelId);
          // The string form of the arguments is used as the function or service id. An unknown
          // ActionId still returns a response, but nothing is run.
          string functionId = actionRequest.Arguments.ToString();
          switch (actionRequest.ActionId)
          {
            case "ExecuteFunction":
              // This presenter is passed as the launcher, and its asynchronous completion callback
              // is empty, so any completion notice it receives is ignored.
              functionsManager.ExecuteFunctionId(functionId, this);
              break;
            case "ExecuteService":
              this.ExecuteService(functionId);
              break;
          }
        }
      }

      return returnedMessage;
    }

    /// <summary>
    /// Execute the specified service in parameter
    /// </summary>
    private void ExecuteService(string serviceId)
    {
      // The system device brick is looked up on first use. If the element is not a
      // SystemDeviceBrick, the cast yields null and the lookup is tried again on the next call.
      if (this.systemDevice == null)
      {
        this.systemDevice = this.kernel.ElementsProvider.GetElement<DeviceBrick>(this.kernel.DomainId +
          "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice") as SystemDeviceBrick;
      }

      // The service runs only if it exists and its initialization returns true, and otherwise the
      // request does nothing.
      if (this.systemDevice != null && this.systemDevice.SynchronousServiceExists(serviceId) && this.systemDevice.InitSynchronousDeviceService(
        serviceId, null))
      {
        this.systemDevice.ExecuteSynchronousDeviceService(serviceId, null);
      }
    }
    #endregion
  }
}
