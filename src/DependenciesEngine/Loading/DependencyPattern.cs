/*
 * Holds a reusable dependency template made of a condition pattern, an ordered list of action
 * patterns and an ordered list of argument names, and turns it into a concrete Dependency. The
 * parser creates it with an empty name list and then fills the names through AddArgumentName.
 * BuildNew receives attribute values keyed by those names and passes the same dictionary first to
 * the condition pattern and then to each action pattern in turn.
 */
using DependenciesEngine.Runtime;
using Action = DependenciesEngine.Runtime.Action;
using System;
using System.Collections;
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    /// <summary>
    /// Represents a pattern to build a dependency.
    /// </summary>
    class DependencyPattern
    {       
        readonly string id;
        readonly ConditionPattern condition;
        readonly List<ActionPattern> actionsList;
        readonly IList<string> argumentsName;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DependencyPattern(string patternId, ConditionPattern condition, List<ActionPattern> actionsList)
        {
            this.id = patternId;
            this.condition = condition;
            this.actionsList = actionsList;
            // Starts empty, so BuildNew rejects any non-empty argument dictionary until the names
            // have been added.
            this.argumentsName = new List<string>();
        }

        public void AddArgumentName(string name)
        {
            this.argumentsName.Add(name);
        }

        public IList<string> Arguments
        {
            get
            {
                return this.argumentsName;
            }
        }

        public string Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// Must have the same amount of attributes as the pattern needs.
        /// </summary>
        /// <param name="attributesArgs">the order must be the same as the pattern arguments.</param>
        public Dependency BuildNew(Dictionary<string, IAttribute> attributesArgs, string groupName)
        {
            // Only the count is compared, not the keys, so a dictionary of the right size with
            // different names still passes this check.
            if (attributesArgs.Count != this.argumentsName.Count)
            {
                throw new ArgumentException("attributesArgs should be consistent with the Arguments property.");
            }
            Condition condition;
            var actionsList = new List<Action>();
            // Each failure is rethrown as a plain Exception that keeps only the inner message, so
            // the original exception type and stack trace are not carried along.
            try
            {
                condition = this.condition.BuildNew(attributesArgs);
            }
            catch (Exception e)
            {
                throw new Exception("Unable to build the condition of the dependency : " + e.Message);
            }

            try
            {
                // Actions are built in list order, and the first one that throws stops the loop,
                // so no Dependency is returned.
                foreach (ActionPattern actionPattern in this.actionsList)
                {
                    actionsList.Add(actionPattern.BuildNew(attributesArgs));
                }
            }
            catch (Exception e)
            {
                throw new Exception("Unable to build the action of the dependency : " + e.Message);
            }                
            return new Dependency(groupName, condition, actionsList);
        }
    }
}
