namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor
{
    /// <summary>
    /// A descriptor of the tables of an extended grouping grid.
    /// </summary>
    internal interface IGridDescriptor
    {
    }
}
