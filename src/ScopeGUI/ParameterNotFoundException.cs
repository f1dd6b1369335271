/*
 * Exception that holds a parameter path, set at construction and replaceable through
 * ParameterPath; no message reaches the base Exception.
 */
using System;

namespace ScopeGUI
{
    public class ParameterNotFoundException : Exception
    {
        private string parameterPath;
        public ParameterNotFoundException(string path)
        {
            this.parameterPath = path;
        }

        /// <summary>
        /// Gets and Sets the ParameterPath
        /// </summary>
        public string ParameterPath
        {
            get { return this.parameterPath; }
            set { this.parameterPath = value; }
        }
    }
}
