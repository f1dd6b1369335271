/*
 * Links a device object to an assembly at a byte offset and block size, both zero by default.
 */
namespace EdsL5XConverter.EdsLink
{
    public class ExplicitData
    {
        /// <summary>
        /// EDS Device Name
        /// </summary>
        public string AvatarName { get; set; }

        public string ObjectName { get; set; }

        public int ByteIndex { get; set; } = 0;

        public int DataBlockSize { get; set; } = 0;

        public Assembly Assembly { get; set; }

        public override string ToString()
        {
            // Assembly must be set first, because its Id is read directly.
            return $"{Assembly.Id}: {AvatarName}";
        }
    }
}
