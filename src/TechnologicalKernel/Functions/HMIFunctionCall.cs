/*
 * Pairs a function identifier with an operation phase, both held as public mutable strings.
 */
namespace TechnologicalKernel.Functions
{
    public class HMIFunctionCall
    {
        public string functionId;
        public string operationPhase;
        /// <summary>
        /// Stores both arguments unchanged, so null or empty values are kept as given.
        /// </summary>
        public HMIFunctionCall(string functionId, string operationPhase)
        {
            this.functionId = functionId;
            this.operationPhase = operationPhase;
        }
    }
}
