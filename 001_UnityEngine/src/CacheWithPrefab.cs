using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A fixed number of copies of a prefab, made by Fill and handed out in turn: Obtain gives the
/// next copy and wraps around, so the oldest one is reused.
/// </summary>
public class CacheWithPrefab<T> : IEnumerable<T> where T : Component
{
	protected List<T> items;
	protected int size;
	protected T prefab;
	protected int next;
	
	public CacheWithPrefab(int size) {
		this.size = size;
		items = new List<T>(size);
	}
	
	public void SetPrefab(T prefab) {
		this.prefab = prefab;
	}
	
	public void Fill() {
		while(items.Count < size) {
			items.Add(Create());
		}
	}
	
	protected virtual T Create() {
		return (T)Object.Instantiate(prefab);
	}
	
	public virtual T Obtain() {
		T item = items[next];
		next = (next + 1) % items.Count;
		return item;
	}
	
	public IEnumerator<T> GetEnumerator() {
		return items.GetEnumerator();
	}
	
	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
