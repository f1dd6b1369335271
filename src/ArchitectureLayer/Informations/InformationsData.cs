/*
 * Keeps the information registries and a per-domain table of local subscribers, keyed first by
 * domain id and then by information id. Subscribing creates the nested dictionary and list when
 * they are missing. Unsubscribing removes a subscriber from one entry, or from every entry whose
 * subscriber belongs to a given owner. The Remove methods drop whole information or domain
 * entries, so their subscribers are forgotten.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture;

namespace ArchitectureLayer.Informations
{
    class InformationsData
    {
        public Dictionary<string, Information> publicInformations = new Dictionary<string, Information>();
        public Dictionary<string, Information> registeredInformations = new Dictionary<string, Information>();
        /// <summary>
        /// Within this class it is only emptied by Clear.
        /// </summary>
        public Dictionary<string, long> publicSubscriptions = new Dictionary<string, long>();
        /// <summary>
        /// Domain id, then information id, then the subscribers of that information; lists and
        /// inner dictionaries may stay empty after unsubscribing.
        /// </summary>
        public Dictionary<string, Dictionary<string, List<IInformationSubscriber>>> localSubscribers= new Dictionary<string, Dictionary<string, List<IInformationSubscriber>>>();
        
        public void Clear()
        {
            publicInformations.Clear();
            registeredInformations.Clear();
            publicSubscriptions.Clear();
            localSubscribers.Clear();
        }

        /// <summary>
        /// Walks every domain and information and removes each subscriber whose Owner is the given
        /// element, compared by reference.
        /// </summary>
        public void UnsubscribeInformationChanges(IArchitectureElement owner)
        {
            foreach (Dictionary<string, List<IInformationSubscriber>> infoDic in localSubscribers.Values)
            {
                foreach (List<IInformationSubscriber> subscribers in infoDic.Values)
                {
                    // Iterates a copy because removing from the list being enumerated would throw
                    // InvalidOperationException.
                    foreach (IInformationSubscriber subscriber in new List<IInformationSubscriber>(subscribers))
                    {
                        if (subscriber.Owner == owner)
                        {
                            subscribers.Remove(subscriber);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every occurrence of this exact subscriber instance for the given domain and
        /// information; unknown domain or information ids are silently ignored.
        /// </summary>
        public void UnsubscribeFromDomainInformationChange(string domainId, string infoId, IInformationSubscriber subscriber)
        {
            if (localSubscribers.ContainsKey(domainId))
            {
                Dictionary<string, List<IInformationSubscriber>> infoDictionary = localSubscribers[domainId];
                if (infoDictionary.ContainsKey(infoId))
                {
                    infoDictionary[infoId].RemoveAll(
                        delegate (IInformationSubscriber informationSubscriber)
                        {
                            return subscriber == informationSubscriber;
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Adds the subscriber under its domain and information, creating any missing level first;
        /// for example, the first subscription to "A"/"B" creates both the "A" dictionary and the
        /// "B" list.
        /// </summary>
        public void SubscribeToDomainInformationChange(string domainId, string infoId, IInformationSubscriber subscriber)
        {
            Dictionary<string, List<IInformationSubscriber>> infoDictionary;
            if (!localSubscribers.ContainsKey(domainId))
            {
                infoDictionary = new Dictionary<string, List<IInformationSubscriber>>();
                localSubscribers.Add(domainId, infoDictionary);
            }
            else
            {
                infoDictionary = localSubscribers[domainId];
            }

            List<IInformationSubscriber> subscribers;
            if (!infoDictionary.ContainsKey(infoId))
            {
                subscribers = new List<IInformationSubscriber>();
                infoDictionary.Add(infoId, subscribers);
            }
            else
            {
                subscribers = infoDictionary[infoId];
            }

            // Guards against duplicates, so subscribing twice leaves a single entry.
            if (!subscribers.Contains(subscriber))
            {
                subscribers.Add(subscriber);
            }
        }

        /// <summary>
        /// Drops the subscriber lists of the named informations in one domain; names that have no
        /// subscribers are skipped.
        /// </summary>
        public void RemoveInformationsFromSubscribers(string domainId, IEnumerable<string> removedInformations)
        {
            if (localSubscribers.ContainsKey(domainId))
            {
                Dictionary<string, List<IInformationSubscriber>> infoDictionary = localSubscribers[domainId];
                foreach (string removedInformation in removedInformations)
                {
                    if (infoDictionary.ContainsKey(removedInformation))
                    {
                        infoDictionary.Remove(removedInformation);
                    }
                }
            }
        }

        /// <summary>
        /// Forgets all subscriptions of a domain at once.
        /// </summary>
        public void RemoveInformationsBelongingToDomainFromSubscribers(string domainId)
        {
            if (localSubscribers.ContainsKey(domainId))
            {
                localSubscribers.Remove(domainId);
            }
        }
    }
}
