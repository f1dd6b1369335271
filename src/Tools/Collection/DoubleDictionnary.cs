/*
 * Two-level map that stores each value under a pair of keys by keeping one inner dictionary, keyed
 * by the second key, for each first key. Remove and the RemoveAll methods drop an inner dictionary
 * as soon as it becomes empty, so ContainsFirstKey and Count only see first keys that still hold
 * entries.
 */
using System.Collections.Generic;

namespace Tools.Collection
{
	public class DoubleDictionnary<Key1, Key2, Value>
	{
		private readonly Dictionary< Key1, Dictionary<Key2, Value>> innerDico;

		public DoubleDictionnary()
		{
			innerDico = new Dictionary<Key1,Dictionary<Key2,Value>>();
		}

		/// <summary>
		/// The inner dictionary is created on first use of key1. A duplicate pair throws
		/// ArgumentException from Dictionary.Add, unlike the indexer setter, which replaces the
		/// value.
		/// </summary>
		public void Add(Key1 key1, Key2 key2, Value value)
		{
			Dictionary<Key2, Value> subDico = null;

			if (innerDico.ContainsKey(key1))
			{
				subDico = innerDico[key1];
			}
			else
			{
				subDico = new Dictionary<Key2, Value>();
				innerDico[key1] = subDico;
			}

			subDico.Add(key2, value);
		}

		/// <summary>
		/// Throws KeyNotFoundException if key1 is absent; an absent key2 is ignored.
		/// </summary>
		public void Remove(Key1 key1, Key2 key2)
		{
			Dictionary<Key2, Value> subDico = innerDico[key1];

			subDico.Remove(key2);

			if (subDico.Count == 0)
			{
				innerDico.Remove(key1);
			}
		}

		public void RemoveAllFromFirstKey(Key1 key)
		{
			Dictionary<Key2, Value> subDico = innerDico[key];
			
			subDico.Clear();

			innerDico.Remove(key);
		}

		/// <summary>
		/// Emptied first keys are collected and removed after the loop, because removing from
		/// innerDico while enumerating it would invalidate the enumerator.
		/// </summary>
		public void RemoveAllFromSecundKey(Key2 key)
		{
			List<Key1> subDicoKeysToRemove = new List<Key1>();

			foreach (KeyValuePair<Key1, Dictionary<Key2, Value>> subDico in innerDico)
			{
				Dictionary<Key2, Value> dico = subDico.Value;
				if (dico.ContainsKey(key))
				{
					dico.Remove(key);
					if (dico.Count == 0)
					{
						subDicoKeysToRemove.Add(subDico.Key);
					}
				}
			}

			foreach (Key1 subDicoKeyToRemove in subDicoKeysToRemove)
			{
				innerDico.Remove(subDicoKeyToRemove);
			}
		}

		#region properties
		public Value this[Key1 key1, Key2 key2]
		{
			get
			{
				return innerDico[key1][key2];
			}
			set
			{
				// Replacing goes through Remove then Add, so if the pair was the only entry, the
				// inner dictionary is dropped and recreated.
				if (ContainsKeys(key1, key2))
				{
					Remove(key1, key2);
				}

				Add(key1, key2, value);
			}
		}

		public IEnumerable<Value> Values
		{
			get
			{
				// A new list is built on each get, so the result is a snapshot that later changes
				// do not affect.
				List<Value> names = new List<Value>();

				foreach (Dictionary<Key2, Value> subDico in innerDico.Values)
				{
					names.AddRange(subDico.Values);
				}

				return names;
			}
		}

		public bool ContainsKeys(Key1 key1, Key2 key2)
		{
			bool systemHasKey = false;

			if (innerDico.ContainsKey(key1) && innerDico[key1].ContainsKey(key2))
			{
				systemHasKey = true;
			}

			return systemHasKey;
		}

		public bool ContainsFirstKey(Key1 key)
		{
			return innerDico.ContainsKey(key);
		}

		public int Count(Key1 key)
		{
			return innerDico[key].Count;
		}

		/// <summary>
		/// Returns the first value the inner dictionary enumerates for key1. With one entry that is
		/// the entry itself; with several, the choice follows Dictionary enumeration order.
		/// </summary>
		public Value GetAloneEntry(Key1 key)
		{
			Dictionary<Key2,Value>.ValueCollection.Enumerator enumerator = innerDico[key].Values.GetEnumerator();
			enumerator.MoveNext();
			
			return enumerator.Current;
		}

		/// <summary>
		/// Returns the stored inner dictionary itself, so edits to it change this collection
		/// directly and skip the empty-dictionary cleanup.
		/// </summary>
		public Dictionary<Key2, Value> GetValue(Key1 key1)
		{
			return innerDico[key1];
		}

		public void Clear()
		{
			foreach (Dictionary<Key2, Value> subDico in innerDico.Values)
			{
				subDico.Clear();
			}
			innerDico.Clear();
		}
		#endregion
	}
}
