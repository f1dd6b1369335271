using System;
using System.Collections.Generic;
namespace ParametersManager.Descriptors
	{
	internal abstract class DescriptorsList<descriptorType> where descriptorType:class,IIdentifiable
		{
		protected object lockObject=new object();
		public descriptorType GetDescriptor(string descriptorId) {
			lock(lockObject)
				{
				descriptorType _returnDescriptor=default(descriptorType);
				//If descriptorId is null, we will return null anyway.
				if(descriptorId!=null)
					{
					descriptorsDictionary.TryGetValue(descriptorId,out _returnDescriptor);
					}
				return _returnDescriptor;
				}
			}
		public void AddDescriptor(descriptorType descriptor) {
			lock(lockObject)
				{
				if(descriptor!=null&&!descriptorsDictionary.ContainsKey(descriptor))
					{
					descriptorsDictionary.Add(descriptor);
					}
				}
			}
		public IList<descriptorType> GetDescriptors() {
			lock(lockObject)
				{
				return new List<descriptorType>(descriptorsDictionary.Values);
				}
			}
		
		protected interface IDescriptorValidator {
			/// <summary>
			/// Gets a value indicating whether the specified descriptor is valid.
			/// </summary>
			/// <param name="descriptor">The descriptor.</param>
			/// <returns>
			/// 	<c>true</c> if the specified descriptor is valid; otherwise, <c>false</c>.
			/// </returns>
			bool IsValid(
			 descriptorType  descriptor);
			}
		protected List<descriptorType>
		 
		 BuildCustomDescriptorsList(IDescriptorValidator descriptorValidator) {
			lock(lockObject)
				{
				//Total capacity
				List<descriptorType> list=new List<descriptorType>(
				 descriptorsDictionary.Count);
				if(descriptorValidator!=null)
					{
					foreach(descriptorType descriptor in
						 descriptorsDictionary.Values)
						{
						// Check whether the descriptor is valid or not.
						if(descriptorValidator.IsValid(descriptor))
							{
							list.Add(descriptor);
							}
						}
					}
				return list;
				}
			}
		private readonly IdentifiableDictionary<descriptorType> 
		 descriptorsDictionary=new IdentifiableDictionary<descriptorType>();
		}
	}
