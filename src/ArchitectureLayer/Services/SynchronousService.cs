/*
 * Base for services whose work runs on the caller's thread. Execute wraps the subclass's
 * DoExecute, keeps isRunning true only while it runs, and turns every failure into a null result.
 * A thread abort is cancelled with ResetAbort so the caller carries on. Other exceptions are
 * traced and reported to the kernel's ServicesManager as a warning, with a message built by
 * GetExceptionMessage.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace ArchitectureLayer.Services
{
    public abstract class SynchronousService : Service
    {
        protected SynchronousService(string serviceId, IServiceOwner serviceOwner) : base(serviceId, serviceOwner)
        {
        }

        public object[] Execute(params object[] arguments)
        {
            object[] resultExecution = null;

            try
            {
                isRunning = true;
                resultExecution = DoExecute(arguments);
                isRunning = false;
            }
            catch (ThreadAbortException)
            {
                // Throw is not necessary of the exception object
                resultExecution = null;
                // ResetAbort cancels the pending abort, so the thread continues past this catch
                // and Execute returns null.
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(
                    "Error while executing service " + id + ". Exception=" + e.Message + " Stack Trace=" + e.StackTrace);
                ErrorLevel errorLevel = ErrorLevel.Warning;
                kernel.ServicesManager.NotifyError(
                    errorLevel,
                    "Error while executing service '" + id + "' with arguments '" + arguments + "' : " + GetExceptionMessage(e));
                resultExecution = null;
            }
            finally
            {
                // Runs on every path, so isRunning never stays true after a failure.
                isRunning = false;
            }

            return resultExecution;
        }

        /// <summary>
        /// Recurses into inner exceptions first, so the innermost exception comes first. For
        /// example, A wrapping B gives a newline, B's message and stack, a newline, then A's
        /// message and stack. A null exception gives an empty string.
        /// </summary>
        private string GetExceptionMessage(Exception exception)
        {
            string error = string.Empty;
            if (exception != null)
            {
                if (exception.InnerException != null)
                {
                    error += GetExceptionMessage(exception.InnerException);
                }
                error += Environment.NewLine + exception.Message + Environment.NewLine + exception.StackTrace;
            }
            return error;
        }

        /// <summary>
        /// These default hooks allow execution and do nothing afterwards; subclasses override them
        /// as needed.
        /// </summary>
        public virtual bool BeforeExecute()
        {
            return true;
        }

        public virtual void EndExecute()
        {
        }

        protected abstract object[] DoExecute(params object[] arguments);
    }
}
