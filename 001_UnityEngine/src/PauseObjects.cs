/*
 * Gives static access to the pause and game-over scene objects assigned in the inspector, through
 * the instance that Awake stores. Every getter and ShowModal reads that instance, so none of them
 * may run before the scene's PauseObjects has woken. ShowModal fills the modal's three texts and
 * only then activates it.
 */
using UnityEngine;

/// <summary>
/// The pause menu's and game over's scene objects, set in the scene, and the modal that asks
/// the player to confirm.
/// </summary>
public class PauseObjects : MonoBehaviour {
	public TextMesh resume;
	public TextMesh restart;
	public TextMesh exit;
	public TextMesh levelDay;
	public TextMesh newRecord;
	public PackedSprite soundButton;

	public GameObject modal;
	public TextMesh modalText;
	public TextMesh modalYes;
	public TextMesh modalNo;

	private static PauseObjects instance;

	public static TextMesh Resume {
		get { return instance.resume; }
	}

	public static TextMesh Restart {
		get { return instance.restart; }
	}

	public static TextMesh Exit {
		get { return instance.exit; }
	}

	public static TextMesh LevelDay {
		get { return instance.levelDay; }
	}

	public static TextMesh NewRecord {
		get { return instance.newRecord; }
	}

	public static PackedSprite SoundButton {
		get { return instance.soundButton; }
	}

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// The yes and no labels come from TextManager.Get, so they follow its current language, and
	/// English keys come back unchanged.
	/// </summary>
	public static void ShowModal(string text, string name) {
		ShowModal(text, name, TextManager.Get("YES"), TextManager.Get("NO"));
	}

	public static void ShowModal(string text, string name, string yes, string no) {
		instance.modalText.text = text;
		instance.modalYes.text = yes;
		instance.modalNo.text = no;
		instance.modal.SetActive(true);
	}

	protected internal PauseObjects(System.UIntPtr dummy) : base(dummy) {}
}
