/*
 * Dictionary keyed by each item's Id, whose Add(item) skips null items and ids already present
 * instead of throwing.
 */
using System.Collections.Generic;
namespace ParametersManager.Descriptors {
	internal sealed class IdentifiableDictionary<identifiable>:
		Dictionary<string,identifiable> where identifiable:class,IIdentifiable
		{
		public void Add(identifiable item) {

			#region Method bodies
			if(item!=null&&!ContainsKey(item.Id))
				{
				Add(item.Id,item);
				}
			#endregion

			}
		public bool ContainsKey(identifiable item) {

			#region Method bodies
			// Reads item.Id, so a null item throws NullReferenceException.
			return base.ContainsKey(item.Id);
			#endregion

			}
		}
	}
