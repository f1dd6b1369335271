/*
 * Connects view requests about traces to the scope configuration and to the acquisition services,
 * both resolved once from the ServiceManager when the controller is built. Trace and channel state
 * lives in the configuration's TraceDataList and ChannelLinkList, which these methods read and
 * change in place. Changes the view must reflect are pushed out through the base-class
 * SendInfoToHMI with a named message and a payload. The acquisition methods pass straight through
 * to the services, and the data-access methods copy configuration state into TraceControlInfo or
 * ParamControlInfo objects for the view.
 */
#region using

using System.Collections.Generic;

using ScopeCommon;

using ScopeGUI.Architecture;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.IView;
using ScopeGUI.Services;

#endregion

namespace ScopeGUI.Controller
{
     /// <summary>
     /// Controller bound to an ITraceView that turns trace actions into configuration changes and
     /// HMI messages.
     /// </summary>
     public class TraceController : Controller<ITraceView>
     {
          #region Fields

          /// <summary>
          /// Target of the prepare, start, stop and force-trigger calls.
          /// </summary>
          private readonly IScopeServices iScopeServices;
          /// <summary>
          /// Shared configuration that holds the channel list, the trace list and the pool of free
          /// trace slots.
          /// </summary>
          private readonly IScopeConfiguration iScopeConfiguration;

          #endregion

          #region Constructor

          public TraceController(ServiceManager serviceManager): base(serviceManager)
          {
               iScopeServices = serviceManager.GetService<IScopeServices>();
               iScopeConfiguration = serviceManager.GetService<IScopeConfiguration>();
          }

          #endregion

          #region Trace

          /// <summary>
          /// Sends SelectTrace for the first channel whose id matches and whose ChannelParamInfo is
          /// set, carrying its path and device name with the given trace id. A matching channel
          /// without ChannelParamInfo is passed over, so if no other channel matches,
          /// UnSelectChannels is sent with an empty payload instead.
          /// </summary>
          public void SelectTrace(string channelId, string traceId)
          {
               bool found = false;
               foreach (ChannelData channelData in iScopeConfiguration.ChannelLinkList)
               {
                    if (channelData.Id.Equals(channelId) && channelData.ChannelParamInfo != null)
                    {
                         SendInfoToHMI("SelectTrace", new TraceControlInfo()
                                                            { Path = channelData.ChannelParamInfo.Path,
                                                              DeviceName = channelData.ChannelParamInfo.DeviceName,
                                                              TraceId = traceId});
                         found = true;
                         break;
                    }
               }
               if(!found)
                    SendInfoToHMI("UnSelectChannels", "");
          }

          /// <summary>
          /// An unknown id or a Free trace causes no change.
          /// </summary>
          public void TraceDeleted(string traceId)
          {
               TraceData traceData = iScopeConfiguration.GetTraceData(traceId);
               if (traceData != null)
               {
                    // An Auto trace keeps its slot and only loses its points.
                    if (traceData.Type == TraceType.Auto)
                    {
                         traceData.ClearDataPoints();
                    }
                    else if (traceData.Type == TraceType.Channel)
                    {
                         // A Channel trace is first removed from the HMI by id, and then its slot
                         // goes back to the free pool.
                         SendInfoToHMI("RemoveChannelTrace", traceData.Id);
                         iScopeConfiguration.SetFreeTraceById(traceId);
                    }
               }
          }

          #endregion

          #region Measurement

          public void PrepareStartDataAcquisition()
          {
               iScopeServices.PrepareStartAcquisition();
          }

          public void StartDataAcquisition()
          {
               iScopeServices.StartAcquisition();
          }

          public void StopDataAcquisition()
          {
               iScopeServices.StopAcquisition();
          }

          public void ForceTrigger()
          {
               iScopeServices.ForceTriggerStart();
          }

