/*
 * Wraps an existing generic dictionary so callers can read it through the IDictionary interface.
 * Lookups, counts, enumeration, key and value collections and copying all forward to the wrapped
 * instance, while the members that would modify it leave it unchanged. The wrapper keeps a
 * reference rather than a copy, so later changes made directly to the source dictionary show
 * through it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Tools.Collection {
  public class ReadOnlyGenericDictionary<DictionaryKeyType, DictionaryValueType> : IDictionary<DictionaryKeyType, DictionaryValueType> {
    protected const string _FunctionNameAdd                         = "Add";
    protected const string _FunctionNameClear                       = "Clear";
    protected const string _FunctionNameRemove                      = "Remove";
    protected const string _FunctionNameItem                        = "Item";
    
    protected const string _ErrorMsgDictionaryIsReadOnly            = "{0}-{1} : the dictionary is read only.";
    
    /// <summary>
    /// Set only in the constructor. A null passed there is stored as is, and each forwarding member
    /// then throws NullReferenceException.
    /// </summary>
    private readonly IDictionary<DictionaryKeyType, DictionaryValueType> sourceDictionary;

    public ReadOnlyGenericDictionary(IDictionary<DictionaryKeyType, DictionaryValueType> sourceDictionary) {
      this.sourceDictionary   = sourceDictionary;
    }

    public IEnumerator<KeyValuePair<DictionaryKeyType, DictionaryValueType>> GetEnumerator() {
      return sourceDictionary.GetEnumerator();
    }
    
    IEnumerator IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    public void Add(KeyValuePair<DictionaryKeyType, DictionaryValueType> item) {
    }

    public void Clear() {
    }

    public bool Contains(KeyValuePair<DictionaryKeyType, DictionaryValueType> item) {
      return sourceDictionary.Contains(item);
    }

    public void CopyTo(KeyValuePair<DictionaryKeyType, DictionaryValueType>[] array, int arrayIndex) {
      sourceDictionary.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Returns false, the same answer as for a pair that is absent, so callers see that nothing was
    /// removed.
    /// </summary>
    public bool Remove(KeyValuePair<DictionaryKeyType, DictionaryValueType> item) {
      return false;
    }
    
    public int Count {
      get {return sourceDictionary.Count;}
    }
    
    public bool IsReadOnly {
      get {return true;}
    }

    public bool ContainsKey(DictionaryKeyType key) {
      return sourceDictionary.ContainsKey(key);
    }

    public void Add(DictionaryKeyType key, DictionaryValueType value) {
    }

    public bool Remove(DictionaryKeyType key) {
      return false;
    }

    public bool TryGetValue(DictionaryKeyType key, out DictionaryValueType value) {
      return sourceDictionary.TryGetValue(key, out value);
    }

    public DictionaryValueType this[DictionaryKeyType key] {
      // Reading a missing key throws whatever the source indexer throws, which is
      // KeyNotFoundException for Dictionary; TryGetValue avoids that.
      get {return sourceDictionary[key];}
      set {
      }
    }

    public ICollection<DictionaryKeyType> Keys {
      get {return sourceDictionary.Keys;}
    }

    public ICollection<DictionaryValueType> Values {
      get {return sourceDictionary.Values;}
    }
  }
}
