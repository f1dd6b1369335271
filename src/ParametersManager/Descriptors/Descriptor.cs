/*
 * A Descriptor is just an Identifiable built from its id, adding nothing.
 */
using Identifiable=ParametersManager.Descriptors.Identifiable;
namespace ParametersManager.Descriptors
	{
	public class Descriptor:Identifiable {
		public Descriptor(string myId):base(myId) {

			#region Method bodies
			#endregion

			}
		}
	}
