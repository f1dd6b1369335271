/*
 * Declares the contract for the channel view, which a ChannelController drives through the
 * write-only Presenter and which LoadData fills from a ChannelData and the scope configuration.
 */
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.ScopeData;

namespace ScopeGUI.IView
{
    public interface IChannelView
    {
        ChannelController Presenter
        {
            set;
        }

        void AddItem();
        void DeleteItem();
        void EditItem();


        void LoadData(ScopeData.ChannelData channelData, IScopeConfiguration iScopeConfiguration);

        /// <summary>
        /// Identifies the trace by both the channel's parameter info and the trace id.
        /// </summary>
        void RemoveTrace(ChannelParameterInfo channelParameterInfo, string traceId);

        bool IsVisible { get; set; }

        void SelectTrace(string path, string model, string traceId);
        /// <summary>
        /// True selects time display; false selects the other mode.
        /// </summary>
        void ChangeDisplayMode(bool timeDisplayMode);

        void RemoveChannel(ChannelParamControlInfo channelParamInfo);

        void UnSelectChannels();
    }
}
