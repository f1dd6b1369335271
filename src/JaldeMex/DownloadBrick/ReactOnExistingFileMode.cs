namespace JaldeMex.DownloadBrick {

    /// <summary>
    /// defines how an existing file should be handled when downloading
    /// </summary>
	public enum ReactOnExistingFileMode
	{
        /// <summary>
        /// If there is already a local file, then never overwrite it,
        /// but skip download, since file already exists
        /// </summary>
        NeverOverride,

        /// <summary>
        /// Always download the remote file and overwrite if there is already a local file
        /// </summary>
        AlwaysOverride,

        /// <summary>
        /// Download remote file and existing local file only if there is a difference
        /// in last modified datetime or file size
        /// </summary>
		OverrideOnSizeOrTimeConflict,

        /// <summary>
        /// Download remote file if there is no local file or if the local file has
        /// a different signature (sha256-checksum)
        /// </summary>
		OverrideOnSignatureConflict,

        /// <summary>
        /// Always download the remote file, without checking the local file against the server (same as AlwaysOverride)
        /// </summary>
		OverwriteDiscardingCheckAgainstServer = AlwaysOverride
	}
}
