namespace CommonTools.IO
{
    /// <summary>
    /// Constants used in the project
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Extra data file for catalog (ParameterModel folder)
        /// </summary>
        public const string ExtraDataParameterModel = "\\ExtraDataParameterModel\\..";
        /// <summary>
        /// Catalog folder (ParameterModel)
        /// </summary>
        public const string ParameterModel = "\\ParameterModel\\..";
        /// <summary>
        /// Archived folder
        /// </summary>
        public const string Data = "data";
        /// <summary>
        /// Archived folder with escape char
        /// </summary>
        public const string DatawithEscChar = "data/";
        /// <summary>
        /// character
        /// </summary>
        public const string CharFrontSlash = "/.";
        /// <summary>
        /// character
        /// </summary>
        public const string CharBackSlash = "\\";
    }
}
