/*
 * Declares the SchemaVersion string constant on the Declarations struct.
 */
namespace BinManager.IPCLNG {
	public struct Declarations { public const string SchemaVersion = ""; }
}
