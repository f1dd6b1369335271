/*
 * Base for the decoded sections. The data constructor records the slice length as Size and the
 * caller's Offset, then runs the subclass Decode on the slice and wraps any failure in a
 * BinManagerException that carries the section name.
 */
namespace BinManagerShared.BinarySections
{
    using BinManagerShared.Interfaces;
    using BinManager.Helpers;
    using System;

    public abstract class Mx80BinarySection : IBinaryLayoutInfo
    {
        private string binSectionName;
        private ulong size;
        private ulong offset;
        private string version = "0";

        protected Mx80BinarySection()
        {
        }

        /// <summary>
        /// C# runs derived field initializers before this constructor, so lists and buffers exist
        /// when Decode runs. Derived constructor bodies, including their BinSectionName
        /// assignments, run only after it. With null data, Size stays 0 and Decode still receives
        /// null.
        /// </summary>
        protected Mx80BinarySection(byte[] data, ulong offset)
        {
            if (data != null)
                size = (ulong)data.Length;

            Offset = offset;
            try
            {
                Decode(data);
            }
            catch (Exception ex)
            {
                throw new BinManagerException("Error during Decode of Section: " + BinSectionName, ex);
            }
        }

        public ulong Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// The default does nothing; overrides parse their fields from offset 0 of the slice.
        /// </summary>
        public virtual void Decode(byte[] data)
        {
        }

        public string BinSectionName
        {
            get { return binSectionName; }
            set { binSectionName = value; }
        }
       
        public ulong Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public string Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
