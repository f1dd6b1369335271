/*
 * Defines a synchronous service that ignores its arguments and reports success as a one-element
 * result holding true, while its before and end hooks only defer to the base class.
 */
using KernelInterfaces;
using ArchitectureLayer.Services;

namespace DeviceView.ActionArea.Business.Services
{
    public class HelpActionService : SynchronousService
    {
        /// <summary>
        /// Passes a fixed service name and the given owner to the base constructor.
        /// </summary>
        public HelpActionService(IServiceOwner serviceOwner)
            : base("HelpActionService", serviceOwner)
        {
        }

        public override bool BeforeExecute()
        {
            return base.BeforeExecute();
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            // Any arguments, including none, give the same single true result.
            return new object[1] { true };
        }

        public override void EndExecute()
        {
            base.EndExecute();
        }
    }
}
