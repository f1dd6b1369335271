/*
 * Holds a connection's id and name plus its output and input assemblies.
 */
namespace EdsL5XConverter.EdsLink
{
    public class Connection
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public Assembly OutputFormat;

        public Assembly InputFormat;
    }
}
