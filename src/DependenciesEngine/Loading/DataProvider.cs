/*
 * Keeps three lookup tables over the IParametersManagerPort instances passed to
 * RegisterAttributeProvider: one keyed by provider id for attributes, one keyed by type id for
 * constants, and one keyed by operation name and then signature for operations. Registering a
 * provider fills all three and subscribes to its TypesAdded and TypesRemoved events, which keep
 * the constant table in step with types it gains or loses later. UnregisterAttributeProvider
 * undoes each step and prunes keys whose lists became empty. The Get methods resolve a request
 * against these tables and forward it to the first matching provider.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ParametersManager.Architecture;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    /// <summary>
    /// Used to manage IParametersManagerPort. 
    /// Cache the providers to improve data access performances.
    /// Also permit to specify which provider to use.
    /// </summary>
    class DataProvider
    {
        /// <summary>
        /// ProviderId - instance.
        /// </summary>
        readonly Dictionary<string, IParametersManagerPort> attributeProviders;

        /// <summary>
        /// Name - Signature - InstanceList. 
        /// </summary>
        readonly Dictionary<string, Dictionary<OperationSignature, List<IParametersManagerPort>>> operationProviders;

        /// <summary>
        /// TypeId - InstanceList.
        /// </summary>
        readonly Dictionary<string, List<IParametersManagerPort>> constantProviders;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataProvider()
        {
            // All three tables start empty and are filled only by registration and by the
            // TypesAdded event handler.
            constantProviders = new Dictionary<string, List<IParametersManagerPort>>();
            attributeProviders = new Dictionary<string, IParametersManagerPort>();
            operationProviders = new Dictionary<string, Dictionary<OperationSignature, List<IParametersManagerPort>>>();
        }

        /// <summary>
        /// Register new attributes provider which allow user to access datas.
        /// </summary>
        public void RegisterAttributeProvider(IParametersManagerPort attributeProvider)
        {
            // Dictionary.Add throws if the same PMId is already present, and this happens before
            // the constant and operation tables or the events are touched.
            this.attributeProviders.Add(attributeProvider.PMId, attributeProvider);
            this.RegisterConstantProvider(attributeProvider);
            this.RegisterOperationProvider(attributeProvider);
            // The events are hooked only after the provider's current types are listed, so later
            // type changes reach the constant table through OnTypeAdded and OnTypeRemoved.
            attributeProvider.TypesAdded += OnTypeAdded;
            attributeProvider.TypesRemoved += OnTypeRemoved;
        }

        void RegisterConstantProvider(IParametersManagerPort constantProvider)
        {
            // Loop over supported types.
            var supportedTypes = constantProvider.SupportedTypes;
            // A provider with null SupportedTypes adds nothing here but can still gain types later
            // through TypesAdded.
            if (supportedTypes != null)
            {
                foreach (string typeId in supportedTypes)
                {
                    if (this.constantProviders.ContainsKey(typeId))
                    {
                        this.constantProviders[typeId].Add(constantProvider);
                    }
                    else
                    {
                        var temp = new List<IParametersManagerPort>();
                        temp.Add(constantProvider);
                        constantProviders.Add(typeId, temp);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the provider from every type list that holds it, then drops the types left with
        /// no provider so GetConstant reports them as unknown.
        /// </summary>
        void UnregisterConstantProvider(IParametersManagerPort constantProvider)
        {
            bool bFound = false;
            var emptyList = new List<string>();
            // Emptied type keys are only collected inside this loop, because removing a key from
            // the dictionary while enumerating it would throw; changing a list value is allowed
            // since the dictionary itself is not modified.
            foreach (KeyValuePair<string, List<IParametersManagerPort>> pair in constantProviders)
            {
                // Look if no constant is registered for a given type.
                bFound = false;
                foreach (IParametersManagerPort supportedConstant in pair.Value)
                {
                    if (supportedConstant == constantProvider)
                    {
                        bFound = true;
                        break;
                    }
                }
                if (bFound)
                {
                    // List.Remove drops only the first occurrence of the provider in this type's
                    // list.
                    pair.Value.Remove(constantProvider);
                    if (pair.Value.Count == 0)
                    {
                        // Unreferenced provider for this type.
                        emptyList.Add(pair.Key);
                    }
                }
            }
            foreach (string typeId in emptyList)
            {
                constantProviders.Remove(typeId);
            }
        }

      

        /// <summary>
        /// Groups providers by operation name and then by signature. Example: provider A registers
        /// "Add" with signature S1, so S1 becomes a key with list [A]; provider B then registers
        /// "Add" with S2 where S2.SupportsSignature(S1) is true, so B joins that list and gives [A,
        /// B] instead of creating a new key.
        /// </summary>
        void RegisterOperationProvider(IParametersManagerPort operationProvider)
        {
            // Loop over supported operations.
            var supportedOperations = operationProvider.SupportedOperations;
            string operationName;
            Dictionary<OperationSignature, List<IParametersManagerPort>> operationList;
            List<IParametersManagerPort> providersList = null;
            if (supportedOperations != null)
            {
                foreach (OperationSignature signatureObject in supportedOperations)
                {
                    operationName = signatureObject.Name;
                    if (operationProviders.ContainsKey(operationName))
                    {
                        operationList = operationProviders[operationName];
                    }
                    else
                    {
                        operationList = new Dictionary<OperationSignature, List<IParametersManagerPort>>();
                        operationProviders.Add(operationName, operationList);
                    }

                    // Reset for each signature so that a match found for the previous signature is
                    // not reused.
                    providersList = null;
                    foreach (var signature in operationList.Keys)
                    {
                        if (signatureObject.SupportsSignature(signature))
                        {
                            providersList = operationList[signature];
                            break;
                        }
                    }
                    // No stored signature under this name is supported by the new one, so the new
                    // signature becomes its own key.
                    if (providersList == null)
                    {
                        providersList = new List<IParametersManagerPort>();
                        operationList.Add(signatureObject, providersList);
                    }
                    providersList.Add(operationProvider);
                }
            }
        }

        void UnregisterOperationProvider(IParametersManagerPort operationProvider)
        {
            var emptyList = new List<string>();
            var emptySignatures = new List<OperationSignature>();
            List<IParametersManagerPort> providersList = null;
            // Same deferred pruning as for constants, done at two levels: signatures are removed
            // after the inner loop, and operation names after the outer loop.
            foreach (KeyValuePair<string, Dictionary<OperationSignature, List<IParametersManagerPort>>> operationsPair in operationProviders)
            {
                // The list is cleared for each operation name because signature keys belong to one
                // name's inner dictionary.
                emptySignatures.Clear();
                foreach (KeyValuePair<OperationSignature, List<IParametersManagerPort>> signaturePair in operationsPair.Value)
                {
                    providersList = signaturePair.Value;
                    if (providersList.Contains(operationProvider))
                    {
                        providersList.Remove(operationProvider);
                        if (providersList.Count == 0)
                        {
                            // Unreferenced provider for this signature.
                            emptySignatures.Add(signaturePair.Key);
                        }
                    }
                }
                // Remove empty signature.
                foreach (OperationSignature emptySignature in emptySignatures)
                {
                    // Removing from the inner dictionary is allowed here because only the outer
                    // dictionary is being enumerated.
                    operationsPair.Value.Remove(emptySignature);
                }
                // A name is queued for removal only once all of its signatures have been pruned.
                if (operationsPair.Value.Count == 0)
                {
                    // Unreferenced provider for this operation.
                    emptyList.Add(operationsPair.Key);
                }
            }
            foreach (string operationName in emptyList)
            {
                operationProviders.Remove(operationName);
            }
        }

        /// <summary>
        /// An unknown provider is harmless here: the id check skips the attribute table, the two
        /// unregister loops find nothing, and unsubscribing a handler that was never added has no
        /// effect.
        /// </summary>
        public void UnregisterAttributeProvider(IParametersManagerPort attributesProvider)
        {
            string providerId = attributesProvider.PMId;
            if (attributeProviders.ContainsKey(providerId))
            {
                attributeProviders.Remove(providerId);
            }
            UnregisterConstantProvider(attributesProvider);
            UnregisterOperationProvider(attributesProvider);
            attributesProvider.TypesAdded -= OnTypeAdded;
            attributesProvider.TypesRemoved -= OnTypeRemoved;
        }

        /// <summary>
        /// Add new supported types to the given sender.
        /// This allow to treat a provider instance as multiple one in function
        /// of the targeted type.
        /// </summary>
        void OnTypeAdded(IParametersManagerPort sender, IList<string> types)
        {
            List<IParametersManagerPort> temp = null;
            foreach (string typeID in types)
            {
                if (this.constantProviders.ContainsKey(typeID))
                {
                    temp = this.constantProviders[typeID];                                    
                }
                else
                {
                    temp = new List<IParametersManagerPort>();                    
                    this.constantProviders.Add(typeID, temp);
                }
                temp.Add(sender);
            }            
        }

        /// <summary>
        /// Remove given types from the given sender's supported types.
        /// </summary>
        void OnTypeRemoved(IParametersManagerPort sender, IList<string> types)
        {
            IList<IParametersManagerPort> temp;
            foreach (string typeID in types)
            {
                // The indexer throws KeyNotFoundException if the type id has no entry in the
                // constant table.
                temp = this.constantProviders[typeID];
                // When the list holds a single entry, the whole type key is dropped without
                // checking which provider that entry is.
                if (temp.Count == 1)
                {
                    // Unique provider for the sender's given type -> remove the type.
                    this.constantProviders.Remove(typeID);
                }
                else
                {
                    // Other provider available for the sender's type 
                    // -> Only remove the provider instance from the list.
                    temp.Remove(sender);
                }
            }            
        }

        /// <summary>
        /// Retrieve the data provider for an operation.
        /// </summary>
        public IOperation GetOperation(string operationName, params IDataType[] argumentTypes)
        {
            IOperation toReturn = null;
            IParametersManagerPort provider = null;            

            // The argument types are wrapped with the name so that stored signatures can be tested
            // against the request.
            var requestedSignature = new OperationSignature(operationName, argumentTypes);
            // Try to retrieve a suitable provider instance.
            if (operationProviders.ContainsKey(operationName))
            {
                foreach (var pair in operationProviders[operationName])
                {
                    // Tested in this direction, the stored signature decides whether it accepts
                    // the request; the first accepting key in the dictionary's enumeration order
                    // wins.
                    if (pair.Key.SupportsSignature(requestedSignature))
                    {
                        // The provider used is the first one registered under that signature.
                        provider = pair.Value[0];
                        break;
                    }
                }
            }
            if (provider != null)
            {
                // The provider receives the requested signature, not the stored one that matched.
                toReturn = provider.GetOperation(requestedSignature);
            }
            // Null is returned when the name is unknown or no stored signature accepts the
            // request; no exception is raised for operations.
            return toReturn;
        }

        /// <summary>
        /// Retrieve the data provider for an attribute.
        /// </summary>
        public IAttribute GetAttribute(string providerId, string attributePath)
        {
            if (!attributeProviders.ContainsKey(providerId))
            {
                // An unknown provider id is reported as an XmlException rather than returning
                // null.
                throw new XmlException("Unknown attribute provider : '" + providerId + "'");
            }
            return attributeProviders[providerId].GetAttribute(attributePath);
        }

        /// <summary>
        /// Retrieve the data provider for a constant.
        /// </summary>
        public IAttribute GetConstant(string typeId, string value)
        {
            if (!constantProviders.ContainsKey(typeId))
            {
                throw new XmlException("Unknown constant provider for this type : '" + typeId + "'");
            }
            // Only the first provider listed for the type builds the constant; providers added
            // later are used only after the earlier ones are unregistered.
            return constantProviders[typeId][0].BuildConstantAttribute(value, typeId);
        }
    }
}
