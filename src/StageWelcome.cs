/*
 * Runs the welcome screen. Enabling it restores the children, the animation and the starting
 * scale, and hides the quit panel. Escape toggles the quit panel. StartGame plays a sound, shrinks
 * the object toward zero for 0.4 seconds and then moves the game to the Playing state. Available
 * lets only the first StartGame per enable start the closing.
 */
using UnityEngine;
using System.Collections;

public class StageWelcome : MonoBehaviour
{
    [SerializeField]
    private Transform QuitPannel;

    [SerializeField]
    private Animator Ani;

    private const float WELCOME_CLOSE_TIME = 0.4f;

    private Vector3 CircleInitScale;

    void Awake()
    {
        // The scale is captured once so that OnEnable can undo the shrink.
        CircleInitScale = transform.localScale;
    }

    void OnEnable()
    {
        ActiveAllChild(true);

        // Reset so StartGame works again after the screen is re-enabled.
        Available = true;
        SetAniActive(true);
        QuitPannel.gameObject.SetActive(false);
        transform.gameObject.SetActive(true);
        transform.localScale = CircleInitScale;
    }

    void OnDisable()
    {
        ActiveAllChild(false);
        SetAniActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            QuitPannel.gameObject.SetActive(!QuitPannel.gameObject.activeSelf);
        }
    }

    bool Available = true;

    public void StartGame()
    {
        if (Available) {
            Available = false;
            StartCoroutine(ClosingWelcome());
        }
    }

    public void SetAniActive(bool active)
    {
        Ani.enabled = active;
        // The trigger is set even when the animator is being disabled.
        Ani.SetTrigger("Play");
    }

    IEnumerator ClosingWelcome()
    {
        Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Dooo);

        float time = 0;
        while (time < WELCOME_CLOSE_TIME) {
            // The lerp factor is t²/0.4², so at t = 0.2 it is 0.25. It is applied to the current
            // scale each frame, so the shrink compounds, and the loop can end before the scale
            // reaches zero.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, (time * time) / (WELCOME_CLOSE_TIME * WELCOME_CLOSE_TIME));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        Stage.GotoState(InGameState.Playing);
    }

    void ActiveAllChild(bool active)
    {
        int childCount = transform.childCount;
    
        for (int i = 0; i < childCount; i++)
            transform.GetChild(i).gameObject.SetActive(active);

    }

    public void PlaySFX0()
    {
        Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Dooo);
    }

    public void PlaySFX1()
    {
        Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Dooo, 0.8f);
    }

    public void PlaySFX2()
    {
        Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Pop, 1.2f);
    }
}
