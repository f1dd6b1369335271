using System.Collections.Generic;

namespace ScopeCommon
{
    /// <summary>
    /// A node of the parameter tree offered for selection (devices, configurations, parameters); Tag holds the
    /// control information of a parameter leaf.
    /// </summary>
    public class ParameterTreeInfo
    {
        private readonly List<ParameterTreeInfo> childParameters = new List<ParameterTreeInfo>();

        public ParameterTreeInfo()
        {
        }

        public ParameterTreeInfo(string id, string label)
        {
            this.Id = id;
            this.Label = label;
        }

        public string Id { get; set; }

        public string Label { get; set; }

        public object Tag { get; set; }

        public List<ParameterTreeInfo> ChildParameters
        {
            get { return this.childParameters; }
        }

        public void AddChild(ParameterTreeInfo child)
        {
            this.childParameters.Add(child);
        }

        public bool RemoveChild(ParameterTreeInfo child)
        {
            return this.childParameters.Remove(child);
        }
    }
}
