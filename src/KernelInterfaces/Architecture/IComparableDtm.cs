namespace KernelInterfaces.Architecture
{
    /// <summary>
    /// A DTM whose data the frame can compare with another instance's
    /// </summary>
    public interface IComparableDtm
    {
        string GetDataToCompare();

        bool CompareData(string dataToCompare);
    }
}
