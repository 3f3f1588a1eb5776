/*
 * Runs the pause menu. Enter chooses the menu elements, adding the NextLevel and NextDay objects
 * only when both exist and the mode is not survival. It widens their x positions once per run,
 * then slides each one to its target with staggered tweens and keeps input locked until the last
 * one arrives. Execute resumes on Escape or O and sends mouse clicks to the button checker. Clicks
 * come back through the static ButtonClicked into _ButtonClicked, which uses the instance that
 * Enter stored. Exit slides every element away and sets pauseClosed when the last tween ends.
 */
using System;

using UnityEngine;
using StateMachineCore;

public class PauseState : FSMState<StateManager> {
    /// <summary>
    /// Enter and Exit set this false; it becomes true only when Exit's final slide-out tween
    /// completes.
    /// </summary>
    public static bool pauseClosed = true;

    /// <summary>
    /// Static, so the width scaling in Enter runs only on the first pause.
    /// </summary>
    private static bool positionsFixed;

    public TextMesh resume;
    public TextMesh restart;
    public TextMesh exit;
    public TextMesh levelDay;
    public PackedSprite soundButton;

    /// <summary>
    /// While true, Execute ignores all input. It is set during slide tweens, during modals and
    /// after button actions.
    /// </summary>
    public static bool inputLocked = false;
    public Transform[] elements;

    protected internal PauseState(System.UIntPtr dummy) {}

    public int Type() {
        return StateManager.PAUSE;
    }

    private static PauseState instance;

    public void Enter(StateManager manager) {
        PauseButton.ShouldCheckClick = false;
        pauseClosed = false;
        DamageDisplay.ShowText();
        DamageDisplay.SyncTextToFading(true);

        instance = this;

        inputLocked = true;

        resume = PauseObjects.Resume;
        restart = PauseObjects.Restart;
        exit = PauseObjects.Exit;
        levelDay = PauseObjects.LevelDay;

        if (PlayerInfo.IsSurvival) {
            levelDay.text = TextManager.Get("Survival mode");
        } else {
            // The phase is shown counting from 1: CurrentLevelDay 0 appears as "Phase 1".
            levelDay.text = PlayerInfo.CurrentLevelObj.Name() + ", " + TextManager.Get("Phase") + " " + (PlayerInfo.CurrentLevelDay + 1);
        }

        soundButton = PauseObjects.SoundButton;
        if (PlayerInfo.SoundEnabled) {
            soundButton.PlayAnim("on");
        } else {
            soundButton.PlayAnim("off");
        }
        // Pausing the animation keeps the on or off frame still, and ToggleSound later reads that
        // animation's name.
        soundButton.PauseAnim();

        Transform nextLevelText = null;
        Transform nextDayText = null;
        GameObject go;
        go = GameObject.Find("NextLevel");
        if (go != null) {
            nextLevelText = go.transform;
        }
        go = GameObject.Find("NextDay");
        if (go != null) {
            nextDayText = go.transform;
        }

        // The level and day skip buttons appear only when both objects are found and the mode is
        // not survival.
        if (nextLevelText != null && nextDayText != null && !PlayerInfo.IsSurvival) {
            elements = new Transform[] {resume.transform, restart.transform, exit.transform, levelDay.transform, nextLevelText, nextDayText, soundButton.transform};

        } else {
            elements = new Transform[] {resume.transform, restart.transform, exit.transform, levelDay.transform, soundButton.transform};

        }

        if (!positionsFixed) {
            foreach (Transform t in elements) {
                Vector3 pos = t.position;
                // Scales each element's distance from x = 1000 by the width factor. For example, x
                // = 1200 with factor 0.5 becomes 1100.
                pos.x = 1000 + (pos.x - 1000) * ScreenInfo.WidthFactor;
                t.position = pos;
            }
            positionsFixed = true;
        }

        int i = 0;
        // Element i slides for 0.3 + 0.1·i seconds. With seven elements the last takes 0.9 s, so
        // it is also the last to arrive.
        float step = 0.1f;
        foreach (Transform t in elements) {
            Vector3 newPos = t.position;
            newPos.x = 0;
            // Resume, restart and exit go to x = 0; the others are offset by fractions of screen
            // width. With width 960, levelDay goes to -320, nextLevel to -240, nextDay to 240 and
            // the sound button to 384.
            if (t == levelDay.transform) {
                newPos.x = -ScreenInfo.Width/3;
            } else if (t == soundButton.transform) {
                newPos.x = ScreenInfo.Width/2.5f;
            } else if (t == nextLevelText) {
                newPos.x = -ScreenInfo.Width/4;
            } else if (t == nextDayText) {
                newPos.x = ScreenInfo.Width/4;
            }
            // Only the last and slowest tween unlocks input, once every element has arrived.
            if (i != elements.Length-1) {
                Go.to(t, 0.3f + i*step, new TweenConfig().position(newPos, false).setEaseType(EaseType.CircOut));
            } else {
                Go.to(t, 0.3f + i*step, new TweenConfig().position(newPos, false).setEaseType(EaseType.CircOut).onComplete(delegate(AbstractTween tween) {
                    inputLocked = false;
                }));
            }
            i++;
        }
        Fading.Fade(0.3f, 0.5f);
    }

