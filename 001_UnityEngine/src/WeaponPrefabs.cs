using UnityEngine;

/// <summary>
/// The scene's weapon prefabs, looked up by name.
/// </summary>
public class WeaponPrefabs : MonoBehaviour
{
	public GameObject[] prefabs = new GameObject[0];
	
	private static WeaponPrefabs instance;
	
	void Awake() {
		instance = this;
	}
	
	public static GameObject Get(string name) {
		foreach(GameObject prefab in instance.prefabs) {
			if(prefab.name == name) {
				return prefab;
			}
		}
		return null;
	}
	
	protected internal WeaponPrefabs(System.UIntPtr dummy) : base(dummy) {}
}
