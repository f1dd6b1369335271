/*
 * Links caller-chosen object ids to parameter-manager data, which is either a plain attribute or a
 * named attribute on a custom parameter, and resolves text paths through a cache of
 * parameter-manager ports built from the kernel's ParametersManagerBrick elements. Registering a
 * link subscribes to the data's change event and at once pushes the current value to the owner;
 * later changes come back through the two handlers, which push the new value for every linked
 * object through NotificationLinkedDataHasChanged. When a cached port raises Releasing, its
 * attribute links are dropped and the port leaves the cache and is remembered, so later refreshes
 * skip it. ChangeModelData writes the other way, and Unload tears everything down and detaches the
 * owner and kernel.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace Linker
{
    public class Linker : ILinker
    {
        #region Members
        /// <summary>
        /// Object id to its linked attribute; an id holds at most one attribute link, and a second
        /// registration for the same id is ignored.
        /// </summary>
        private readonly Dictionary<object, IAttribute> objectIdToAttributeMap;
        private readonly Dictionary<object, AttributeDetals> objectIdToCustomAttributeMap;
        /// <summary>
        /// Reverse of objectIdToAttributeMap: every object linked to an attribute; an attribute's
        /// entry is removed when its list becomes empty.
        /// </summary>
        private readonly Dictionary<IAttribute, List<object>> attributeToObjectIdMap;
        /// <summary>
        /// Reverse of objectIdToCustomAttributeMap, searched by parameter Id and attribute name
        /// when a custom parameter reports a change.
        /// </summary>
        private readonly Dictionary<AttributeDetals, List<object>> customAttributeToObjectIdMap;
        private ILinkerOwner linkerOwner;
        private IKernel kernel;
        /// <summary>
        /// Cache from a port's PMId to the port; keys are the part of a global path before "|MDL".
        /// </summary>
        private Dictionary<String, IParametersManagerPort> parameterManagerPortMap = new Dictionary<string, IParametersManagerPort>();
        /// <summary>
        /// Guards the four link maps during registration, unregistration and port release.
        /// </summary>
        private Object locker = new Object();
        /// <summary>
        /// Ports that have already raised Releasing; RefreshParameterManagerPortMap skips them, and
        /// Unload empties the set.
        /// </summary>
        private readonly HashSet<IFunctionalPort> releasedPorts = new HashSet<IFunctionalPort>();
        #endregion

        #region Constructor

        /// <summary>
        /// The kernel must be assigned before RefreshParameterManagerPortMap runs, because the
        /// refresh reads kernel.ElementsProvider to fill the port cache.
        /// </summary>
        public Linker(ILinkerOwner linkerOwner, IKernel kernel)
        {
            this.linkerOwner = linkerOwner;
            this.kernel = kernel;
            objectIdToAttributeMap = new Dictionary<object, IAttribute>();
            objectIdToCustomAttributeMap = new Dictionary<object, AttributeDetals>();
            attributeToObjectIdMap = new Dictionary<IAttribute, List<object>>();
            customAttributeToObjectIdMap = new Dictionary<AttributeDetals, List<object>>();
            RefreshParameterManagerPortMap();
        }

        /// <summary>
        /// Runs Unload on finalization, so links and Releasing handlers are removed even when
        /// Unload was never called.
        /// </summary>
        ~Linker()
        {
            Unload();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Detaches the Releasing handler from every cached port before clearing, so each port that
        /// is added back is subscribed exactly once. Dictionary.Add throws if two bricks' ports
        /// share a PMId.
        /// </summary>
        public void RefreshParameterManagerPortMap()
        {
            foreach (KeyValuePair<string, IParametersManagerPort> keyValuePair in parameterManagerPortMap)
            {
                keyValuePair.Value.Releasing -= OnParametersManagerReleasing;
            }
            parameterManagerPortMap.Clear();

            foreach (ParametersManagerBrick parametersManagerBrick in kernel.ElementsProvider.GetElements<ParametersManagerBrick>())
            {
                // A module released releases its ports before its bricks: the port's own Releasing comes while it is still registered.
                if (releasedPorts.Contains(parametersManagerBrick.parameterManagerPort))
                {
                    continue;
                }
                parametersManagerBrick.parameterManagerPort.Releasing += OnParametersManagerReleasing;

                parameterManagerPortMap.Add(parametersManagerBrick.parameterManagerPort.PMId, parametersManagerBrick.parameterManagerPort);
            }
        }

        /// <summary>
        /// Runs when a port is released: it collects the attributes whose PMId equals the port's
        /// Id, unsubscribes them and removes their links from both attribute maps. Custom parameter
        /// links are left as they are.
        /// </summary>
        private void OnParametersManagerReleasing(IFunctionalPort releasingPMprovider)
        {
            lock (locker)
            {
                List<IAttribute> attributesToRemove = new List<IAttribute>();
                foreach (KeyValuePair<IAttribute, List<object>> keyValuePair in attributeToObjectIdMap)
                {
                    if (keyValuePair.Key.PMId == releasingPMprovider.Id)
                    {
                        attributesToRemove.Add(keyValuePair.Key);
                    }
                }

                // Removal is done in a second loop because attributeToObjectIdMap cannot be
                // modified while it is being enumerated above.
                foreach (IAttribute attributeToRemove in attributesToRemove)
                {
                    attributeToRemove.ValueChanged -= (OnAttributeChanged);
                    foreach (var  objectId in attributeToObjectIdMap[attributeToRemove])
                    {
                        // An object's entry is removed only while it still points at this
                        // attribute.
                        if (objectIdToAttributeMap[objectId] == attributeToRemove)
                        {
                            objectIdToAttributeMap.Remove(objectId);
                        }
                    }
                    attributeToObjectIdMap.Remove(attributeToRemove);
                }
                attributesToRemove.Clear();
                // The released port leaves the map (its module still registered, a map made again would keep it); the module taking
                // its slot, under the same id, joins the map when asked for.
                releasingPMprovider.Releasing -= OnParametersManagerReleasing;
                releasedPorts.Add(releasingPMprovider);
                parameterManagerPortMap.Remove(((IParametersManagerPort)releasingPMprovider).PMId);
            }
        }

        /// <summary>
        /// Only paths that contain "ATB" or "PRM" are resolved; any other path returns null with
        /// elementPath null. Example "P|MDL|ATB": "|MDL" is at index 1, so pmKey is "P" and
        /// elementPath is Substring(2, 7) = "MDL|ATB". A matching path must also contain "|MDL",
        /// because an index of -1 makes Substring(0, -1) throw.
        /// </summary>
        public IParametersManagerPort GetParametersManagerPort(string globalDataPath, out string elementPath)
        {
            IParametersManagerPort res = null;
            elementPath = null;

            if (globalDataPath.Contains("ATB") || globalDataPath.Contains("PRM"))
            {
                var longuestPartIndex = globalDataPath.IndexOf("|MDL", StringComparison.Ordinal);
                elementPath = globalDataPath.Substring(longuestPartIndex + 1, globalDataPath.Length - longuestPartIndex - 1);
                var pmKey = globalDataPath.Substring(0, longuestPartIndex);
                // On a cache miss the map is rebuilt once from the kernel; if the key is still
                // absent, TryGetValue leaves res null.
                if (!parameterManagerPortMap.ContainsKey(pmKey))
                {
                    RefreshParameterManagerPortMap();
                }
                parameterManagerPortMap.TryGetValue(pmKey, out res);
            }

            return res;
        }

        /// <summary>
        /// Resolves only "ATB" paths in the same way as GetParametersManagerPort, then casts the
        /// element to IAttribute. The cast throws if the element is of another type. Returns null
        /// when the port is not found.
        /// </summary>
        private IAttribute GetData(string dataPath)
        {
            int i = 1;
            IAttribute attribute = null;
            if (i != 0 && dataPath.Contains("ATB"))
            {
                var longuestPartIndex = dataPath.IndexOf("|MDL");
                var elementString = dataPath.Substring(longuestPartIndex + 1, dataPath.Length - longuestPartIndex - 1);
                var pmKey = dataPath.Substring(0, longuestPartIndex);
                if (!parameterManagerPortMap.ContainsKey(pmKey))
                {
                    RefreshParameterManagerPortMap();
                }
                if (parameterManagerPortMap.ContainsKey(pmKey))
                {
                    attribute =
                    (IAttribute)parameterManagerPortMap[pmKey].GetElement(elementString);
                }
            }

            return attribute;
        }

        /// <summary>
        /// Splits a custom-parameter path: the element path is everything before the last "|", and
        /// the attribute id is everything after the last "#". Example "MDL|P|ATB#c": the last "|"
        /// is at 5, giving element "MDL|P"; the last "#" is at 9, giving attributeId "c".
        /// attributeId stays null when the element is not an ICustomParameter or when there is no
        /// "#".
        /// </summary>
        private ICustomParameter GetParameter(IParametersManagerPort parametersManagerPort, string dataPath, out string attributeId)
        {
            ICustomParameter parameter = null;
            attributeId = null;
            var index1 = dataPath.LastIndexOf("|", StringComparison.Ordinal);
            if (index1 != -1)
            {
                var elementPath = dataPath.Substring(0, index1);
                parameter = parametersManagerPort.GetElement(elementPath) as ICustomParameter;
                if (parameter != null)
                {
                    var index = dataPath.LastIndexOf("#", StringComparison.Ordinal);
                    if (index != -1)
                    {
                        attributeId = dataPath.Substring(index + 1, dataPath.Length - index - 1);
                    }
                }
            }
            return parameter;
        }

        /// <summary>
        /// Returns null if the path does not resolve to a port or if the element is not an
        /// IParameter.
        /// </summary>
        public IParameter GetParameter(string globalParameterPath)
        {
            string elementPath;
            IParameter parameter = null;
            var pmPort = GetParametersManagerPort(globalParameterPath, out elementPath);
            if (pmPort != null)
            {
                parameter = pmPort.GetElement(elementPath) as IParameter;
            }
            return parameter;
        }

        /// <summary>
        /// Tries the path as a plain attribute first; only when GetAttribute yields null is it
        /// treated as a named attribute of a custom parameter. In either case an id that is already
        /// linked in the matching map is left unchanged.
        /// </summary>
        public void RegisterLink(object objectId, string globalDataPath)
        {
            lock (locker)
            {
                string elementPath;
                var pmProvider = GetParametersManagerPort(globalDataPath, out elementPath);
                IAttribute attribute = null;
                if (pmProvider != null && elementPath != null)
                {
                    attribute = pmProvider.GetAttribute(elementPath);
                }
                if (attribute != null)
                {
                    if (!objectIdToAttributeMap.ContainsKey(objectId))
                    {
                        objectIdToAttributeMap.Add(objectId, attribute);
                        if (!attributeToObjectIdMap.ContainsKey(attribute))
                        {
                            attributeToObjectIdMap.Add(attribute, new List<object>());
                        }
                        // One ValueChanged subscription is added per linked object, so an
                        // attribute linked to two objects is subscribed twice; each unlink removes
                        // one of them.
                        attribute.ValueChanged += OnAttributeChanged;
                        attributeToObjectIdMap[attribute].Add(objectId);
                        // The owner receives the current value right away, so the linked object
                        // starts in sync without waiting for a change.
                        linkerOwner.NotificationLinkedDataHasChanged(objectId, attribute.AsObject());
                    }
                }
                else if (pmProvider != null && elementPath != null)
                {
                    // Reached when the port exists but the element path is not an attribute;
                    // GetParameter splits it into a custom parameter and an attribute id.
                    string attributeId;
                    var parameter = GetParameter(pmProvider, elementPath, out attributeId);
                    if (parameter != null && attributeId != null)
                    {

                        if (!objectIdToCustomAttributeMap.ContainsKey(objectId))
                        {
                            // A new AttributeDetals is built on every registration, so whether two
                            // links share a key in customAttributeToObjectIdMap depends on how
                            // AttributeDetals compares.
                            AttributeDetals attributeDetails = new AttributeDetals { Parameter = parameter, AttributeId = attributeId };

                            objectIdToCustomAttributeMap.Add(objectId, attributeDetails);
                            if (!customAttributeToObjectIdMap.ContainsKey(attributeDetails))
                            {
                                customAttributeToObjectIdMap.Add(attributeDetails, new List<object>());
                            }
                            parameter.AttributeChanged += CustomParameterAttributeChanged;
                            customAttributeToObjectIdMap[attributeDetails].Add(objectId);
                            // The initial value is read by attribute id from the custom parameter.
                            linkerOwner.NotificationLinkedDataHasChanged(objectId, attributeDetails.Parameter.GetAttributeValue(attributeId));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as the attribute branch of the path overload, but without path lookup; a null
        /// attribute is ignored.
        /// </summary>
        public void RegisterLink(object objectId, IAttribute attribute)
        {
            lock (locker)
            {
                if (attribute != null)
                {
                    if (!objectIdToAttributeMap.ContainsKey(objectId))
                    {
                        objectIdToAttributeMap.Add(objectId, attribute);
                        if (!attributeToObjectIdMap.ContainsKey(attribute))
                        {
                            attributeToObjectIdMap.Add(attribute, new List<object>());
                        }
                        attribute.ValueChanged += OnAttributeChanged;
                        attributeToObjectIdMap[attribute].Add(objectId);
                        linkerOwner.NotificationLinkedDataHasChanged(objectId, attribute.AsObject());
                    }
                }

            }
        }

        /// <summary>
        /// Removes one handler subscription for every link, mirroring the one added per link in
        /// RegisterLink, before clearing all four maps.
        /// </summary>
        public void UnRegisterAllLinks()
        {

            lock (locker)
            {
                foreach (KeyValuePair<object, IAttribute> ValuePair in objectIdToAttributeMap)
                {
                    IAttribute attribute = ValuePair.Value;

                    if (attributeToObjectIdMap.ContainsKey(attribute))
                    {
                        attribute.ValueChanged -= OnAttributeChanged;
                        attributeToObjectIdMap[attribute].Remove(ValuePair.Key);
                        if (attributeToObjectIdMap[attribute].Count == 0)
                        {
                            attributeToObjectIdMap.Remove(attribute);
                        }
                    }
                }

                // Custom links are handled the same way, unsubscribing
                // CustomParameterAttributeChanged from each linked parameter.
                foreach (var valuePair in objectIdToCustomAttributeMap)
                {
                    AttributeDetals attribute = valuePair.Value;
                    if (customAttributeToObjectIdMap.ContainsKey(attribute))
                    {
                        attribute.Parameter.AttributeChanged -= CustomParameterAttributeChanged;
                        customAttributeToObjectIdMap[attribute].Remove(valuePair.Key);
                        if (customAttributeToObjectIdMap[attribute].Count == 0)
                        {
                            customAttributeToObjectIdMap.Remove(attribute);
                        }
                    }
                }

                objectIdToAttributeMap.Clear();
                attributeToObjectIdMap.Clear();

                objectIdToCustomAttributeMap.Clear();
                customAttributeToObjectIdMap.Clear();
            }
        }

        /// <summary>
        /// Both maps are checked independently because one object id can hold an attribute link and
        /// a custom link at the same time.
        /// </summary>
        public void UnRegisterLink(object objectToUnLink)
        {

            lock (locker)
            {
                if (objectIdToAttributeMap.ContainsKey(objectToUnLink))
                {
                    IAttribute attribute = objectIdToAttributeMap[objectToUnLink];
                    if (attributeToObjectIdMap.ContainsKey(attribute))
                    {
                        attribute.ValueChanged -= OnAttributeChanged;
                        attributeToObjectIdMap[attribute].Remove(objectToUnLink);
                        if (attributeToObjectIdMap[attribute].Count == 0)
                        {
                            attributeToObjectIdMap.Remove(attribute);
                        }
                    }
                    objectIdToAttributeMap.Remove(objectToUnLink);
                }
                if (objectIdToCustomAttributeMap.ContainsKey(objectToUnLink))
                {
                    AttributeDetals attribute = objectIdToCustomAttributeMap[objectToUnLink];
                    if (customAttributeToObjectIdMap.ContainsKey(attribute))
                    {
                        attribute.Parameter.AttributeChanged -= CustomParameterAttributeChanged;
                        customAttributeToObjectIdMap[attribute].Remove(objectToUnLink);
                        if (customAttributeToObjectIdMap[attribute].Count == 0)
                        {
                            customAttributeToObjectIdMap.Remove(attribute);
                        }
                    }
                    objectIdToCustomAttributeMap.Remove(objectToUnLink);
                }
            }
        }

        /// <summary>
        /// Links are removed first, while the owner and maps are still in place; then the port
        /// handlers are detached, the cache and released set are cleared, and the owner and kernel
        /// are set to null.
        /// </summary>
        public void Unload()
        {
            UnRegisterAllLinks();
            foreach (KeyValuePair<string, IParametersManagerPort> keyValuePair in parameterManagerPortMap)
            {
                keyValuePair.Value.Releasing -= OnParametersManagerReleasing;
            }
            parameterManagerPortMap.Clear();
            releasedPorts.Clear();
            linkerOwner = null;
            kernel = null;
        }

        /// <summary>
        /// Notifies every object linked to the changed attribute with attribute.AsObject(); changes
        /// to attributes that have no links are ignored. Each linked id is enumerated as T.
        /// </summary>
        public void OnAttributeChanged<T>(T sender, IAttribute attribute)
        {
            T senderObject = sender;
            if (attributeToObjectIdMap.ContainsKey(attribute))
            {
                foreach (T objectId in attributeToObjectIdMap[attribute])
                {
                    if (null == sender || null != senderObject)
                    {
                        linkerOwner.NotificationLinkedDataHasChanged(objectId, attribute.AsObject());
                    }
                }
            }
        }

        /// <summary>
        /// Ignores senders that are not ICustomParameter. Links are matched by parameter Id and
        /// attribute name rather than by reference, so every AttributeDetals entry with that Id and
        /// name is notified with the parameter's current value.
        /// </summary>
        void CustomParameterAttributeChanged<T>(T sender, AttributeChangedEventArgs e)
        {
            ICustomParameter customParameter = sender as ICustomParameter;
            T senderObject = sender;
            if (customParameter != null)
            {
                foreach (var attributeDetails in customAttributeToObjectIdMap.Keys)
                {
                    if (attributeDetails.AttributeId.Equals(e.AttributeName) &&
                        attributeDetails.Parameter.Id.Equals(customParameter.Id))
                    {
                        foreach (T objectId in customAttributeToObjectIdMap[attributeDetails])
                        {
                            if (null == sender || null != senderObject)
                            {
                                linkerOwner.NotificationLinkedDataHasChanged(objectId, customParameter.GetAttributeValue(e.AttributeName));
                            }
                        }
                    }
                }
            }
        }

        private static bool IsObjectsEquals<T>(T object1, T object2)
        {
            return object1.Equals(object2);
        }

        /// <summary>
        /// Writes only through plain attribute links, passing the object id to ChangeFrom as the
        /// origin of the change; ids with no attribute link, including custom-only links, do
        /// nothing.
        /// </summary>
        public void ChangeModelData<T>(object objectId, T value)
        {
            if (objectIdToAttributeMap.ContainsKey(objectId))
            {
                IAttribute currentAttribute = objectIdToAttributeMap[objectId];
                currentAttribute.ChangeFrom(objectId, value);
            }
        }

        /// <summary>
        /// Returns null when the object has no attribute link; custom parameter links are not
        /// returned here.
        /// </summary>
        public IAttribute GetLinkedAttribute(object linkedObject)
        {
            IAttribute res = null;
            objectIdToAttributeMap.TryGetValue(linkedObject, out res);
            return res;
        }

        #endregion
    }
}
