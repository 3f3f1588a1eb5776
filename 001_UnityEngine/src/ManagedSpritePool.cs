using UnityEngine;

/// <summary>
/// Pooled sprite objects kept under one parent and drawn by one sprite manager. Copies wait
/// inactive; Obtain activates one that is free, making a new one when all are out, and Release
/// takes it back.
/// </summary>
public class ManagedSpritePool<T> : CacheWithPrefab<T> where T : Component
{
	protected SpriteManager spriteManager;
	protected Transform parent;
	
	public ManagedSpritePool(int size) : base(size) {}
	
	public void SetSpriteManager(SpriteManager manager) {
		spriteManager = manager;
	}
	
	public void SetParent(Transform parent) {
		this.parent = parent;
	}
	
	public Transform Parent {
		get { return parent; }
	}
	
	protected override T Create() {
		T item = base.Create();
		item.transform.parent = parent;
		PackedSprite sprite = item.GetComponent<PackedSprite>();
		if(sprite != null) {
			SMUtils.SetManager(sprite, spriteManager);
		}
		item.gameObject.SetActive(false);
		return item;
	}
	
	public override T Obtain() {
		foreach(T item in items) {
			if(!item.gameObject.activeSelf) {
				item.gameObject.SetActive(true);
				return item;
			}
		}
		T created = Create();
		items.Add(created);
		created.gameObject.SetActive(true);
		return created;
	}
	
	public void Release(T item) {
		item.gameObject.SetActive(false);
	}
}
