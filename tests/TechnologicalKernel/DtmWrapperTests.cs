/*
 * Drives a ProductDtm through the calls an FDT frame makes and checks its answers, its screens and
 * the kernel behind it. Frame is an in-process frame that records what the DTM reports back, and
 * PropertyBag is a dictionary that holds a saved instance. Most tests start a DTM with StartedDtm,
 * exercise one service and end with PrepareToRelease. Kernel reads the wrapper's private kernel by
 * reflection so tests can reach bricks and attributes directly. Callbacks that may come from other
 * threads are queued in blocking collections or an event, which tests wait on with timeouts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DeviceView.ActionArea.UI;
using GeneratedPanels;
using GUIDeviceLibrary.TopologyPanel;
using HMIDeviceLibrary.AlarmFaultStatus;
using HMIDeviceLibrary.DeviceView;
using HMIDeviceLibrary.StatusBar;
using HMIDeviceLibrary.SynchronizationStatus;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ProductDatabaseAccess;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using ScopeCommon;
using ScopeGUI;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.ScopeViewBase;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.TechnologicalKernel
{
    /// <summary>
    /// Each test builds its own DTM and frame. What tests share is the product database entries
    /// loaded by the static constructor, and the process-wide Application.OpenForms that the window
    /// tests search.
    /// </summary>
    public class DtmWrapperTests
    {
        /// <summary>The frame's side as the DTM sees it: its container, its events and the closing of the DTM's screens.</summary>
        internal class Frame : IFdtContainer, IDtmEvents, IFdtActiveX
        {
            /// <summary>
            /// Every open request is refused, so tests that need a screen create it themselves
            /// through GetActiveXProgId and Init.
            /// </summary>
            public bool OpenActiveXControlRequest(string systemTag, string functionCall) { return false; }
            /// <summary>
            /// Every close request is accepted, but nothing is closed here.
            /// </summary>
            public bool CloseActiveXControlRequest(string invokeId) { return true; }
            /// <summary>
            /// Filled only by OnErrorMessage. Tests expect it empty after a load, or read its last
            /// entry for the difference that a compare reports.
            /// </summary>
            public readonly List<string> Errors = new List<string>();
            /// <summary>
            /// Gets one flag per OnInvokedFunctionFinished in arrival order. Tests take entries
            /// with a timeout because the end of a function can be reported from another thread.
            /// </summary>
            public readonly BlockingCollection<bool> FinishedFunctions = new BlockingCollection<bool>();
            public bool SaveRequest(string systemTag) { return true; }
            public bool LockDataSet(string systemTag) { return true; }
            public bool UnlockDataSet(string systemTag) { return true; }
            public void OnFunctionChanged(string systemTag) { }
            public void OnParameterChanged(string systemTag, string parameter) { }
            public void OnErrorMessage(string systemTag, string errorMessage) { Errors.Add(errorMessage); }
            /// <summary>
            /// Starts set because a new DTM is offline. OnOnlineStateChanged resets it on true and
            /// sets it on false, so ReleaseOnline can wait until the DTM reports offline.
            /// </summary>
            public readonly System.Threading.ManualResetEventSlim Offline = new System.Threading.ManualResetEventSlim(true);
            public void OnOnlineStateChanged(string systemTag, bool onlineState) { if (onlineState) { Offline.Reset(); } else { Offline.Set(); } }
            public void OnInvokedFunctionFinished(string invokeId, bool success) { FinishedFunctions.Add(success); }
            /// <summary>
            /// Gets the invoke id of each closed application.
            /// TheDtmsOwnWindowClosesWhenItsScreenAsksToBeReleased takes from it with a 10 s
            /// timeout.
            /// </summary>
            public readonly BlockingCollection<string> ClosedApplications = new BlockingCollection<string>();
            public void OnApplicationClosed(string invokeId) { ClosedApplications.Add(invokeId); }
            public void OnUploadFinished(string invokeId, bool success) { }
            public void OnDownloadFinished(string invokeId, bool success) { }
        }

        /// <summary>The frame's store of a saved DTM instance.</summary>
        internal class PropertyBag : UCOMIPropertyBag
        {
            /// <summary>
            /// Keyed by property name. Read leaves value null for an absent name, because
            /// TryGetValue sets the default on a miss.
            /// </summary>
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public void Read(string name, out object value, UCOMIErrorLog errorLog) { Values.TryGetValue(name, out value); }
            /// <summary>
            /// Overwrites any earlier value, so saving twice keeps only the latest value of each
            /// name.
            /// </summary>
            public void Write(string name, ref object value) { Values[name] = value; }
        }

        /// <summary>
        /// Calls function id 1. "\"1\"" appears only once in this string, so Replace on it swaps
        /// the id. For example, Replace("\"1\"", "\"0\"") gives fct:functionId="0".
        /// </summary>
        private const string FunctionCall =
            "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
            "<FDTFunctionCall fct:functionId=\"1\"/></FDT>";

        /// <summary>
        /// Passed to InitNew. Its VersionInformation name "Drive" is what GetInformation returns in
        /// TheFrameGetsTheDtmInformationWithItsDevice.
        /// </summary>
        private const string DeviceType =
            "<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
            "<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/>" +
            "</DtmDeviceType></FDT>";

        /// <summary>
        /// A static constructor runs once, before the first use of the class, so the file is added
        /// once for all tests here. The relative path climbs four directories from the test output
        /// folder to the source tree.
        /// </summary>
        static DtmWrapperTests()
        {
            // The DTM's entries in the product database, as its installer adds them.
            string testBin = Path.GetDirectoryName(typeof(DtmWrapperTests).Assembly.Location);
            // Without these entries, the Environment and InitNew steps in StartedDtm cannot be
            // expected to succeed.
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
        }

        /// <summary>
        /// The order matters: persistence InitNew, then Environment with a system tag and frame,
        /// then InitNew with the device type. A null frame becomes a fresh Frame for tests that
        /// ignore callbacks. The caller still has to call PrepareToRelease.
        /// </summary>
        internal static ProductDtm StartedDtm(Frame frame = null)
        {
            // This DTM is new rather than loaded; tests that start from saved data call Load
            // instead of the persistence InitNew.
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();
            // The DTM is started under the system tag "DTM1". Compare tests later name a second
            // DTM by its own tag.
            Assert.True(dtm.Environment("DTM1", frame ?? new Frame()));
            // This InitNew takes the device type XML rather than a property bag.
            Assert.True(dtm.InitNew(DeviceType));
            return dtm;
        }

        /// <summary>
        /// Releases an online DTM as the frame does: its channel taken back once the DTM has said it is offline (its frame's
        /// Offline), then the DTM released.
        /// </summary>
        internal static void ReleaseOnline(ProductDtm dtm, System.Threading.ManualResetEventSlim offline)
        {
            // Asks the DTM to give up its channel. The DTM reports going offline through the
            // frame's OnOnlineStateChanged.
            Assert.True(dtm.PrepareToReleaseCommunication());
            // Waits up to 5 s for the offline report. If the DTM stays online, this assertion
            // fails before the channel is released.
            Assert.True(offline.Wait(5000));
            // Runs only after the offline report, as the method's summary requires.
            Assert.True(dtm.ReleaseCommunication());
            // The DTM itself is released last.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// A started DTM must list functions. FunctionsAreRefusedBeforeTheDtmIsStarted checks the
        /// contrasting case.
        /// </summary>
        [Fact]
        public void FrameStartsTheDtmAndGetsItsFunctions()
        {
            // Started with a default Frame, because this test reads no callbacks.
            ProductDtm dtm = StartedDtm();

            // The empty argument asks for the list as a whole; other tests pass "" the same way.
            string functions = dtm.GetFunctions("");

            // An unstarted DTM answers "<FDT/>", so a different answer shows this one registered
            // functions.
            Assert.NotEqual("<FDT/>", functions);
            // Also rules out a null or empty answer.
            Assert.False(string.IsNullOrEmpty(functions));
            // Releasing returns true on this first call; the second-call case is tested
            // separately.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Reads the non-public instance field "archiLayer" declared on DtmWrapper; this works
        /// because GetValue accepts the ProductDtm instance. If the field were absent, GetField
        /// would return null and the call would throw.
        /// </summary>
        private static IKernel Kernel(ProductDtm dtm)
        {
            // The cast to IKernel gives tests the ElementsProvider and ServicesManager.
            return (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
        }

        /// <summary>A value of the product model in the DTM's kernel (the system device's extra-data parameters manager).</summary>
        internal static IAttribute NominalSpeed(ProductDtm dtm)
        {
            // Looks up the same kernel each call, so repeated calls reach the same attribute.
            IKernel kernel = Kernel(dtm);
            // The element id joins the domain, module and brick with '#'. The attribute path joins
            // model, configuration, parameter and attribute with '|'.
            return kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel")
                .parameterManagerPort.GetAttribute("MDL#Drive|CFG#Settings|PRM#NominalSpeed|ATB#Value");
        }

        /// <summary>
        /// Checks that a value survives a save and load through the property bag.
        /// </summary>
        [Fact]
        public void WhatTheFrameSavesLoadsBackIntoANewDtm()
        {
            // The first instance supplies the data that will be saved.
            ProductDtm dtm = StartedDtm();
            // This is the value that the loaded DTM must show at the end of the test.
            Assert.True(NominalSpeed(dtm).ChangeFromString(this, "1800", true));
            // The bag is kept after the first DTM is released; it is all that passes to the new
            // instance.
            PropertyBag savedInstance = new PropertyBag();
            ((UCOMIPersistPropertyBag)dtm).Save(savedInstance, true, true);
            // The first DTM is released before the load, so the value can only reach the new
            // instance through the bag.
            Assert.True(dtm.PrepareToRelease());

            // The loaded path calls Load instead of the persistence InitNew, and SetLanguage
            // instead of InitNew with the device type.
            ProductDtm loaded = new ProductDtm();
            ((UCOMIPersistPropertyBag)loaded).Load(savedInstance, null);
            // A fresh frame, so Errors holds only what this load reports.
            Frame frame = new Frame();
            // Environment comes after Load, as in the other tests that start from saved data.
            Assert.True(loaded.Environment("DTM2", frame));
            // 1033 is the Windows locale id for English (United States).
            Assert.True(loaded.SetLanguage(1033));

            // A load that failed in part would have reported through OnErrorMessage.
            Assert.Empty(frame.Errors);
            // The value saved at 440 came back into the new kernel.
            Assert.Equal("1800", NominalSpeed(loaded).AsString());
            // The loaded DTM is released like a started one.
            Assert.True(loaded.PrepareToRelease());
        }

        /// <summary>
        /// Searches depth-first through Controls and returns true at the first descendant of type
        /// T. The control passed in is not tested itself, and one with no children gives false.
        /// </summary>
        private static bool Holds<T>(Control control)
        {
            // Control.Controls lists direct children only; the recursion below goes deeper.
            foreach (Control child in control.Controls)
            {
                // The type test comes first, so a match stops the search before that child's
                // subtree is walked.
                if (child is T || Holds<T>(child))
                {
                    // Returning here ends the walk at the first match.
                    return true;
                }
            }
            // Reached when no child or deeper descendant matched.
            return false;
        }

        /// <summary>
        /// Only function 1 is used here; ScopeSlowService and Configuration are found by name in
        /// later tests.
        /// </summary>
        [Fact]
        public void TheCreateTopologyFunctionShowsTheTopologyPanelInTheDtmScreen()
        {
            // Started with a default Frame, because no callback is read here.
            ProductDtm dtm = StartedDtm();

            // Function 1 of the DTM's list: CreateTopologyDialog.
            string progId = dtm.GetActiveXProgId(FunctionCall);

            // The ProgId is the full type name of HMIActiveX, which is why CreateInstance on the
            // DTM's assembly can build the screen at 478.
            Assert.Equal(typeof(HMIActiveX).FullName, progId);
            // The Guid constructor throws on a string that is not a GUID, so this also checks the
            // format.
            Assert.NotEqual(System.Guid.Empty, new System.Guid(dtm.GetActiveXGuid(FunctionCall)));
            // CreateInstance takes the ProgId as a type name and searches only the DTM's own
            // assembly.
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(progId);
            // Init binds the screen to an invoke id, the function call and the DTM that serves it.
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", FunctionCall, dtm));
            // The panel is found anywhere under the screen, not only as a direct child.
            Assert.True(Holds<IslandTopologyPanel>(screen));
            // Released as its container does: PrepareToRelease, then OnReadyToRelease
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            // Release follows the order given in the comment above: PrepareToRelease on the
            // screen, then OnReadyToRelease.
            screen.OnReadyToRelease();
            // The DTM is released only after its screen has been released.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Checks that opening a screen counts as finishing the function.
        /// </summary>
        [Fact]
        public void AFunctionOpeningItsScreenFinishesSoTheFrameCanInvokeItAgain()
        {
            // This frame is kept so FinishedFunctions can be read.
            Frame frame = new Frame();
            // The frame is passed in so the end of the function is reported to it.
            ProductDtm dtm = StartedDtm(frame);

            // Function 1 is the call that opens the topology dialog.
            Assert.True(dtm.InvokeFunctionRequest("invoke1", FunctionCall));
            // Filled by TryTake with the flag the DTM reported.
            bool success;
            // Waits up to 5 s. The assertion needs both a report and a true flag.
            Assert.True(frame.FinishedFunctions.TryTake(out success, 5000) && success);
            // The user closed the dialog and picks the function again: not refused as still running.
            Assert.True(dtm.InvokeFunctionRequest("invoke2", FunctionCall));
            // Released after the second invocation was accepted.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// The scope's data is reloaded after a screen has built it.
        /// </summary>
        [Fact]
        public void TheScopesDataLoadedAgainHoldsEachTraceOnce()
        {
            // A default Frame, as no callback is read.
            ProductDtm dtm = StartedDtm();
            // The function list is parsed as XML so XPath can look a function up by name.
            XmlDocument functions = new XmlDocument();
            // The same list that the frame reads.
            functions.LoadXml(dtm.GetFunctions(""));
            // The id is read from the list by name instead of being assumed, then put into
            // FunctionCall in place of "1".
            string functionCall = FunctionCall.Replace("functionId=\"1\"", "functionId=\"" +
                ((XmlElement)functions.SelectSingleNode("//*[@name='ScopeSlowService']")).GetAttribute("functionId") + "\"");
            // The ProgId comes from the call, so the screen built is the one the scope function
            // asks for.
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(dtm.GetActiveXProgId(functionCall));
            // Initialising the screen loads the scope before it is reloaded.
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));
            // The first, and in the shipped configuration single, ScopeGUIBrick of the kernel.
            ScopeGUIBrick brick = Kernel(dtm).ElementsProvider.GetElements<ScopeGUIBrick>()[0];

            // The scope's data loaded (a project opened), its configuration is read again: each trace and channel link once (a
            // trace read twice kept a copy without the name of the channel it records, which broke the export of a capture).
            brick.ReloadCompleteScopeHmi();

            // The total count equals the count of distinct TraceId values only when no trace id
            // repeats.
            Assert.Equal(brick.ScopeConfiguration.TraceDataList.Count, brick.ScopeConfiguration.TraceDataList.Select(trace => trace.TraceId).Distinct().Count());
            // The expected number of channel links. A duplicate link added by the reload would
            // raise the count.
            Assert.Equal(10, brick.ScopeConfiguration.ChannelLinkList.Count);
            // The screen is released before the DTM, as in the other screen tests.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            // Completes the container's release order.
            screen.OnReadyToRelease();
            // The DTM is released after its screen.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Checks what happens to a channel's trace when all traces are deleted.
        /// </summary>
        [Fact]
        public void AfterDeleteTracesEachChannelRecordsIntoAFreeTraceNamedAfterItsParameter()
        {
            // A default Frame; only the scope model is inspected.
            ProductDtm dtm = StartedDtm();
            // Parsed so the scope function can be found by name.
            XmlDocument functions = new XmlDocument();
            // The list of a started DTM.
            functions.LoadXml(dtm.GetFunctions(""));
            // Same lookup as in the previous test.
            string functionCall = FunctionCall.Replace("functionId=\"1\"", "functionId=\"" +
                ((XmlElement)functions.SelectSingleNode("//*[@name='ScopeSlowService']")).GetAttribute("functionId") + "\"");
            // Builds the scope screen, which sets up the scope configuration used below.
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(dtm.GetActiveXProgId(functionCall));
            // Init must succeed before the scope brick's configuration is read.
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));
            // The scope brick whose controller deletes the traces at 545.
            ScopeGUIBrick brick = Kernel(dtm).ElementsProvider.GetElements<ScopeGUIBrick>()[0];
            // Kept in a local because its channel links and free traces are read several times.
            IScopeConfiguration scope = brick.ScopeConfiguration;
            // The last parameter of the ScopeTraces configuration in the ScopeDataPM model becomes
            // the value the channel records.
            var recorded = Kernel(dtm).ElementsProvider.GetElements<RENLAVO.SysDev.Architecture.SystemDeviceBrick>()[0]
                .ExtraDataParametersManager.GetModel("ScopeDataPM").GetConfiguration("ScopeTraces").GetParameters().Last();
            // The device name set here is checked at 550, and parameter.Path is checked at 549.
            var parameter = new ChannelParameterInfo("Speed", recorded, new DeviceScopeAttributeMapping(brick)) { DeviceName = "DEV#Drive" };
            // The first channel link of the configuration is the one that gets a trace.
            ChannelData channel = scope.ChannelLinkList[0];
            // The active trace index matches the index 1 passed to AddTraceData below.
            channel.ActiveTrace = 1;
            // AddTraceData is non-public, so it is called by reflection. The explicit parameter
            // types select the overload, and the trace comes from GetFreeTrace.
            typeof(ChannelData).GetMethod("AddTraceData", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(int), typeof(ChannelParameterInfo), typeof(TraceData), typeof(IScopeConfiguration) }, null)
                .Invoke(channel, new object[] { 1, parameter, scope.GetFreeTrace(), scope });

            // Deleting every trace is expected to hand each channel's trace back to that channel,
            // not to the free pool.
            brick.Controller.TraceController.DeleteAllTrace();

            // The channel's trace is taken again (not left free for another channel) with the channel's name and path.
            Assert.Equal(TraceType.Active, channel.ActiveTraceData.Type);
            // The channel's trace points again to the recorded parameter's path.
            Assert.Equal(parameter.Path, channel.ActiveTraceData.ParameterPath);
            // The device name given at 538.
            Assert.Equal("DEV#Drive", channel.ActiveTraceData.ParameterDeviceName);
            // GetFreeTrace returns a different trace, so the channel's trace is not in the free
            // pool.
            Assert.NotSame(channel.ActiveTraceData, scope.GetFreeTrace());
            // Release order as in the other screen tests.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            // OnReadyToRelease follows PrepareToRelease.
            screen.OnReadyToRelease();
            // The DTM goes last.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Checks both the scope functions in the list and the screen the slow scope opens.
        /// </summary>
        [Fact]
        public void TheSlowScopeFunctionShowsTheScopeOnTheScopeBricksControllerAndTheSystemDeviceSupportsTheScope()
        {
            // A default Frame, as no callback is read.
            ProductDtm dtm = StartedDtm();
            // The same reflection as Kernel(dtm), written inline.
            IKernel kernel = (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
            // Parsed for XPath lookups by name.
            XmlDocument functions = new XmlDocument();
            // The started DTM's list.
            functions.LoadXml(dtm.GetFunctions(""));
            // Found by its name attribute anywhere in the list.
            XmlElement slowScope = (XmlElement)functions.SelectSingleNode("//*[@name='ScopeSlowService']");
            // The open-configuration scope function must be listed too.
            Assert.NotNull(functions.SelectSingleNode("//*[@name='ScopeOpenConfigurationService']"));
            // Reads the first SystemDeviceBrick of the kernel.
            Assert.True(kernel.ElementsProvider.GetElements<RENLAVO.SysDev.Architecture.SystemDeviceBrick>()[0].ScopeSupported);

            // The slow scope's own id replaces "1" in the call.
            string functionCall = FunctionCall.Replace("functionId=\"1\"", "functionId=\"" + slowScope.GetAttribute("functionId") + "\"");
            // The screen type named by the DTM for this call.
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(dtm.GetActiveXProgId(functionCall));
            // Init shows the scope in the screen.
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));

            // The controller that the screen's scope view is attached to.
            ScopeController controller = kernel.ElementsProvider.GetElements<ScopeGUIBrick>()[0].Controller;
            // The view is somewhere under the screen.
            Assert.True(Holds<ScopeView>(screen));
            // The controller holds a view of the same type.
            Assert.IsType<ScopeView>(controller.View);
            // The slow scope function selects the slow scope type.
            Assert.Equal(ScopeType.Slow, controller.SelectedScopeType);
            // Released as in the other screen tests.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            // Completes the screen's release.
            screen.OnReadyToRelease();
            // The DTM is released last.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Checks the information XML a started DTM returns.
        /// </summary>
        [Fact]
        public void TheFrameGetsTheDtmInformationWithItsDevice()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();

            // Parsed so elements can be looked up by tag and namespace.
            XmlDocument information = new XmlDocument();
            // The information of the started DTM.
            information.LoadXml(dtm.GetInformation());

            // The first DtmDevice element, found anywhere in the document.
            XmlElement device = (XmlElement)information.GetElementsByTagName("DtmDevice")[0];
            // The fdtType attribute is unqualified, so it is read without a namespace.
            Assert.Equal("device", device.GetAttribute("fdtType"));
            // VersionInformation lives in the FDT data types namespace, so the lookup passes that
            // URI. The name "Drive" comes from DeviceType.
            Assert.Equal("Drive", ((XmlElement)device.GetElementsByTagName("VersionInformation", "x-schema:FDTDataTypesSchema.xml")[0]).GetAttribute("name"));
            // Released after the check.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// The items' id attributes are fdt-prefixed, so GetAttribute takes this URI with the local
        /// name "id".
        /// </summary>
        private const string ItemNamespace = "x-schema:FDTDataTypesSchema.xml";

        /// <summary>
        /// Checks the first entry of the item list.
        /// </summary>
        [Fact]
        public void TheFrameGetsTheDtmItemList()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();

            // Parsed for tag lookups.
            XmlDocument items = new XmlDocument();
            // The list of items the frame can read and write.
            items.LoadXml(dtm.GetItemList());

            // The first DtmItemInfo of the list is the active protocol id.
            Assert.Equal("activeProtocolId", ((XmlElement)items.GetElementsByTagName("DtmItemInfo")[0]).GetAttribute("id", ItemNamespace));
            // Released after the check.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// The item list itself is passed as the read request.
        /// </summary>
        [Fact]
        public void TheFrameReadsTheDtmItems()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();

            // Parsed for tag lookups.
            XmlDocument values = new XmlDocument();
            // Reads every listed item.
            values.LoadXml(dtm.Read(dtm.GetItemList()));

            // The first item read back.
            XmlElement item = (XmlElement)values.GetElementsByTagName("DtmItem")[0];
            // The same first item as in the list.
            Assert.Equal("activeProtocolId", item.GetAttribute("id", ItemNamespace));
            // The StringData attribute holds the item's value, which must not be empty.
            Assert.NotEmpty(((XmlElement)item.GetElementsByTagName("StringData", ItemNamespace)[0]).GetAttribute("string"));
            // Released after the check.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Writes an item, then reads it back.
        /// </summary>
        [Fact]
        public void TheFrameWritesTheDtmItems()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();

            // Writes the activeProtocolId item as an ascii Variant whose StringData carries the
            // new value.
            string written = dtm.Write(
                "<FDT xmlns=\"x-schema:DTMItemListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmItemList>" +
                "<DtmItem fdt:id=\"activeProtocolId\"><fdt:Variant dataType=\"ascii\"><fdt:StringData string=\"6cd80f51-019d-4e60-aeac-b10144943b4b\"/>" +
                "</fdt:Variant></DtmItem></DtmItemList></FDT>");

            // The system device answers an empty string once written (no answer at all when the service is not reached).
            Assert.Equal(string.Empty, written);
            // The read answer quotes attribute values with single quotes, so this exact form is
            // what is searched for.
            Assert.Contains("string='6cd80f51-019d-4e60-aeac-b10144943b4b'", dtm.Read(dtm.GetItemList()));
            // Released after the check.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// A window started through StartApplication and exited at once.
        /// </summary>
        [Fact]
        public void TheFrameExitsTheApplicationItHasJustStarted()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();

            // Replacing "\"1\"" gives function id 0. The test after next uses the same call to
            // open a window it then closes.
            Assert.True(dtm.StartApplication("application1", FunctionCall.Replace("\"1\"", "\"0\""), "DTM"));

            // ExitApplication takes the same application id given to StartApplication.
            Assert.True(dtm.ExitApplication("application1"));
            // Released after the window was exited.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Checks that the window closes when its screen asks to be released.
        /// </summary>
        [Fact]
        public void TheDtmsOwnWindowClosesWhenItsScreenAsksToBeReleased()
        {
            // This frame is kept so ClosedApplications can be read.
            Frame frame = new Frame();
            // The frame is passed in so the close is reported to it.
            ProductDtm dtm = StartedDtm(frame);
            // Function 1 in a window of the DTM's own, under the id "application1".
            Assert.True(dtm.StartApplication("application1", FunctionCall, "DTM"));
            // Single fails if another ApplicationForm is still open in the process, for example
            // one left by another test.
            HMIActiveX screen = Application.OpenForms.OfType<ApplicationForm>().Single().Controls.OfType<HMIActiveX>().Single();

            // As the topology dialog does once the user has answered it.
            screen.RequestToReleaseScreen();

            // Filled by TryTake with the invoke id the DTM reported.
            string closed;
            // Waits up to 10 s for OnApplicationClosed.
            bool wasClosed = frame.ClosedApplications.TryTake(out closed, 10000);
            // On a timeout the window is exited here, so its form is not left open when the
            // assertion below fails.
            if (!wasClosed)
            {
                // Exits the window that did not close by itself within the wait.
                dtm.ExitApplication("application1");
            }
            // Fails the test if no close was reported in time.
            Assert.True(wasClosed);
            // The invoke id reported is the application id given at 655.
            Assert.Equal("application1", closed);
            // Polls up to 100 × 50 ms = 5 s for the form to leave OpenForms, since it can close
            // after the report.
            for (int wait = 0; wait < 100 && Application.OpenForms.OfType<ApplicationForm>().Any(); wait++)
            {
                // Sleeps between checks of OpenForms.
                System.Threading.Thread.Sleep(50);
            }
            // Every ApplicationForm is gone once the poll ends.
            Assert.Empty(Application.OpenForms.OfType<ApplicationForm>());
            // Released after the window is gone.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// The window is closed from its own thread, as a user click would close it.
        /// </summary>
        [Fact]
        public void TheDtmsOwnWindowClosedByTheUserEndsItsThread()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();
            // Function id 0, as at 644.
            Assert.True(dtm.StartApplication("application1", FunctionCall.Replace("\"1\"", "\"0\""), "DTM"));
            // The one ApplicationForm that was just opened.
            ApplicationForm window = Application.OpenForms.OfType<ApplicationForm>().Single();
            // Invoke runs the delegate on the window's thread and returns that thread, so the test
            // can Join it.
            System.Threading.Thread windowThread = (System.Threading.Thread)window.Invoke(new Func<System.Threading.Thread>(() => System.Threading.Thread.CurrentThread));

            // The user closes the window: its Closing runs on the window's own thread.
            window.BeginInvoke(new MethodInvoker(window.Close));

            // Join with a 10 s timeout returns true only if the window's thread ended.
            Assert.True(windowThread.Join(10000));
            // The DTM is released after the window's thread has ended.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Compares a DTM with a second instance loaded from the same bag.
        /// </summary>
        [Fact]
        public void TheFrameComparesTheDtmWithAnInstanceLoadedFromItsSavedData()
        {
            // Two DTMs of a project the frame opens, both loaded from the same saved data.
            Frame frame = new Frame();
            // One bag is loaded into both instances below.
            PropertyBag savedInstance = new PropertyBag();
            // Saved right after starting, so both loaded instances begin with equal data.
            ProductDtm started = StartedDtm();
            ((UCOMIPersistPropertyBag)started).Save(savedInstance, true, true);
            // The DTM that produced the data is not compared.
            Assert.True(started.PrepareToRelease());
            // The instance whose frame gets the compare's error messages.
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).Load(savedInstance, null);
            // Registered as "DTM1" with the frame that is inspected at 715.
            Assert.True(dtm.Environment("DTM1", frame));
            // Finishes the loaded start, as at 449.
            Assert.True(dtm.SetLanguage(1033));
            // Loaded second, from the same bag.
            ProductDtm saved = new ProductDtm();
            ((UCOMIPersistPropertyBag)saved).Load(savedInstance, null);
            // Registered as "DTM2", the tag that InitCompare names.
            Assert.True(saved.Environment("DTM2", new Frame()));
            // Finishes the second loaded start.
            Assert.True(saved.SetLanguage(1033));
            // The comparison runs through the diagnosis interface of the first instance.
            IDtmDiagnosis diagnosis = dtm;

            // InitCompare names the other instance by its system tag.
            Assert.True(diagnosis.InitCompare("DTM2"));
            // The two instances are still equal.
            Assert.True(diagnosis.Compare());
            // Changing one value of the first instance makes them differ.
            Assert.True(NominalSpeed(dtm).ChangeFromString(this, "1800", true));
            // Compare now answers false.
            Assert.False(diagnosis.Compare());
            // The difference is reported through OnErrorMessage as a path down the saved data to
            // the changed parameter.
            Assert.Contains("differ at /SavedData/ModuleData[SystemDeviceModule]/BrickData[SystemDeviceModule.CD.ExtraData.ParameterModel]" +
                "/ParametersManagerData/ZippedModelData[Drive]/Config[Settings]/Par[NominalSpeed]", frame.Errors.Last());

            // ReleaseCompare comes before either instance is released.
            Assert.True(diagnosis.ReleaseCompare());
            // The compared instance is released first.
            Assert.True(saved.PrepareToRelease());
            // The instance that ran the comparison is released last.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Skips Environment and InitNew with a device type, so the DTM is created but never
        /// started.
        /// </summary>
        [Fact]
        public void FunctionsAreRefusedBeforeTheDtmIsStarted()
        {
            // A bare instance.
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).InitNew();

            // Invoking a function is refused.
            Assert.False(dtm.InvokeFunctionRequest("1", FunctionCall));
            // The function list is the empty FDT element.
            Assert.Equal("<FDT/>", dtm.GetFunctions(""));
            // The GUID is an empty string rather than a GUID. No PrepareToRelease is called on
            // this unstarted DTM.
            Assert.Equal(string.Empty, dtm.GetActiveXGuid(FunctionCall));
        }

        /// <summary>
        /// A DTM loaded from a bag with an empty configuration, released twice.
        /// </summary>
        [Fact]
        public void ASecondPrepareToReleaseIsRefused()
        {
            // A hand-filled bag rather than one a DTM saved.
            PropertyBag savedInstance = new PropertyBag();
            // The only property the bag holds, set to an empty string.
            savedInstance.Values["DtmConfiguration"] = string.Empty;
            // Created, then loaded from the bag.
            ProductDtm dtm = new ProductDtm();
            ((UCOMIPersistPropertyBag)dtm).Load(savedInstance, null);
            // Environment accepts the DTM loaded from the empty configuration.
            Assert.True(dtm.Environment("DTM1", new Frame()));

            // The first release succeeds.
            Assert.True(dtm.PrepareToRelease());
            // The second release on the same instance is refused.
            Assert.False(dtm.PrepareToRelease());
        }
    
        /// <summary>Invokes the function of the DTM's list with that name as the frame does, and waits for the end it is told.</summary>
        private static bool FunctionSucceeded(ProductDtm dtm, Frame frame, string functionName)
        {
            // The regex captures the digits of functionId when name follows it after exactly one
            // space. For example, functionId="12" name="RemoveProjectCompare" gives "12" and the
            // invoke id "invoke12". When nothing matches, Groups[1].Value is an empty string.
            string functionId = Regex.Match(dtm.GetFunctions(""), "functionId=\"(\\d+)\" name=\"" + functionName + "\"").Groups[1].Value;
            // The request must be accepted before any end can be reported.
            Assert.True(dtm.InvokeFunctionRequest("invoke" + functionId, FunctionCall.Replace("\"1\"", "\"" + functionId + "\"")));
            // Filled by TryTake.
            bool success;
            // A report must arrive within 5 s. The method returns the flag it carries, so false
            // means the function reported failure, not that it timed out.
            Assert.True(frame.FinishedFunctions.TryTake(out success, 5000));
            // The reported success flag.
            return success;
        }

        /// <summary>
        /// A shipped function reported as successful.
        /// </summary>
        [Fact]
        public void TheFrameIsToldThatAFunctionItInvokedSucceeded()
        {
            // This frame is kept so FinishedFunctions can be read.
            Frame frame = new Frame();
            // The frame is passed in so ends are reported to it.
            ProductDtm dtm = StartedDtm(frame);

            // The function is found by name, invoked and its end read.
            Assert.True(FunctionSucceeded(dtm, frame, "RemoveProjectCompare"));
            // Released after the check.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>A function service ending with the result given.</summary>
        private class ResultService : AsynchronousService
        {
            /// <summary>
            /// Returned unchanged by AfterRun, whether or not the run was interrupted.
            /// </summary>
            private readonly object[] result;

            /// <summary>
            /// params lets a service be built with no result at all, as "NoResult" is at 790.
            /// </summary>
            public ResultService(string serviceId, IServiceOwner owner, params object[] result)
                : base(serviceId, owner)
            {
                // Kept for AfterRun.
                this.result = result;
            }

            /// <summary>
            /// BeforeRun accepts every call, so the run always goes ahead.
            /// </summary>
            public override bool BeforeRun(params object[] arguments) { return true; }
            /// <summary>
            /// OnRun does nothing, so the end depends only on the stored result.
            /// </summary>
            protected override void OnRun(params object[] arguments) { }
            /// <summary>
            /// Returns the stored result whatever the interrupted flag.
            /// </summary>
            public override object[] AfterRun(bool interupted, params object[] arguments) { return this.result; }
        }

        /// <summary>
        /// Shows how the end of a function follows from its service's result.
        /// </summary>
        [Fact]
        public void TheEndOfAFunctionIsReadFromTheResultItsServiceGives()
        {
            // This frame is kept so the ends can be read.
            Frame frame = new Frame();
            // The frame is passed in.
            ProductDtm dtm = StartedDtm(frame);
            // The kernel, where the test services are registered.
            IKernel kernel = Kernel(dtm);
            // The first FunctionsManagerBrick, which owns the registered services.
            FunctionsManagerBrick functions = kernel.ElementsProvider.GetElements<FunctionsManagerBrick>()[0];
            // Five services: string "True" and "False", bool true and false, and an empty result.
            foreach (ResultService service in new[] { new ResultService("StringTrue", functions, bool.TrueString),
                new ResultService("StringFalse", functions, bool.FalseString), new ResultService("BoolTrue", functions, true),
                new ResultService("BoolFalse", functions, false), new ResultService("NoResult", functions) })
            {
                // Each service is registered with the kernel's services manager before it is
                // listed as a function.
                kernel.ServicesManager.RegisterAsynchronousService(service);
                // Listed in the group "TestFunctions" with its id as both arguments, so
                // GetFunctions shows it under that name and FunctionSucceeded can find it.
                functions.RegisterFunctionService("TestFunctions", service.Id, service.Id);
            }

            // The string "True" ends in success.
            Assert.True(FunctionSucceeded(dtm, frame, "StringTrue"));
            // The string "False" ends in failure.
            Assert.False(FunctionSucceeded(dtm, frame, "StringFalse"));
            // The bool true ends in success.
            Assert.True(FunctionSucceeded(dtm, frame, "BoolTrue"));
            // The bool false ends in failure.
            Assert.False(FunctionSucceeded(dtm, frame, "BoolFalse"));
            // An empty result counts as success.
            Assert.True(FunctionSucceeded(dtm, frame, "NoResult"));
            // Released after all five functions have ended.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>The call of the function of the DTM's list with that name, as the frame makes it.</summary>
        private static string FunctionCallOf(ProductDtm dtm, string functionName)
        {
            // The same regex as in FunctionSucceeded, with the same empty capture when the name is
            // not listed.
            string functionId = Regex.Match(dtm.GetFunctions(""), "functionId=\"(\\d+)\" name=\"" + functionName + "\"").Groups[1].Value;
            // The captured id replaces "1" in FunctionCall.
            return FunctionCall.Replace("\"1\"", "\"" + functionId + "\"");
        }

        /// <summary>
        /// Checks the panels of the configuration screen, then several things it reacts to.
        /// </summary>
        [Fact]
        public void TheConfigurationFunctionOpensTheDeviceViewWithItsSubPanelsInTheDtmScreen()
        {
            // This frame is kept so Errors can be read at 858.
            Frame frame = new Frame();
            // The frame is passed in.
            ProductDtm dtm = StartedDtm(frame);
            // The Configuration function's call, found by name.
            string functionCall = FunctionCallOf(dtm, "Configuration");

            // The screen type that the DTM names for this call.
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(dtm.GetActiveXProgId(functionCall));
            // Init builds the device view and its panels.
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));

            // The main device view panel.
            Assert.True(Holds<DeviceViewPanel>(screen));
            // The identification sub-panel.
            Assert.True(Holds<DeviceView_IdentificationPanel>(screen));
            // The toolbars.
            Assert.True(Holds<ToolBarsPanel>(screen));
            // The synchronization status.
            Assert.True(Holds<SynchronizationStatusPanel>(screen));
            // The alarm and fault status.
            Assert.True(Holds<AlarmFaultStatusPanel>(screen));
            // The global:: prefix avoids a clash between the DeviceView namespace and a type or
            // namespace of the same name.
            Assert.True(Holds<global::DeviceView.TabsPanel.TabsPanel>(screen));
            // The action area.
            Assert.True(Holds<ActionArea>(screen));
            // The status bar panel.
            Assert.True(Holds<DeviceStatusBarPanel>(screen));

            // The command panel shows once its function is checked: the function's state, written into the functions'
            // data by the functions manager, is what the device view's presenter watches.
            Control commandPanel = screen.Controls.Find("commandPanelContainer", true)[0];
            // Hidden until the function's state is changed at 836.
            Assert.False(commandPanel.Visible);
            // Sets the function's checked status to "true" in the functions' data.
            Kernel(dtm).ElementsProvider.GetElements<FunctionsManagerBrick>()[0]
                .ChangeFunctionState("SystemFunctions", "CommandPanelDisplay", "Status.checked", "true");
            // Polls up to 50 × 100 ms, because the panel may be shown after the call returns.
            for (int wait = 0; wait < 50 && !commandPanel.Visible; wait++)
            {
                // Sleeps between visibility checks.
                System.Threading.Thread.Sleep(100);
            }
            // Shown once the state changed.
            Assert.True(commandPanel.Visible);

            // The status bar shows the DTM's state.
            ToolStripItemCollection statusBar = ((StatusStrip)screen.Controls.Find("statusStrip", true)[0]).Items;
            // The DTM state attribute gets the value "EDIT_ISLAND".
            Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel")
                .parameterManagerPort.GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE").ChangeFromString(this, "EDIT_ISLAND");
            // Polls up to 5 s for an item with that text to appear.
            for (int wait = 0; wait < 50 && !statusBar.Cast<ToolStripItem>().Any(item => item.Text == "EDIT_ISLAND"); wait++)
            {
                // Sleeps between checks of the status bar items.
                System.Threading.Thread.Sleep(100);
            }
            // The status bar shows the new state.
            Assert.Contains(statusBar.Cast<ToolStripItem>(), item => item.Text == "EDIT_ISLAND");

            // The system device's device view released while the tabs panel is loaded (as when the frame releases the DTM
            // with its screen shown): its attribute provider is removed from the tabs panel.
            typeof(RENLAVO.SysDev.Architecture.SystemDeviceBrick).GetMethod("ReleaseDeviceView", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Kernel(dtm).ElementsProvider.GetElement<DeviceBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice"), null);
            // ReleaseDeviceView is non-public and called by reflection. An empty Errors list shows
            // the release reported no error.
            Assert.Empty(frame.Errors);

            // Release order as in the other screen tests.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            // Completes the screen's release.
            screen.OnReadyToRelease();
            // The DTM is released last.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>
        /// Covers the action area, Apply, and the question shown when the screen closes with an
        /// edit not applied.
        /// </summary>
        [Fact]
        public void InTheBlockedModeTheDeviceViewShowsItsActionAreaAndApplyAppliesAnEdit()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();
            // A topology is created first, so the drive's device module and parameter model exist.
            SystemDevice.TopologyTests.CreateTopology(dtm);
            // The Configuration call, found by name.
            string functionCall = FunctionCallOf(dtm, "Configuration");
            // The same screen as in the previous test.
            HMIActiveX screen = (HMIActiveX)typeof(ProductDtm).Assembly.CreateInstance(dtm.GetActiveXProgId(functionCall));
            // Init builds the screen with its action area.
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));
            // Hosted in a shown Form, because a WinForms control reports Visible as false while
            // its parent is not shown.
            using (Form form = new Form())
            {
                // The screen becomes a child of the form.
                form.Controls.Add(screen);
                // Showing the form lets the screen's visibility be tested.
                form.Show();
                // Single fails unless exactly one btnApply exists under the screen.
                Button apply = (Button)screen.Controls.Find("btnApply", true).Single();
                // Runs on the UI thread, so each of up to 50 polls pumps messages with DoEvents
                // and sleeps 50 ms. It returns the condition's final value.
                Func<Func<bool>, bool> shown = condition =>
                {
                    // Stops as soon as the condition holds.
                    for (int wait = 0; wait < 50 && !condition(); wait++)
                    {
                        // Lets queued UI updates run on this thread.
                        Application.DoEvents();
                        // Waits between polls.
                        System.Threading.Thread.Sleep(50);
                    }
                    // Checked once more after the loop, so the result holds on the last poll as
                    // well.
                    return condition();
                };
                // The action area is shown in this mode.
                Assert.True(shown(() => screen.Controls.Find("actionAreaPanelContainer", true)[0].Visible));
                // Nothing is waiting to be applied yet.
                Assert.False(apply.Enabled);

                // A setting of the drive edited: it waits for Apply, which the edit enables and which applies it.
                IAttribute setting = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel")
                    .parameterManagerPort.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value");
                // The edit changes the current value only.
                Assert.True(setting.ChangeFromString(this, "500"));
                // The persisted value stays "380-415" until Apply.
                Assert.Equal("380-415", setting.PersistedValueAsString());
                // The edit enables Apply.
                Assert.True(shown(() => apply.Enabled));
                // Clicks Apply as the user does.
                apply.PerformClick();
                // Apply disables itself once the edit is applied.
                Assert.True(shown(() => !apply.Enabled));
                // Apply wrote "500" to the persisted value.
                Assert.Equal("500", setting.PersistedValueAsString());

                // Closed with an edit not applied, the main application asks first: Cancel keeps it open with the edit,
                // No drops the edit and lets it close.
                Assert.True(setting.ChangeFromString(this, "690"));
                // The new edit is waiting for Apply.
                Assert.True(shown(() => apply.Enabled));
                // Started before PrepareToRelease, whose question box blocks, so the background
                // thread can click Cancel on it.
                AnswerTheMessage("Cancel");
                // Cancel refuses the release.
                Assert.False(((IDtmActiveXControl)screen).PrepareToRelease());
                // The edit is kept.
                Assert.Equal("690", setting.AsString());
                // Queues the answer No for the next question.
                AnswerTheMessage("No");
                // No lets the release go ahead.
                Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                // The edit is dropped, back to the last applied value.
                Assert.Equal("500", setting.AsString());
                // Completes the release inside the form's scope.
                screen.OnReadyToRelease();
            }
            // The DTM is released after the form is disposed.
            Assert.True(dtm.PrepareToRelease());
        }

        /// <summary>Clicks, as the user does, the button of the message box the DTM shows next.</summary>
        internal static void AnswerTheMessage(string button)
        {
            // On a background thread, polls up to 100 × 50 ms for an open form titled
            // "Information" with a button whose text, without '&' accelerator marks, equals the
            // answer. It clicks through Invoke on the box's thread. IsBackground keeps the thread
            // from holding the process open if no box appears.
            new System.Threading.Thread(() =>
            {
                // Gives up after 100 polls.
                for (int wait = 0; wait < 100; wait++)
                {
                    // Looks for the box among every open form of the process.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Information");
                    // Null when no box is open yet or it has no such button.
                    Button answer = box?.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                    // Clicks only once the button has been found.
                    if (answer != null)
                    {
                        // Invoke runs the click on the thread that owns the box.
                        box.Invoke(new MethodInvoker(answer.PerformClick));
                        // One click per call.
                        return;
                    }
                    // Waits before searching again.
                    System.Threading.Thread.Sleep(50);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Functions states set through the functions manager can be read from its parameter model.
        /// </summary>
        [Fact]
        public void TheFunctionsStatesAreWrittenIntoTheSystemFunctionsModelWhereTheirReadersLook()
        {
            // A default Frame.
            ProductDtm dtm = StartedDtm();
            // The kernel holding both the functions manager and the functions' data.
            IKernel kernel = Kernel(dtm);
            // The first FunctionsManagerBrick.
            FunctionsManagerBrick functions = kernel.ElementsProvider.GetElements<FunctionsManagerBrick>()[0];
            // The function module's parameter manager, which holds the functions' data.
            IParametersManagerPort functionsData = kernel.ElementsProvider
                .GetElement<ParametersManagerBrick>("ALADDIN#FunctionModule#FunctionModule.CD.ParameterModel").parameterManagerPort;
            // {0} is the function's name and {1} is the Status attribute. For example,
            // "RefreshConfiguration" and "enabled" give
            // ...CFG#RefreshConfiguration|PRM#Status|ATB#enabled.
            const string StatePath = "MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#{0}|PRM#Status|ATB#{1}";

            // Disabling clears the function's enabled attribute.
            functions.DisableFunctions("RefreshConfiguration");
            // Hiding sets the function's hidden attribute.
            functions.HideFunctions("EditTopologyDialog");

            // The disabled function reads enabled false.
            Assert.False(functionsData.GetAttribute(string.Format(StatePath, "RefreshConfiguration", "enabled")).AsBoolean());
            // The hidden function reads hidden true.
            Assert.True(functionsData.GetAttribute(string.Format(StatePath, "EditTopologyDialog", "hidden")).AsBoolean());
            // Released after the checks.
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