    public void Execute(StateManager manager) {
        if (inputLocked) {
            return;
        }
        // Escape also checks that the current state is still PAUSE; the O key does not.
        if (Input.GetKeyUp(KeyCode.Escape) && StateManager.CurrentState.Type() == StateManager.PAUSE) {
            StateManager.ChangeState(GameManager.GetInstance());
        }

        if (Input.GetKeyDown(KeyCode.O)) {
            StateManager.ChangeState(GameManager.GetInstance());
        }


        if (Input.GetMouseButtonDown(0)) {
            // The lock takes the value Clicked returns. A handler such as ToggleSound, which sets
            // it to false, can release it again.
            inputLocked = GameManager.ButtonChecker.Clicked();
        }
    }

    public void Exit(StateManager manager) {
        inputLocked = true;
        pauseClosed = false;
        // Clears the dim overlay that Enter faded to 0.5.
        Fading.Fade(0.3f, 0);
        int i = 0;
        float step = 0.1f;
        foreach (Transform t in elements) {
            if (i == elements.Length-1) {
                // The true flag makes the move relative: each element shifts 1000 to the right of
                // where it is, using the same stagger as Enter.
                Go.to(t, 0.3f + i*step, new TweenConfig().position(new Vector3(1000, 0, 0), true).setEaseType(EaseType.CircIn).onComplete(delegate(AbstractTween tween) {
                    pauseClosed = true;
                }));
            } else {
                Go.to(t, 0.3f + i*step, new TweenConfig().position(new Vector3(1000, 0, 0), true).setEaseType(EaseType.CircIn));
            }
            i++;
        }
    }

    public static void ButtonClicked(string name) {
        // Forwards to the instance stored by the most recent Enter.
        instance._ButtonClicked(name);
    }

    public void _ButtonClicked(string name) {
        // Restart and exit only open a confirmation modal tagged with the button name. NextLevel
        // and NextDay switch back to the game state before ending the level or day. Unknown names
        // do nothing and leave inputLocked unchanged.
        switch (name) {
            case "ResumeText":
                inputLocked = true;
                StateManager.ChangeState(GameManager.GetInstance());
                break;
            case "RestartText":
                inputLocked = true;
                PauseObjects.ShowModal(TextManager.Get("Do you really want to restart current phase?"), name);
                break;
            case "ExitText":
                inputLocked = true;
                PauseObjects.ShowModal(TextManager.Get("Do you really want to exit to the menu?"), name);
                break;
            case "SoundButton":
                ToggleSound();
                break;
            case "NextLevel":
                inputLocked = true;
                StateManager.ChangeState(GameManager.GetInstance());
                GameManager.EndOfLevel();
                break;
            case "NextDay":
                inputLocked = true;
                StateManager.ChangeState(GameManager.GetInstance());
                GameManager.EndOfDay();
                break;
        }
    }

    public void ToggleSound() {
        // The button's state is read from its current animation name; if it has no animation,
        // sound is treated as on and switched off.
        UVAnimation curAnim = soundButton.GetCurAnim();
        if (curAnim != null) {
            if (curAnim.name == "on") {
                soundButton.PlayAnim("off");
                PlayerInfo.SoundEnabled = false;
            } else {
                soundButton.PlayAnim("on");
                PlayerInfo.SoundEnabled = true;
                // The click sound plays only when sound is turned back on.
                SoundManager.PlayClickSound();
            }
            soundButton.PauseAnim();
        } else {
            soundButton.PlayAnim("off");
            PlayerInfo.SoundEnabled = false;
            soundButton.PauseAnim();
        }
        inputLocked = false;
    }
}
