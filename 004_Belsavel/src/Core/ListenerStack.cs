/*
 * A stack kept in a List with the top at index 0. Push, Pop and a successful Remove raise
 * OnStackChanged with the action and the affected index. Initialize and Clear change the list
 * without raising the event.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Belsavel.Core {
	public class ListenerStack<T>
	{
		private List<T> _stack = new List<T>(); 
		
		/// <summary>
		/// The event starts with a no-op delegate, so it can be invoked without a null check even
		/// when nothing is subscribed.
		/// </summary>
		private System.Action<ListenerStackActionType, int> _onStackChanged = ((a, b) => { return; });
		public event System.Action<ListenerStackActionType, int> OnStackChanged
		{
			add { _onStackChanged += value; }
			remove { _onStackChanged -= value; }
		}
		
		public List<T> ItemList { get { return _stack; } }
		
		public ListenerStack ()
		{
		}
		
		public void Initialize (params T[] items)
		{
			_stack.Clear ();
			// Each item goes to the front in turn, so Initialize(a, b, c) leaves [c, b, a] with c
			// on top.
			foreach (T item in items) {
				_stack.Insert (0, item);
			}
		}
		
		public void Push (T item)
		{
			_stack.Insert (0, item);
			_onStackChanged (ListenerStackActionType.Push, 0);
		}
		
		public T Pop ()
		{
			if (_stack.Count > 0) {
				T item = _stack.GetFirst ();
				_stack.RemoveAt (0);
				
				_onStackChanged (ListenerStackActionType.Pop, 0);
				return item;
			}
			// An empty stack returns default(T), which looks the same as a stored default value.
			return default(T);
		}
		
		public T Remove (T item)
		{
			int index = _stack.IndexOf (item);
			if (index != -1) {
				T foundItem = _stack [index];
				_stack.Remove (foundItem);
				
				_onStackChanged (ListenerStackActionType.Remove, index);
				return foundItem;
			}
			return default(T);
		}
		
		public T Peek ()
		{
			return _stack.GetFirst ();
		}
		
		public void Clear ()
		{
			_stack.Clear ();
		}
	}
}
