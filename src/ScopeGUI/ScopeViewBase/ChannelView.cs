/*
 * Lets the user choose the scope's channels: the channel controller supplies the offered
 * parameters, and the chosen list shows each channel of the active scope that has a parameter.
 * LoadData stores the configuration and data, asks the controller for traces of channels that lack
 * them, then rereads the lists. The other view methods only reread the lists or change the list's
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.IView;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The channels of the scope: the device parameters the active scope can record, and the ones recorded.
    /// </summary>
    public class ChannelView : ParameterWidget, IChannelView
    {
        private ChannelController presenter;
        private IScopeConfiguration scopeConfiguration;
        private ScopeData.ChannelData data;

        public ChannelView() : base("Channels")
        {
        }

        /// <summary>
        /// Write-only; the methods that call the controller check it for null.
        /// </summary>
        public ChannelController Presenter
        {
            set { presenter = value; }
        }

        public void LoadData(ScopeData.ChannelData channelData, IScopeConfiguration iScopeConfiguration)
        {
            scopeConfiguration = iScopeConfiguration;
            data = channelData;
            // A channel read from an opened configuration has no trace yet: the view asks for it ("AddChannelInfoToTrace").
            for (int i = 0; presenter != null && i < iScopeConfiguration.ActiveScope.Channels.Count; i++)
            {
                // Channels and ChannelLinkList are read at the same index, so the link list must
                // be at least as long as the channel list; with no presenter the loop stops before
                // touching the configuration.
                if (iScopeConfiguration.ActiveScope.Channels[i].ChannelParamInfo != null && iScopeConfiguration.ChannelLinkList[i].ActiveTraceData == null)
                {
                    presenter.AddChannelInfoToTrace(iScopeConfiguration.ActiveScope.Channels[i]);
                }
            }
            EditItem();
        }

        protected override ParameterTreeInfo Offered()
        {
            return presenter != null ? presenter.GetParameterList() : null;
        }

        protected override IEnumerable<ParamControlInfo> Chosen()
        {
            if (scopeConfiguration == null)
            {
                return Enumerable.Empty<ParamControlInfo>();
            }
            // Channels without a parameter are skipped, so a position in the list need not equal
            // the channel's index.
            return scopeConfiguration.ActiveScope.Channels.Where(c => c.ChannelParamInfo != null).Select(c => (ParamControlInfo)new ChannelParamControlInfo
            {
                Code = c.ChannelParamInfo.Id,
                LongLabel = c.ChannelParamInfo.ParameterCaption(0),
                DeviceName = c.ChannelParamInfo.DeviceName,
                Path = c.ChannelParamInfo.Path
            });
        }

        /// <summary>Adds the selected parameter as a channel, as many as the scope takes.</summary>
        public override void AddItem()
        {
            ChannelParamControlInfo parameter = SelectedOffered as ChannelParamControlInfo;
            // The count is taken anew from the configuration: with ScopeMaxParameters 8 and eight
            // channels set, the add stops before the controller is called. data is read here, so
            // LoadData must have run.
            if (presenter != null && parameter != null && Chosen().Count() < data.ScopeMaxParameters && presenter.AddParameter(parameter))
            {
                EditItem();
            }
        }

        public override void DeleteItem()
        {
            ChannelParamControlInfo parameter = SelectedChosen as ChannelParamControlInfo;
            if (presenter != null && parameter != null && presenter.RemoveParameter(parameter))
            {
                EditItem();
            }
        }

        public void RemoveTrace(ChannelParameterInfo channelParameterInfo, string traceId)
        {
            EditItem();
        }

        public void SelectTrace(string path, string model, string traceId)
        {
            // Items are matched to Chosen() by position, as EditItem fills the list in that order;
            // only the path is compared, so with several matches the last one stays selected.
            for (int i = 0; i < chosen.Items.Count; i++)
            {
                if (chosen.Items[i].ToString().Length > 0 && Chosen().ElementAt(i).Path == path)
                {
                    chosen.SelectedIndex = i;
                }
            }
        }

        public void ChangeDisplayMode(bool timeDisplayMode)
        {
        }

        public void RemoveChannel(ChannelParamControlInfo channelParamInfo)
        {
            EditItem();
        }

        public void UnSelectChannels()
        {
            chosen.ClearSelected();
        }
    }
}
