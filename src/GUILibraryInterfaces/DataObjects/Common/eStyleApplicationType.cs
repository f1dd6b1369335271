namespace GUILibraryInterfaces.DataObjects.Common
{
    /// <summary>
    /// Where a style is applied (the template id of its parameter), under every spelling the parts use.
    /// </summary>
    public enum eStyleApplicationType
    {
        CellInColumn,
        cell = CellInColumn,
        Column = CellInColumn,
        ColumnStyle = CellInColumn,
        CellInGroupBarArea,
        GroupBar = CellInGroupBarArea,
        GroupBarStyle = CellInGroupBarArea,
        CellInNode,
        Node = CellInNode,
        StyleApplicationTypeArea = CellInNode,
        StyleActivatedColumn,
        StyleActivatedRow
    }
}
