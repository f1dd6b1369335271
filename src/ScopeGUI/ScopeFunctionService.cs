using System;
using ArchitectureLayer.Services;
using ScopeGUI.Controller;

namespace ScopeGUI
{
    /// <summary>
    /// A function of the scope the frame starts (open or save a configuration, import or export traces, comment a trace):
    /// runs its action on the scope controller of the brick and answers whether it succeeded.
    /// </summary>
    public class ScopeFunctionService : SynchronousService
    {
        private readonly ScopeGUIBrick scopeGUIBrick;

        private readonly Func<ScopeController, bool> action;

        public ScopeFunctionService(string serviceId, ScopeGUIBrick owner, Func<ScopeController, bool> action)
            : base(serviceId, owner)
        {
            this.scopeGUIBrick = owner;
            this.action = action;
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            return new object[] { this.scopeGUIBrick.Controller != null && this.action(this.scopeGUIBrick.Controller) };
        }
    }
}
