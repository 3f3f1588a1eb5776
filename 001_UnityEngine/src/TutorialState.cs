/*
 * Shows one tutorial, chosen by id, through a separate tutorial camera. The constructor clears the
 * bunker's weapon sliders and creates the matching tutorial object. Enter switches cameras, fades
 * in the noise and vignette, drops the tutorial text from the top, and starts the tutorial only
 * when that slide finishes. Execute updates the tutorial, flickers the noise, reveals the continue
 * prompt and leaves on a tap after three seconds. Exit reverses the fades, then restores the main
 * camera and switches to the game state.
 */
using System;

using UnityEngine;
using StateMachineCore;

public class TutorialState : FSMState<StateManager> {
	TextMesh continueText;
	/// <summary>
	/// Countdowns in seconds, decremented in Execute. They are set only when the object is created.
	/// </summary>
	float timeToTap = 3;
	float timeToContinueText = 4.5f;

    private Vector2 noiseOffset = new Vector2();

    private BaseTutorial current;

    static Color transparent = new Color(1, 1, 1, 0);
    static Color noiseColor = new Color(0.74509805f, 0.61960787f, 0.3529412f, 0.3137255f);

    Material noise;

    public TutorialState(string id) {
        Bunker bunker = Bunker.GetInstance();
        foreach (ButtonToSwipe slider in bunker.specialWeapons) {
            slider.Clear();
        }
	    // An id other than these five leaves current null.
	    switch (id) {
	    case "targeting":
		    current = new TargetingTutorial();
		    break;
		    case "medal":
			    current = new MedalTutorial();
			    break;
		    case "multitargeting":
			    current = new MultiTargetingTutorial();
			    break;
            case "grenade":
                current = new GrenadeTutorial();
                break;
            case "artillery":
                current = new ArtilleryTutorial();
                break;
	    }
    }

    protected internal TutorialState(System.UIntPtr dummy) {}

    public int Type() {
		return StateManager.TUTORIAL;
	}

	public void Enter(StateManager manager) {


		Cameras.Main.enabled = false;
		Cameras.Tutorial.enabled = true;
		continueText = TutorialObjects.ContinueText;
		// Alpha 0 here is what lets Execute's check on alpha() == 0 later fade the prompt in.
		continueText.renderer.material.color = transparent;
		continueText.text = TextManager.Get("Tap to continue");
        TutorialObjects.NoisePlane.renderer.enabled = true;
        noise = TutorialObjects.NoisePlane.renderer.material;
        noise.SetColor("_Color", transparent);
        noise.colorTo(0.5f, noiseColor, MaterialColorType.Color);
        TutorialObjects.UnitPopupText.renderer.enabled = false;
        TutorialObjects.Smash.Hide(true);

        TutorialObjects.Vignette.SetSize(ScreenInfo.Width, ScreenInfo.Height);
        TutorialObjects.Vignette.setAlpha(0);
        TutorialObjects.Vignette.alphaTo(0.5f, 1);

        Vector3 pos;
        TutorialObjects.TutorialText.renderer.enabled = true;
        pos = TutorialObjects.TutorialText.transform.position;
        // The text starts at the top edge and slides to 0.4375 of the height; a height of 640
        // gives y = 280.
        pos.y = ScreenInfo.Height;
        TutorialObjects.TutorialText.transform.position = pos;
        pos.y = ScreenInfo.Height*0.4375f;
        TutorialObjects.TutorialText.positionTo(0.5f, pos).setOnCompleteHandler(delegate(AbstractTween tween) {
            current.Start();
        });
    }

	public void Execute(StateManager manager) {
        // Update runs only after the tutorial's own started flag is set.
        if (current.started) {
            current.Update();
        }

	    timeToTap -= Time.deltaTime;
	    timeToContinueText -= Time.deltaTime;
	    // A tap is accepted only when released, and only after 3 seconds have passed.
	    if (Input.GetMouseButtonUp(0) && timeToTap <= 0) {
		    StateManager.ChangeState(GameManager.GetInstance());

	    }

	    // At 4 seconds the prompt starts a 0.5 s fade-in. Once its alpha rises above 0 the
	    // condition fails, so the fade starts only once.
	    if (timeToContinueText <= 0.5f && continueText.alpha() == 0) {
		    continueText.alphaTo(0.5f, 1, EaseType.CircOut);
	    }

	    // The Y key leaves the tutorial at once.
	    if (Input.GetKeyDown(KeyCode.Y)) {
		    StateManager.ChangeState(GameManager.GetInstance());
	    }
        UpdateNoise();
	}

    public void UpdateNoise() {
        // A new random texture offset each frame makes the noise flicker.
        noiseOffset.Set(UnityEngine.Random.value, UnityEngine.Random.value);
        noise.mainTextureOffset = noiseOffset;
    }

    public void Exit(StateManager manager) {
        noise.colorTo(0.5f, transparent, MaterialColorType.Color);
	    TutorialObjects.Vignette.alphaTo(0.5f, 0);
	    Vector3 pos;
	    pos = TutorialObjects.TutorialText.transform.position;
	    pos.y = ScreenInfo.Height;
	    // Only after the 0.5 s slide-out does the tutorial exit, the main camera return and the
	    // game state take over.
	    TutorialObjects.TutorialText.positionTo(0.5f, pos).setOnCompleteHandler(delegate(AbstractTween tween) {
		    current.Exit();
		    Cameras.Main.enabled = true;
		    Cameras.Tutorial.enabled = false;
		    StateManager.ChangeState(GameManager.GetInstance());
	    });
    }
}
