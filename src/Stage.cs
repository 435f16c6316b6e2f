/*
 * Central game controller, reachable through the static Main, holding references to the game's
 * subsystems and switching between named states. A state change optionally plays a sound, exits
 * every StageState whose name differs from the target, then enters each one whose name matches. It
 * also provides button handlers for quitting and opening social pages.
 */
using UnityEngine;

public class Stage : MonoBehaviour {

    [SerializeField] StageState[] TheStates;
    
    [Header("Game")]
    public StageWelcome TheWelcome;
    public StageLevel TheLevel;
    public StageEnemy TheEnemy;
    public StageDrawer TheDrawer;
    public StageShop TheShop;
    public StageScore TheScore;
    public StageTip TheTip;
    [Header("Sound")]
    public StageSFX TheStageSFX;

    /// <summary>
    /// Assigned in Awake; if several Stages exist, the last to wake is kept.
    /// </summary>
    public static Stage Main { get; set; }

    void Awake () {
        Main = this;
    }

	void Start () {
        // The opening state is entered without the transition sound.
        GotoState(InGameState.Welcome, false);
    }

    public static void GotoState(InGameState state, bool sfx = true) {
        Main.gotoState(state, sfx);
    }

    public void gotoState(int id) {//给UGUI按钮用的Wrapper
        // The int is taken as the enum's underlying value.
        gotoState((InGameState)id);
    }

    private static void ExitAIfAIsNotB(StageState a, StageState b) {
        if (a != b) a.Exit();
    }

    private void gotoState(InGameState state, bool sfx = true) {

        if (sfx) {
            Main.TheStageSFX.PlaySFX(StageSFX.SFX.Ssst, 1);//Sound FX
        }

        // All exits run before any enter, so a component or panel listed in both the old and new
        // states ends up enabled and shown.
        for (int i = 0; i < TheStates.Length; i++) {
            // States are matched by comparing StateName with the enum member's name.
            if (TheStates[i].StateName != state.ToString()) {
                TheStates[i].Exit();
            }
        }
        for (int i = 0; i < TheStates.Length; i++) {
            if (TheStates[i].StateName == state.ToString()) {
                TheStates[i].Enter();
            }
        }
    }

    public void QuitGame() {
        Application.Quit();
    }

    public void FacebookButtonTapped() {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }

    public void WeiboButtonTapped() {
        Application.OpenURL("http://weibo.com/examplegame");
    }

    public void TwitterButtonTapped() {
        Application.OpenURL("https://twitter.com/examplestudio");
    }
}