          /// <summary>
          /// Resets every trace and then gives each active channel a single fresh trace, ending
          /// with a FirstRun message to the HMI.
          /// </summary>
          public void DeleteAllTrace()
          {
               // Each trace is handled the same way as in TraceDeleted: Auto traces are cleared
               // and Channel traces are removed and freed.
               foreach (var traceData in iScopeConfiguration.TraceDataList)
               {
                    if (traceData != null)
                    {
                         if (traceData.Type == TraceType.Auto)
                         {
                              traceData.ClearDataPoints();
                         }
                         else if (traceData.Type == TraceType.Channel)
                         {
                              SendInfoToHMI("RemoveChannelTrace", traceData.Id);
                              iScopeConfiguration.SetFreeTraceById(traceData.Id);
                         }
                    }
               }

               // This runs after the first pass so that GetFreeTrace can hand out the slots that
               // pass released.
               foreach (ChannelData channelData in iScopeConfiguration.ChannelLinkList)
               {
                    // Channels whose ActiveTrace is 0 are left without a new trace.
                    if (channelData.ActiveTrace != 0)
                    {
                         // An active channel drops back to one trace, and its trace age is reset
                         // on the HMI.
                         channelData.ActiveTrace = 1;
                         channelData.AddTraceData(1, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                         SendInfoToHMI("ResetTraceAge", channelData.Id);
                    }
               }

               SendInfoToHMI("FirstRun", true);
          }

          #endregion

          #region Data access

          /// <summary>
          /// Copies id, data and type for every trace that is not Free. The capacity is the size of
          /// the whole list, so with 5 traces of which 2 are Free the result holds 3 entries.
          /// </summary>
          public IList<TraceControlInfo> FetchTraceDataList()
          {
               var outList = new List<TraceControlInfo>(iScopeConfiguration.TraceDataList.Count);

               foreach (TraceData traceData in iScopeConfiguration.TraceDataList)
               {
                    if (traceData.Type != TraceType.Free)
                         outList.Add(new TraceControlInfo()
                                         {
                                              TraceId = traceData.Id,
                                              Data = traceData.Data,
                                              Type = traceData.Type
                                         });
               }

               return outList;
          }

          /// <summary>
          /// Lists the traces of the first channel whose id matches, including their data. Age is
          /// the position in channelData.Traces, so the first trace has age 0 and the third has age
          /// 2. An unknown channel id gives an empty list, and the capacity of 4 is only a starting
          /// size.
          /// </summary>
          public IList<TraceControlInfo> GetTraceListWithData(string channelId)
          {
               var outList = new List<TraceControlInfo>(4);

               foreach (ChannelData channelData in iScopeConfiguration.ChannelLinkList)
               {
                    if (channelData.Id.Equals(channelId))
                    {
                         int k = 0;
                         foreach (TraceData mesurementTrace in channelData.Traces)
                         {
                              var traceControlInfo = new TraceControlInfo
                                                          {
                                                               TraceId = mesurementTrace.Id,
                                                               ChannelId = channelData.Id,
                                                               Age = k,
                                                               Type = mesurementTrace.Type,
                                                               Data = mesurementTrace.Data
                                                          };
                              outList.Add(traceControlInfo);
                              k++;
                         }
                         break;
                    }
               }

               return outList;
          }

          /// <summary>
          /// Follows the same lookup and age numbering as GetTraceListWithData, but each entry
          /// carries the channel's ActiveTrace instead of the trace data.
          /// </summary>
          public IList<TraceControlInfo> GetTraceList(string channelId)
          {
               var outList = new List<TraceControlInfo>(4);

               foreach (ChannelData channelData in iScopeConfiguration.ChannelLinkList)
               {
                    if (channelData.Id.Equals(channelId))
                    {
                         int k = 0;
                         foreach (TraceData mesurementTrace in channelData.Traces)
                         {
                              var traceControlInfo = new TraceControlInfo
                                                          {
                                                               TraceId = mesurementTrace.Id,
                                                               ChannelId = channelData.Id,
                                                               Age = k,
                                                               Type = mesurementTrace.Type,
                                                               ActiveTrace = channelData.ActiveTrace
                                                          };
                              outList.Add(traceControlInfo);
                              k++;
                         }
                         break;
                    }
               }

               return outList;
          }

          /// <summary>
          /// Builds one parameter entry per device name stored on each trace whose id matches. The
          /// scan does not stop at the first match, so every trace with that id adds its
          /// parameters.
          /// </summary>
          public IList<ParamControlInfo> GetParametersFromTrace(string traceId)
          {
               IList<ParamControlInfo> paramList = new List<ParamControlInfo>();

               foreach (TraceData traceData in iScopeConfiguration.TraceDataList)
               {
                    if (traceData != null && traceData.Id.Equals(traceId))
                    {
                         var names = traceData.ParametersSettingsDeviceNamesList;
                         var paths = traceData.ParametersSettingsPathsList;
                         var values = traceData.ParametersSettingsValuesList;

                         // When any of the three lists is null, that trace adds nothing to the
                         // result.
                         if (names != null && paths != null && values != null)
                         {
                              // Paths and values are read at the same index as names, so each is
                              // expected to have at least as many entries as names.
                              for (int i = 0; i < names.Count; i++)
                              {
                                   var parameterInfo = new ParamControlInfo
                                                            {
                                                                 DeviceName = names[i],
                                                                 Path = paths[i],
                                                                 RawValue = values[i]
                                                            };
                                   // The displayed value is derived from the raw value by the
                                   // settings data of the active scope.
                                   parameterInfo.Value = iScopeConfiguration.ActiveScope.SettingsData.GetDisplayValueFromRawValue(parameterInfo);
                                   paramList.Add(parameterInfo);
                              }
                         }
                    }
               }

               return paramList;
          }

          #endregion
     }
}
