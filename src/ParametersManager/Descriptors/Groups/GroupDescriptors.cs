/*
 * A list of group descriptors whose GetRootDescriptors builds, under the list's lock, a list of
 * only those groups whose IsRoot flag is still set.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;



namespace ParametersManager.Descriptors.Groups
	{
	internal sealed class GroupDescriptors:DescriptorsList<IGroupDescriptor>
		{
		/// <summary>
		/// Gets the root descriptors.
		/// </summary>
		/// <returns>The root descriptors.</returns>
		public List<IGroupDescriptor> GetRootDescriptors() {
			lock(lockObject)
				{
				RootGroupValidator groupValidator=new RootGroupValidator();
				return BuildCustomDescriptorsList(groupValidator);
				}
			}
		/// <summary>
		/// Accepts a group only while IsRoot is true, which GroupDescriptor.AddSubGroupDescriptor
		/// clears on nested groups.
		/// </summary>
		private class RootGroupValidator:IDescriptorValidator
			{
			public bool IsValid(IGroupDescriptor descriptor) {
				return
				 
				 descriptor.IsRoot;
				}
			}
		}
	}
