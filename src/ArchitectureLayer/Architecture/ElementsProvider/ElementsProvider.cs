/*
 * Registry of IAccessible elements indexed three ways: by unique id, by named family, and by every
 * type in the element's hierarchy. RegisterElement adds the id entry and walks the runtime type,
 * its base classes and its interfaces, putting the element in each type's list; the three-argument
 * overload also appends it to each named family. UnregisterElement undoes all three indexes and
 * drops family and type lists that become empty. Lookups by id, family or type cast each stored
 * element to the requested type.
 */
using System;
using System.Collections.Generic;

namespace ArchitectureLayer.Architecture.ElementsProvider
{
    public class ElementsProvider
    {
        /// <summary>
        /// Maps the runtime type, every base class and every interface of each registered element
        /// to that element, so GetElements&lt;T&gt;() finds it by any of them.
        /// </summary>
        private readonly Dictionary<Type, List<IAccessible>> elementsByType;
        /// <summary>
        /// One element per id; Dictionary.Add throws ArgumentException on a duplicate id.
        /// </summary>
        private readonly Dictionary<string, IAccessible> elementsById;
        /// <summary>
        /// Family name to members; a list is created on first use and removed once it becomes
        /// empty.
        /// </summary>
        private readonly Dictionary<string, List<IAccessible>> elementsByFamily;

        public ElementsProvider()
        {
            elementsById = new Dictionary<string, IAccessible>();
            elementsByFamily = new Dictionary<string, List<IAccessible>>();
            elementsByType = new Dictionary<Type, List<IAccessible>>();
        }

        /// <summary>
        /// Type registration runs before the id is added, so a duplicate id throws only after the
        /// element is already listed under its types.
        /// </summary>
        public void RegisterElement(string objectId, IAccessible objectToRegister)
        {
            RegisterByType(objectToRegister);
            elementsById.Add(objectId, objectToRegister);
        }

        public void RegisterElement(string elementId,IAccessible elementToRegister, IEnumerable<string> familiesName)
        {
            RegisterElement(elementId, elementToRegister);

            // A null family list leaves the element registered by id and type only.
            if (familiesName != null)
            {
                foreach (var family in familiesName)
                {
                    List<IAccessible> familyElements;
                    if (!elementsByFamily.ContainsKey(family))
                    {
                        familyElements = new List<IAccessible>();
                        elementsByFamily.Add(family, familyElements);
                    }
                    else
                    {
                        familyElements = elementsByFamily[family];
                    }
                    familyElements.Add(elementToRegister);
                }
            }
        }

        private void RegisterByType(IAccessible elementToRegister)
        {
            Type accessibleType = elementToRegister.GetType();
            RegisterByType(elementToRegister, accessibleType);
        }

        /// <summary>
        /// Recurses up the hierarchy: for class B : A, IX it fills the lists for B, A, object and
        /// IX, plus any interfaces A implements.
        /// </summary>
        private void RegisterByType(IAccessible elementToRegister, Type type)
        {
            List<IAccessible> elements = null;
            if (!elementsByType.TryGetValue(type, out elements))
            {
                elements = new List<IAccessible>();
                elementsByType.Add(type, elements);

            }

            // An interface is reached once from the class and again from each base that implements
            // it; this check stops the second visit from adding a duplicate or recursing again.
            if (!elements.Contains(elementToRegister))
            {
                elements.Add(elementToRegister);
                if (type.BaseType != null)
                {
                    RegisterByType(elementToRegister, type.BaseType);
                }

                foreach (var item in type.GetInterfaces())
                {
                    RegisterByType(elementToRegister, item);
                }
            }
        }


        public void UnregisterElement(string elementId)
        {
            // An unknown id throws KeyNotFoundException here, before any index is changed.
            var elementToUnregister = elementsById[elementId];

            UnregisterElementFromId(elementId);
            UnregisterElementFromFamily(elementToUnregister);

            var elementToUnregisterType = elementToUnregister.GetType();


            // Walks the same hierarchy as registration, starting from the runtime type.
            UnregisterByType(elementToUnregister, elementToUnregisterType);
        }


        private void UnregisterElementFromId(string elementId)
        {
            elementsById.Remove(elementId);
        }

        /// <summary>
        /// Removes one occurrence of the element from each family that holds it and collects
        /// emptied family names; they are deleted after the loop because the dictionary cannot
        /// change while it is being enumerated.
        /// </summary>
        private void UnregisterElementFromFamily(IAccessible toUnregister)
        {
            var toRemove = new List<string>();

            foreach (var item in elementsByFamily)
            {
                if (item.Value.Contains(toUnregister))
                {
                    var updatedFamilyElements = item.Value;
                    updatedFamilyElements.Remove(toUnregister);

                    if (updatedFamilyElements.Count == 0)
                    {
                        toRemove.Add(item.Key);
                    }
                }
            }

            foreach (var item in toRemove)
            {
                elementsByFamily.Remove(item);
            }
        }

        /// <summary>
        /// Mirrors RegisterByType but recurses only when the element was found in this type's list,
        /// so a type already cleared through another path ends that branch. Removing empty lists
        /// keeps GetElements&lt;T&gt;() from seeing stale keys.
        /// </summary>
        private void UnregisterByType(IAccessible toUnregister, Type type)
        {
            if (elementsByType.ContainsKey(type))
            {
                var updatedElements = elementsByType[type];

                if (updatedElements.Contains(toUnregister))
                {
                    updatedElements.Remove(toUnregister);
                    if (updatedElements.Count == 0)
                    {
                        elementsByType.Remove(type);
                    }

                    if (type.BaseType != null)
                    {
                        UnregisterByType(toUnregister, type.BaseType);
                    }

                    foreach(var item in type.GetInterfaces())
                    {
                        UnregisterByType(toUnregister, item);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the indexer and a direct cast, so an unknown id throws KeyNotFoundException and a
        /// wrong T throws InvalidCastException; the non-generic overload returns null for an
        /// unknown id instead.
        /// </summary>
        public T GetElement<T>(string elementInstanceId) where T : IAccessible 
        {
            return (T) elementsById[elementInstanceId];
        }

        public IAccessible GetElement(string elementInstanceId)
        {
            IAccessible resultElement = null;
            elementsById.TryGetValue(elementInstanceId, out resultElement);
            return resultElement;
        }

        /// <summary>
        /// Returns a new list, empty for an unknown family; the cast throws InvalidCastException if
        /// any member is not a T.
        /// </summary>
        public IList<T> GetElements<T>(string familyId) where T : IAccessible
        {
            var resultElements = new List<T>();

            if (elementsByFamily.ContainsKey(familyId))
            {
                foreach (var item in elementsByFamily[familyId])
                {
                    resultElements.Add((T)item);
                }               
            }
            
            return resultElements;
        }

        /// <summary>
        /// Looks up typeof(T) as an exact key; because registration indexes base classes and
        /// interfaces, asking for an interface returns every implementing element, and a type never
        /// reached during registration gives an empty list.
        /// </summary>
        public IList<T> GetElements<T>() where T : IAccessible
        {
            var resultElements = new List<T>();

            if (elementsByType.ContainsKey(typeof(T)))
            {
                foreach (var item in elementsByType[typeof(T)])
                {
                    resultElements.Add((T)item);
                }
            }

            return resultElements;
        }

        public bool ContainsFamily(string familyName)
        {
            return elementsByFamily.ContainsKey(familyName);
        }

        public bool ContainsElement(string elementName)
        {
            return elementsById.ContainsKey(elementName);
        }
    }
}
