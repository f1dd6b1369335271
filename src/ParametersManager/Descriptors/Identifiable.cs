/*
 * Base for named descriptors; the id is fixed once the constructor has run.
 */
namespace ParametersManager.Descriptors {
	public class Identifiable:IIdentifiable {
		public Identifiable(string myId) {

			#region Method bodies
			id = myId;
			#endregion

			}
		private readonly string id=string.Empty;
		public string Id {
			get {
				return id;
				}
			}
		}
	}
