/*
 * Builds or refreshes a group tree from its descriptor: sub-groups recursively, then references to
 * parameters already present in the model, then attributes through FillAttributes, and finally
 * Group.Initialize. A new group gets the context model as its parent, and every sub-group is
 * looked up and registered in the context model by Id. Valorize brackets Fill with
 * Context.PushGroup and PopGroup.
 */
using System;
using ParametersManager.Descriptors;

using ParametersManager.Descriptors.Groups;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Groups;

using ParametersManager.Valorizations.Attributes;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Properties;

namespace ParametersManager.Valorizators
{
    internal sealed class GroupValorizator : AttributeSetValorizator
    {
        #region Constructeur

        public GroupValorizator(IValorizationContext myValorizationContext, Valorizator rootValorizator)
            : base(myValorizationContext, rootValorizator)
		{
		}

        #endregion

        public Group Valorize(IGroupDescriptor groupDescriptor)
        {
            return Valorize(null, groupDescriptor);
        }
        public Group Valorize(Group existingGroup, IGroupDescriptor groupDescriptor)
        {
            Group group = null;

            if (groupDescriptor != null)
            {
                if (existingGroup != null)
                {
                    group = existingGroup;
                }
                else
                {
                    // Only a newly created group gets its parent set here; an existing group keeps
                    // the parent it already has.
                    group = new Group(groupDescriptor.Id, groupDescriptor);
                    group.Parent = valorizationContext.Model;
                }
				Context.PushGroup(groupDescriptor);
            
			    Fill(group, groupDescriptor);

				Context.PopGroup();
            }

            return group;
        }


        private void Fill(Group group, IGroupDescriptor groupDescriptor)
        {
            // Only a concrete GroupDescriptor receives the root valorizator; other implementations
            // of the interface skip this step.
            GroupDescriptor concreteGroupDescriptor = groupDescriptor as GroupDescriptor;
            if (concreteGroupDescriptor != null)
            {
                concreteGroupDescriptor.SetRootValorizator(rootValorizator);
            }
            //Sub_Group management
			System.Collections.Generic.IList<IGroupDescriptor> sub_group_descriptors = groupDescriptor.GetSubgroupDescriptors();
            GroupValorizator groupValorizator = new GroupValorizator(Context, rootValorizator);
			{
            IGroupDescriptor sub_group_descriptor;
			for (int i = 0, count = sub_group_descriptors.Count; i < count; i++)
			{
				sub_group_descriptor = sub_group_descriptors[i];
                Group sub_group;
                // Locking on the descriptor keeps the lookup, valorization and model registration
                // of one sub-group together, so concurrent valorizations that share this
                // descriptor do not interleave.
                lock (sub_group_descriptor)
                {
                Group existingSubGroup = (Group)Context.Model.GetGroup(sub_group_descriptor.Id);
                sub_group = groupValorizator.Valorize(existingSubGroup, sub_group_descriptor);
                    Context.Model.AddGroup(sub_group);
                }
                    group.AddSubGroup(sub_group);
            }
				}
            //Parameter management
            foreach (System.Collections.Generic.KeyValuePair<string, string> fullpathParameter in (groupDescriptor.GetParameterFullPaths()))
            {
                // Parameters are not created here. Each full path in the descriptor's map is
                // resolved in the model, so the parameters must already be valorized, and the map
                // key is passed along with the parameter to AddParameter.
                Valorizations.Parameters.Parameter parameter = (Valorizations.Parameters.Parameter)Context.Model.GetChild(fullpathParameter.Value);
				
                group.AddParameter(parameter, fullpathParameter.Key);

             }

            //Attribute management
            FillAttributes(groupDescriptor, group);

            // Pour le DLT
            group.Initialize(groupDescriptor);
        }

    }
}
