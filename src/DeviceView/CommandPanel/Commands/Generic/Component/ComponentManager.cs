/*
 * Dictionary of components keyed by id that also hands a shared command tool to every component it
 * holds. Adding or setting an entry assigns the current tool to the component, and removal clears
 * it. Setting Tool pushes the new tool to every stored component. Bulk methods apply Initialize,
 * Release, Enabled or Activated to every stored component.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using DeviceView.CommandPanel.Panels;
using DeviceView.CommandPanel.Panels.Generic;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
	public class ComponentManager
		: IDictionary<string, IComponent>, ICommandToolCustomer
	{
		#region Constructors

		public ComponentManager()
		{

		}

		#endregion

		/// <summary>
		/// Tool given to every component as it enters; it is null until Tool is set.
		/// </summary>
		DeviceView.CommandPanel.Panels.Generic.ICommandTool commandTool;
		public void InitializeComponents()
		{
			foreach (IComponent component in components.Values)
			{
				component.Initialize();
			}
		}

		public void ReleaseComponents()
		{
			foreach (IComponent component in components.Values)
			{
				component.Release();
			}
		}

		public void EnabledComponents(bool enabled)
		{
			foreach (IComponent component in components.Values)
			{
				component.Enabled = enabled;
			}
		}

		public void ActivateComponents(bool activated)
		{
			foreach (IComponent component in components.Values)
			{
				component.Activated = activated;
			}
		}

		/// <summary>
		/// Backing store; every dictionary member below delegates to it.
		/// </summary>
		readonly Dictionary<string, IComponent> components = new Dictionary<string, IComponent>();

		#region IEnumerable<KeyValuePair<string,IComponent>> Members

		public IEnumerator<KeyValuePair<string, IComponent>> GetEnumerator()
		{
			return components.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region ICollection<KeyValuePair<string,IComponent>> Members

		public void Add(KeyValuePair<string, IComponent> item)
		{
			this.Add(item.Key, item.Value);
		}

		/// <summary>
		/// Removal goes through a copied list because Remove changes the dictionary, which would
		/// invalidate an enumerator over it. Each entry's Tool is cleared before the final Clear.
		/// </summary>
		public void Clear()
		{
			foreach (KeyValuePair<string, IComponent> item in new List<KeyValuePair<string, IComponent>>(this))
			{
				Remove(item);
			}
			components.Clear();
		}

		/// <summary>
		/// True when the key exists and the value is stored under any key, not necessarily under
		/// that key.
		/// </summary>
		public bool Contains(KeyValuePair<string, IComponent> item)
		{
			return components.ContainsKey(item.Key) && components.ContainsValue(item.Value);
		}

		/// <summary>
		/// After copying, every non-null entry in the whole array gets the current tool, including
		/// entries before arrayIndex that were not copied.
		/// </summary>
		public void CopyTo(KeyValuePair<string, IComponent>[] array, int arrayIndex)
		{
			((ICollection<KeyValuePair<string, IComponent>>)components).CopyTo(array, arrayIndex);
			foreach (KeyValuePair<string, IComponent> item in array)
			{
				if (item.Value != null)
				{
					item.Value.Tool = commandTool;
				}
			}
		}

		public bool Remove(KeyValuePair<string, IComponent> item)
		{
			if (this.Contains(item))
			{
				components[item.Key].Tool = null;
			}

			return ((ICollection<KeyValuePair<string, IComponent>>)components).Remove(item);
		}

		public int Count
		{
			get
			{
				return ((ICollection<KeyValuePair<string, IComponent>>)components).Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return ((ICollection<KeyValuePair<string, IComponent>>)components).IsReadOnly;
			}
		}

		#endregion

		#region IDictionary<string,IComponent> Members

		public bool ContainsKey(string key)
		{
			return components.ContainsKey(key);
		}

		/// <summary>
		/// The tool is assigned before the insert, so a duplicate key still has its Tool set even
		/// though Dictionary.Add then throws ArgumentException.
		/// </summary>
		public void Add(string key, IComponent value)
		{
			value.Tool = commandTool;
			components.Add(key, value);
		}

		/// <summary>
		/// Returns false for an unknown key and leaves everything untouched.
		/// </summary>
		public bool Remove(string key)
		{
			bool removed = false;
			if (components.ContainsKey(key))
			{
				components[key].Tool = null;
				removed = components.Remove(key);
			}
			return removed;
		}

		public bool TryGetValue(string key, out IComponent value)
		{
			return components.TryGetValue(key, out value);
		}

		public IComponent this[string key]
		{
			get
			{
				return components[key];
			}
			set
			{
				components[key] = value;
				value.Tool = commandTool;
			}
		}

		public ICollection<string> Keys
		{
			get
			{
				return components.Keys;
			}
		}

		public ICollection<IComponent> Values
		{
			get
			{
				return components.Values;
			}
		}

		#endregion

		#region ICommandToolCustomer Members

		/// <summary>
		/// Setting a new tool replaces it on every stored component.
		/// </summary>
		public DeviceView.CommandPanel.Panels.Generic.ICommandTool Tool
		{
			get
			{
				return commandTool;
			}
			set
			{
				commandTool = value;
				foreach (IComponent component in components.Values)
				{
					component.Tool = commandTool;
				}
			}
		}

		#endregion
	}
}
