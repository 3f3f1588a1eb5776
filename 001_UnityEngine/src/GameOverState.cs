/*
 * Plays the game-over sequence. Enter pauses the bunker, zooms and recentres the main camera,
 * saves player data, builds a looping blink for the new-record sign and records whether the
 * survival best was beaten. Execute then sets off four explosions at random 0.4–0.8 second gaps
 * and jitters the camera once the zoom has finished. After the fourth explosion it starts a fade
 * whose completion handler shows the result modal. Exit fades back and destroys the blink chain.
 */
using System;

using UnityEngine;
using StateMachineCore;

public class GameOverState : FSMState<StateManager> {
    /// <summary>
    /// Seconds since the last explosion; Execute resets it to 0 after each one.
    /// </summary>
    float time;
    /// <summary>
    /// Delay before the next explosion. A negative value stops explosions, because Execute only
    /// fires while it is above 0.
    /// </summary>
    float nextExplosion;
    int explosionCount;

    Camera main;

    bool isShaking = false;

    bool newRecord = false;

    TweenChain chain;

    public GameOverState() {
    }

    public int Type() {
        return StateManager.GAMEOVER;
    }

    private static GameOverState instance;

    public void Enter(StateManager manager) {
        GameManager.GetInstance().Enter(manager);
        Bunker.PauseWithoutFlameGun();

        instance = this;

        time = 0;

        explosionCount = 0;
        // The first explosion comes 0.4 to 0.8 seconds after entering.
        nextExplosion = UnityEngine.Random.Range(0.4f, 0.8f);

        main = Camera.main;
        Vector2 center = Bunker.Center;
        // The camera zooms to an orthographic size scaled by screen width and moves to the
        // bunker's centre with y divided by 1.6. Shaking only begins when this one-second tween
        // completes.
        Go.to(main.transform, 1.0f,
            new TweenConfig().orthographicSize(200 * ScreenInfo.WidthFactor).position(new Vector3(center.x, center.y / 1.6f, -10)).setEaseType(EaseType.CircOut)
                .onComplete(delegate(AbstractTween tween) {
                Shake(main.transform);
            }));

        PlayerInfo.Save();

        PauseObjects.NewRecord.renderer.enabled = true;
        PauseObjects.NewRecord.setAlpha(0);
        Vector3 pos = PauseObjects.NewRecord.transform.position;
        pos.x = 0;
        PauseObjects.NewRecord.transform.position = pos;
        chain = new TweenChain();
        // With -1 iterations the chain loops until Exit destroys it. It is built here but played
        // only after the fourth explosion.
        chain.setIterations(-1, LoopType.None);
        // Each loop fades in for 0.2 s, holds 0.5 s, fades out for 0.2 s and waits 0.5 s, so one
        // blink takes 1.4 s.
        chain.append(PauseObjects.NewRecord.alphaTo(0.2f, 1, EaseType.Linear));
        chain.appendDelay(0.5f);
        chain.append(PauseObjects.NewRecord.alphaTo(0.2f, 0, EaseType.Linear));
        chain.appendDelay(0.5f);

        // Because of the && short-circuit, UpdateSurvivalBest is only called in survival mode.
        newRecord = PlayerInfo.IsSurvival && PlayerInfo.UpdateSurvivalBest(GameManager.KillCount,
            PlayerInfo.CurrentLevelObj.id);
    }

    public void Shake(Transform t) {
        isShaking = true;
    }

    public void Execute(StateManager manager) {
        time += Time.deltaTime;
        if (nextExplosion > 0 && time > nextExplosion) {
            nextExplosion = UnityEngine.Random.Range(0.4f, 0.8f);
            Bunker.SpawnExplosion();
            SoundManager.PlaySound("rocket_hit", UnityEngine.Random.Range(0.7f, 1.3f), UnityEngine.Random.Range(0.0f, 0.2f));
            time = 0;

            explosionCount++;
            // The fourth explosion ends the sequence: further explosions are disabled, the record
            // sign may start blinking, and the fade begins.
            if (explosionCount >= 4) {
                time = 0;
                nextExplosion = -999;
                if (newRecord && PlayerInfo.IsSurvival) {
                    chain.play();
                }
                Fading.SetColor(new Color(0.30980393f, 0.011764706f, 0.011764706f, 0));
                // onComplete runs when this fade ends and picks which modal to show.
                Fading.SetOnCompleteHandler(onComplete);
                Fading.Fade(2f, 1f);
            }
        }

        if (isShaking) {
            // The offsets add up from frame to frame, at most ±2 in x and ±1 in y per frame.
            main.transform.Translate(UnityEngine.Random.Range(-2f, 2f), UnityEngine.Random.Range(-1f, 1f), 0);
        }
    }

    public void Exit(StateManager manager) {
        Fading.Fade(0.3f, 0);
        chain.destroy();
        PauseObjects.NewRecord.renderer.enabled = false;
    }

    private void onComplete() {
        if (PlayerInfo.IsSurvival) {
            // Every branch shows a modal tagged "GameOver" with Again and Exit buttons; only the
            // text changes.
            if (newRecord) {
                PauseObjects.ShowModal(
                    TextManager.Get("NEW HIGH SCORE!") + "\n" + TextManager.Get("You scored ? points.").Replace("?", GameManager.KillCount.ToString()), "GameOver",
                    TextManager.Get("Again"), TextManager.Get("Exit"));
		
			// The score is sent to the level's leaderboard only when it is a new survival record.
			string leaderBoardId = LevelInfo.GetLeaderBoardId (PlayerInfo.CurrentLevelObj.id);

			PlayerInfo.SetScoreToGameCenter(GameManager.KillCount, leaderBoardId);
	} else {

                PauseObjects.ShowModal(TextManager.Get("You scored ? points.").Replace("?", GameManager.KillCount.ToString()), "GameOver", TextManager.Get("Again"),
                    TextManager.Get("Exit"));
            }
        } else {
            PauseObjects.ShowModal(TextManager.Get("YOU FAILED!") + "\n" + TextManager.Get("And what now?"), "GameOver", TextManager.Get("Again"), TextManager.Get("Exit"));
        }
    }

}
