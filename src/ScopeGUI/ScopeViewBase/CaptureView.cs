/*
 * Lets the user choose the device parameters captured when the scope triggers: the capture
 * controller supplies the tree of offered parameters, and the chosen list shows the active scope's
 * capture parameters with their captured values. LoadData must run first, since until then the
 * chosen list is empty and Add does nothing; every change is followed by EditItem to reread both
 * lists.
 */
using System.Collections.Generic;
using System.Linq;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.IView;
using CaptureData = ScopeGUI.ScopeData.CaptureData;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The device parameters whose values the scope captures when it triggers, with the values captured.
    /// </summary>
    public class CaptureView : ParameterWidget, ICaptureView
    {
        private IScopeConfiguration scopeConfiguration;
        private CaptureData data;

        public CaptureView() : base("Capture data")
        {
        }

        public CaptureDataController Presenter { get; set; }

        public void LoadData(CaptureData captureData, IScopeConfiguration iScopeConfiguration)
        {
            scopeConfiguration = iScopeConfiguration;
            data = captureData;
            EditItem();
        }

        protected override ParameterTreeInfo Offered()
        {
            return Presenter != null ? Presenter.GetParameterList() : null;
        }

        protected override IEnumerable<ParamControlInfo> Chosen()
        {
            // Each label joins the Id and the captured value, e.g. Id "P1" captured at 3 reads "P1
            // = 3"; Cast throws if the list holds any other type.
            return scopeConfiguration == null ? Enumerable.Empty<ParamControlInfo>()
                : scopeConfiguration.ActiveScope.Capture.ParametersList.Cast<CaptureDataParameterInfo>().Select(p => new ParamControlInfo
                {
                    Code = p.Id, DeviceName = p.DeviceName, Path = p.Path, LongLabel = p.Id + " = " + p.CaptureValue
                });
        }

        /// <summary>The controller lets the user pick the parameters (its selection dialog), as many as the scope takes.</summary>
        public override void AddItem()
        {
            if (Presenter != null && data != null)
            {
                // The limit is passed to the controller, which applies it; the lists are reread
                // whatever the outcome.
                Presenter.AddParameter(data.ScopeMaxParameters);
                EditItem();
            }
        }

        public override void DeleteItem()
        {
            ParamControlInfo parameter = SelectedChosen;
            if (Presenter != null && parameter != null && Presenter.RemoveParameter(parameter))
            {
                EditItem();
            }
        }
    }
}
