/*
 * Checks that the arguments have the shape of one inner object array holding one Boolean. When
 * they do, it copies that Boolean into the kernel's IsControlInterface and marks IsCetFrame. It
 * returns a one-element array that is true only when the shape matched. Any other shape leaves the
 * kernel untouched and returns false.
 */
using System;
using ArchitectureLayer.Services;

namespace RENLAVO.SysDev.System
{
    #region SetFrameCallbackService

    /// <summary>
    /// SetFrameCallbackService class
    /// </summary>
    [ArchitectureLayer.Architecture.Attributes.DefaultServiceAttribute(true)]
    internal class SetFrameCallbackService : SynchronousService
    {
        /// <summary>
        /// SetFrameCallbackService constructor
        /// </summary>
        /// <param name="serviceOwner">The owner of the service</param>
        public SetFrameCallbackService(IServiceOwner serviceOwner)
            : base("SetFrameCallback", serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            bool ret = false;
            if (arguments != null)
            {
                if (arguments.Length == 1)
                {
                    // The Boolean must be wrapped twice: DoExecute((object)new object[]{ true })
                    // sets the flag, while DoExecute(true) gives arguments {true}, fails this test
                    // and returns false.
                    if(arguments[0] is Object[])
                    {
                        Object[] args = arguments[0] as Object[];
                        if(args != null)
                        {
                            if (args.Length == 1)
                            {
                                if (args[0] is Boolean)
                                {
                                    bool isFrameCet = (bool)args[0];
                                    this.kernel.IsControlInterface = isFrameCet;
                                    // This is set to true whether the passed flag was true or
                                    // false.
                                    this.kernel.IsCetFrame = true;
                                    ret = true;
                                }
                            }
                        }
                    }
                    
                }
            }
            return new Object[] { ret };
        }
    }

    #endregion
}
