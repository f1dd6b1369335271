/*
 * Wraps one value of type T in a class, which RSTPSettings and QOSValue build on.
 */
namespace BinManager.IPCLNG.Generic
{
    public class Value<T>
    {
        public T value;
    }
}
