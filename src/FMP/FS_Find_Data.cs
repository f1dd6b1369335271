/*
 * Plain value types: a string name paired with a record of seven integer fields, and a
 * three-valued seek origin enum.
 */
namespace FMP
{
    public struct FS_Find_Data
    {
        public string strName;

        /// <summary>
        /// Nested struct, so copying the outer value also copies these fields.
        /// </summary>
        public Entry_Info info;
    }

    public struct Entry_Info
    {
        public int Attrib;

        public int Size;

        public int DateTimeCreate;

        public int DateAccess;

        public int DateTimeWr;

        public int BlkCnt;

        public int BlckSize;
    }

    public enum SeekOrigin
    {
        FS_SEEK_SET,

        FS_SEEK_CUR,

        FS_SEEK_END
    }
}
