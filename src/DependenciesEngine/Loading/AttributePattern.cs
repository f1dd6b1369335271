/*
 * Leaf pattern that stands for a named attribute. BuildNew resolves that name in the supplied
 * dictionary and wraps the value found there in an AttributeOperation.
 */
using System;
using System.Collections.Generic;
using DependenciesEngine.Runtime;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    internal class AttributePattern : IOperationDefinition
    {
        readonly private string argPatternName;

        public AttributePattern(string attributeName)
        {
            argPatternName = attributeName;
        }

        public string AttributeName
        {
            get {
                return argPatternName;
            }
        }

        public IOperationNode BuildNew(Dictionary<string, IAttribute> attributesArgs)
        {
            // An absent key fails fast with an ArgumentException that names the missing attribute.
            if (!attributesArgs.ContainsKey(argPatternName))
            {
                throw new ArgumentException("Unable to get the '" + argPatternName + "' attributes.");
            }
            // Each call creates a new node around whatever attribute the dictionary holds at build
            // time.
            return new AttributeOperation(attributesArgs[argPatternName]);
        }
    }
}
