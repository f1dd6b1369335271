// Stands in for Microsoft.VisualBasic.PowerPacks.BackStyle (Visual Basic Power Packs), which no registry serves.
namespace Microsoft.VisualBasic.PowerPacks
{
    public enum BackStyle
    {
        Transparent = 0,
        Opaque = 1
    }
}
