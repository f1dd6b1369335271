/*
 * Mirrors a fixed set of acquisition attributes from a configuration object into cached fields and
 * re-raises their changes as ordinary .NET events for the GUI. The constructor stores the
 * configuration, sets a default window size, then LoadModel looks up each attribute by name,
 * copies its current value and, for most, subscribes to ValueChanged. Each handler refreshes its
 * cached field before firing the matching event, so listeners read the new value through the
 * property. Run and KeepTrace also write back to their attributes through ChangeFrom.
 */
using System;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ScopeCommon;
using ParametersManager.Valorizations.Attributes.Enum;

namespace ScopeGUI.Architecture.ScopeModel
{
  public class ScopeAcquisition
  {
    private readonly IConfiguration scopeAcquisitionConfig;
    #region attributes

    private bool keepTrace;
    private BooleanAttribute modelKeepTrace;
    private StringAttribute modelLastErrorMessage;
    private StringAttribute modelLastErrorService;
    private DoubleAttribute modelRemainingTime;
    private BooleanAttribute modelRun;
    private Int32EnumAttribute modelScopeStateCurrent;
    private BooleanAttribute modelStartEnable;
    private StringAttribute modelStatus;
    private BooleanAttribute modelStopEnable;
    private double remainingTime;
    private bool run;
    private ScopeStates scopeStateCurrent;
    private bool startEnable;
    private string status;
    private bool stopEnable;
    #endregion

    public ScopeAcquisition(IConfiguration scopeAcquisitionConfig)
    {
      this.scopeAcquisitionConfig = scopeAcquisitionConfig;
      // Set before LoadModel so a "WindowPoints" attribute, when present, overrides this default
      // of 180; without one the value stays 180.
      WindowPoints = 180;
      LoadModel();
    }
    #region GetterSetter


    public bool Run
    {
      get { return run; }
      set
      {
        run = value;
        // The field is updated before the attribute so the getter already returns the new value;
        // the attribute is told this instance is the source of the change.
        modelRun.ChangeFrom(this, run, true);
      }
    }

    public double RemainingTime
    { 
      get { return remainingTime; } 
    }

    public bool KeepTrace
    {
      get { return keepTrace; }
      set
      {
        keepTrace = value;
        modelKeepTrace.ChangeFrom(this, keepTrace, true);
      }
    }

    public bool StartEnable
    {
      get { return startEnable; }
    }

    public bool StopEnable
    {
      get { return stopEnable; }
    }

    public string Status
    {
      get { return status; }
    }

    public string LastErrorService
    {
      // The two error properties read their attributes directly, since no ValueChanged handler
      // keeps a cached copy for them.
      get { return modelLastErrorService.Value; }
    }

    public string LastErrorMessage
    {
      get { return modelLastErrorMessage.Value; }
    }

    public ScopeStates ScopeStateCurrent
    {
      get { return scopeStateCurrent; }
    }

    public double WindowPoints { get; set; }
    #endregion

    private void LoadModel()
    {
      
      // These lookups use direct casts, so each named attribute must exist with this exact type: a
      // null result makes the following Value read throw, and a wrong type throws
      // InvalidCastException.
      modelRun = (BooleanAttribute)scopeAcquisitionConfig.GetAttribute("Run");
      run = modelRun.Value;
      modelRun.ValueChanged += modelRun_ValueChanged;
     
      modelRemainingTime = (DoubleAttribute)scopeAcquisitionConfig.GetAttribute("RemainingRecordingTime");
      remainingTime = modelRemainingTime.Value;
      modelRemainingTime.ValueChanged += modelRemainingTime_ValueChanged;
      
      // KeepTrace is not subscribed, so keepTrace changes only through the KeepTrace setter after
      // loading.
      modelKeepTrace = (BooleanAttribute)scopeAcquisitionConfig.GetAttribute("KeepTraceActivated");
      keepTrace = modelKeepTrace.Value;
      

      modelStartEnable = (BooleanAttribute)scopeAcquisitionConfig.GetAttribute("StartEnable");
      startEnable = modelStartEnable.Value;
      modelStartEnable.ValueChanged += modelStartEnable_ValueChanged;
     
      modelStopEnable = (BooleanAttribute)scopeAcquisitionConfig.GetAttribute("StopEnable");
      stopEnable = modelStopEnable.Value;
      modelStopEnable.ValueChanged += modelStopEnable_ValueChanged;

      modelStatus = (StringAttribute)scopeAcquisitionConfig.GetAttribute("Status");
      status = modelStatus.Value;
      modelStatus.ValueChanged += modelStatus_ValueChanged;
      
      modelLastErrorMessage = (StringAttribute)scopeAcquisitionConfig.GetAttribute("LastErrorMessage");
     
      modelLastErrorService = (StringAttribute)scopeAcquisitionConfig.GetAttribute("LastErrorService");

      // Unlike the others this attribute is optional: when it is missing or not an
      // Int32EnumAttribute, scopeStateCurrent keeps the enum's default value and no change event
      // is ever raised.
      modelScopeStateCurrent = (scopeAcquisitionConfig.GetAttribute("ScopeStateCurrent") as Int32EnumAttribute);
      if (modelScopeStateCurrent != null)
      {
        scopeStateCurrent = (ScopeStates) modelScopeStateCurrent.AsObject();
        modelScopeStateCurrent.ValueChanged += modelScopeStateCurrent_ValueChanged;
      }

      var windowPoints =
        (DoubleAttribute)scopeAcquisitionConfig.GetAttribute("WindowPoints");
      if (windowPoints != null)
      {
        WindowPoints = windowPoints.Value;
      }
    }
    #region event-related declarations

    /// <summary>
    /// Each event starts with an empty handler, so the ValueChanged handlers can raise them without
    /// a null check even when nothing has subscribed.
    /// </summary>
    public event EventHandler RemainingTimeChange = (c, e) => { };
    public event EventHandler StatusChange = (c, e) => { };
    public event EventHandler StartEnableChange = (c, e) => { };
    public event EventHandler StopEnableChange = (c, e) => { };
    public event EventHandler RunChange = (c, e) => { };
    public event EventHandler ScopeStateCurrentChanged = (c, e) => { };
    #endregion


    private void modelScopeStateCurrent_ValueChanged(object sender, IAttribute attribute)
    {
      // Takes the value from the attribute passed in and casts its boxed enum to ScopeStates,
      // rather than reading the stored field.
      scopeStateCurrent = (ScopeStates) attribute.AsObject();
      
      ScopeStateCurrentChanged(this, EventArgs.Empty);
    }

    private void modelRun_ValueChanged(object sender, IAttribute attribute)
    {
      run = modelRun.Value;
      
      RunChange(this, EventArgs.Empty);
    }
    private void modelStatus_ValueChanged(object sender, IAttribute attribute)
    {
      status = modelStatus.Value;
      
      StatusChange(this, EventArgs.Empty);
    }
    private void modelStopEnable_ValueChanged(object sender, IAttribute attribute)
    {
      stopEnable = modelStopEnable.Value;
      
      StopEnableChange(this, EventArgs.Empty);
    }
    private void modelStartEnable_ValueChanged(object sender, IAttribute attribute)
    {
      startEnable = modelStartEnable.Value;
      
      StartEnableChange(this, EventArgs.Empty);
    }

    private void modelRemainingTime_ValueChanged(object sender, IAttribute attribute)
    {
      remainingTime = modelRemainingTime.Value;
      
      RemainingTimeChange(this, EventArgs.Empty);
    }
  }
}
