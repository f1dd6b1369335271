namespace ParametersManager.Architecture
{
    /// <summary>Static integer only used to automatically add the good amount of pm source available.</summary>
    public static class NbPmBrick
    {
        /// <summary>Contains the number of parameters manager bricks.</summary>
        public static int NUMBER_OF_PM_BRICKS;

        #region Methods

        /// <summary>Static constructor.</summary>
        static NbPmBrick()
        {
        }

        #endregion
    }
}
