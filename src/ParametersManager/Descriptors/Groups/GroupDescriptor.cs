/*
 * Describes a group: its persistence flag, optional template, root valorizator, subgroup
 * descriptors keyed by id, parameter id to full path entries and parameter links. Every group
 * starts as a root, and AddSubGroupDescriptor clears that flag on the child, which is how
 * GroupDescriptors.GetRootDescriptors leaves nested groups out. Most members lock on the instance,
 * and the getters for collections hand back copies rather than the stored maps.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Valorizators;
namespace ParametersManager.Descriptors.Groups
	{
	internal sealed class GroupDescriptor:AttributeSetDescriptor,IGroupDescriptor
		{
		public GroupDescriptor(string myId,bool isPersistent,
		 GroupDescriptor myTemplate)
		 :base(myId,myTemplate) {
			lock(this)
				{

				#region Method bodies
				template=myTemplate;
				this.isPersistent=isPersistent;
				#endregion

				}
			}

		public void SetRootValorizator(IValorizator
		  myRootValorizator) {

			#region Method bodies
			this.rootValorizator=myRootValorizator;
			#endregion

			}

		public bool IsRoot {
			get {
				lock(this)
					{
					return isRoot;
					}
				}
			set {
				lock(this)
					{
					isRoot=value;
					}
				}
			}

		public IGroupDescriptor GetTemplate() {
			lock(this)
				{
				return template;
				}
			}

		public IList<IGroupDescriptor> GetSubgroupDescriptors() {
			lock(this)
				{
				// A snapshot list: later subgroup additions don't show up in it, and changing it
				// leaves subSets alone.
				return new List<IGroupDescriptor>(subSets.Values);
				}
			}

		public IGroupDescriptor GetSubgroupDescriptor(
		 string subgroupDescriptorId) {
			lock(this)
				{
				IGroupDescriptor descriptor=null;
				if(subgroupDescriptorId!=null)
					{
					// TryGetValue sets descriptor to null for an unknown id, so a miss and a null
					// id both give null.
					subSets.TryGetValue(subgroupDescriptorId,out descriptor);
					}
				return descriptor;
				}
			}

		public IDictionary<string,string> GetParameterFullPaths() {
			lock(this)
				{
				return new Dictionary<string,string>(parameters);
				}
			}

		public string GetParameterFullPath(string parameterId) {
			lock(this)
				{
				// A null id returns string.Empty, but TryGetValue overwrites path with null for an
				// id that isn't present, so callers can get either empty outcome.
				string path=string.Empty;
				if(parameterId!=null)
					{
					parameters.TryGetValue(parameterId,out path);
					}
				return path;
				}
			}

		public bool IsPersistent {
			get {
				lock(this)
					{
					return isPersistent;
					}
				}
			}
		
		public void AddLinkToParameter(
			 string localId,
			 string path) {
			lock(this)
				{
				// The first path recorded for a local id is kept; later calls with the same id
				// change nothing.
				if(!linksToParameter.ContainsKey(localId))
					linksToParameter.Add(localId,path);
				}
			}
		
		public IDictionary<string,
		 string> GetLinksToParameter()
			  {
			lock(this)
				{
				Dictionary<string,string> linksToParameterCopy=
					new Dictionary<string,string>();
				foreach(KeyValuePair<string,string>pair in linksToParameter)
					if(!linksToParameterCopy.ContainsKey(pair.Key))
						linksToParameterCopy.Add(pair.Key,pair.Value);
				return linksToParameterCopy;
				}
			}

		public IValorizator GetRootValorizator() {

			#region Method bodies
			return rootValorizator;
			#endregion

			}

		public void AddSubGroupDescriptor(GroupDescriptor subGroupDescriptor) {
			lock(this)
				{
				// Duplicates are found by the subgroup's Id, so a second descriptor with an id
				// already present is ignored and keeps its own root flag.
				if(subGroupDescriptor!=null&&!subSets.ContainsKey(subGroupDescriptor))
					{
					subSets.Add(subGroupDescriptor);
					// Writes the child's field directly, so any group added under a parent stops
					// counting as a root.
					subGroupDescriptor.isRoot=false;
					}
				}
			}

		public void AddParameterDescriptor(
		 string parameterId,string parameterFullPath) {
			lock(this)
				{
				// Null ids or paths and repeated ids are dropped; the first full path given for an
				// id is kept.
				if(parameterId!=null&&parameterFullPath!=null&&
				 !parameters.ContainsKey(parameterId))
					{
					parameters.Add(parameterId,parameterFullPath);
					}
				}
			}

		private IValorizator rootValorizator;
		private readonly GroupDescriptor template;
		private readonly Dictionary<string,string> parameters=
			new Dictionary<string,string>();
		private readonly IdentifiableDictionary
		 <IGroupDescriptor> subSets=new IdentifiableDictionary<IGroupDescriptor>();
		private bool isRoot=true;
		private readonly Dictionary<string,string> linksToParameter=
			new Dictionary<string,string>();
		private readonly bool isPersistent=false;
		}
	}
