/// <summary>
/// Attribute holding a version parsed from its string argument, such as "1.2", into System.Version
/// when constructed.
/// </summary>
public class FormatCompatibiltyVersion : System.Attribute {
    private readonly System.Version version;
    public FormatCompatibiltyVersion(string version) {
        this.version = new System.Version(version);
    }
    public System.Version Version {
        get {
            return version;
        }
    }
}
