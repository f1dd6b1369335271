using System.Collections.Specialized;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels
{
    /// <summary>
    /// A grid cell whose edition attribute gives the edit-mode text, the possible values and the next and
    /// previous values of its edition widgets.
    /// </summary>
    public interface ICellConversion
    {
        StringCollection GetPossibleValuesOfEditionAttribute();

        string GetEditModeValueOfEditionAttribute();

        string GetEditModeIncrementedValueOfEditionAttribute(string oldValue);

        string GetEditModeDecrementedValueOfEditionAttribute(string oldValue);
    }
}
