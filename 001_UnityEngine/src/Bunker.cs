using UnityEngine;

/// <summary>
/// The player's bunker: its guns, its special-weapon sliders, and the explosions shown on it when
/// the game is lost.
/// </summary>
public class Bunker : MonoBehaviour
{
	public Gun[] guns = new Gun[0];
	public ButtonToSwipe[] specialWeapons = new ButtonToSwipe[0];
	public ParticleSystem explosionPrefab;
	// Explosions land up to this far from the centre sideways, half as far up or down.
	public float explosionSpread = 100;
	
	private static Bunker instance;
	
	void Awake() {
		instance = this;
	}
	
	public static Bunker GetInstance() {
		return instance;
	}
	
	public static Vector2 Center {
		get { return instance.transform.position; }
	}
	
	/// <summary>
	/// Flame guns keep running, so their flames and sound die out on their own.
	/// </summary>
	public static void PauseWithoutFlameGun() {
		foreach(Gun gun in instance.guns) {
			if(!(gun is FlameGun)) {
				gun.Pause();
			}
		}
	}
	
	public static void SpawnExplosion() {
		ParticleSystem ps = (ParticleSystem)Instantiate(instance.explosionPrefab);
		Vector3 pos = instance.transform.position;
		pos.x += Random.Range(-instance.explosionSpread, instance.explosionSpread);
		pos.y += Random.Range(-instance.explosionSpread, instance.explosionSpread)/2;
		ps.transform.position = pos;
		ps.Play();
	}
	
	protected internal Bunker(System.UIntPtr dummy) : base(dummy) {}
}
