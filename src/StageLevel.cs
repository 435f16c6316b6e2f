/*
 * Runs one round of the circle-matching game. Enemy circles spawn with a grow animation, the
 * player draws one circle, and that circle's area is compared with the enemies' total area to give
 * an accuracy percentage. OnEnable starts the first round through CreatNewLevel. DrawCircle passes
 * the drawn circle to EndCurrentLevel, which either chains into CreatNewLevel for the next round
 * or, when accuracy falls below a rising threshold, saves the high score, pays out coins and moves
 * to the result state. The drawer is off from the moment a circle is drawn until the next spawn
 * animation ends, so each round takes one circle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class StageLevel : MonoBehaviour {
    [SerializeField]
    private LerpNumber CoinAddNumber = null;

    [SerializeField]
    private LerpNumber ScoreNumber = null;
    [SerializeField]
    private StageUI TurtleHolder = null;
    [SerializeField]
    private Transform PausePannel = null;

    [SerializeField]
    private Color[] CircleColors = null;
    [SerializeField]
    private Color[] CircleColors1 = null;
    [SerializeField]
    private Color[] CircleColors2 = null;
    [SerializeField]
    private Color[] CircleColors3 = null;
    [SerializeField]
    private Color LastMatchWhite;
    [SerializeField]
    private Color LastMatchRed;
    [SerializeField]
    private int ColorModID;

    /// <summary>
    /// Picks a random color from the active palette; unlike RandomCurrentColorID it leaves
    /// CurrentColorID alone and does not avoid repeats.
    /// </summary>
    public Color RandomCircleColor {
        get { return TheCircleColors[Random.Range(0, TheCircleColors.Length) % TheCircleColors.Length]; }
    }

    [SerializeField]
    private LerpBG TheLerpBG = null;

    [SerializeField]
    private SpreadCircle EnemyBomb = null;

    private const float SPAWN_ENEMY_WAIT_TIME = 0.14f;
    private const float KILL_ENEMY_WAIT_TIME = 0.2f;
    private const float GAMEOVER_WAIT_TIME = 1.2f;
    private const float PERFECT_ACCURACY = 99.0f;
    private const float PERFECT_DIEDMATCH_REDUCE = 20.0f;
    private const float START_DIED_ACCURACY = 5.0f;
    private const int START_ENEMY_NUM = 1;
    public const float ENEMY_MIN_RADIUS = 0.5f;
    private const float SCORE_PER_COIN = 5.0f;

    [Header("Bottom Bar")]
    [SerializeField]
    private LerpNumber LastMatchNumber = null;
    [SerializeField]
    private RectTransform Skull = null;
    [SerializeField]
    private Image MatchBar = null;

    [SerializeField]
    private LerpNumber TargetNumberL = null;
    [SerializeField]
    private LerpNumber TargetNumberM = null;
    [SerializeField]
    private LerpNumber TargetNumberR = null;
    [SerializeField]
    private RectTransform TargetL = null;
    [SerializeField]
    private RectTransform TargetM = null;
    [SerializeField]
    private RectTransform TargetR = null;

    private int CurrentColorID = 0;
    private Color PrevEnemyColor;

    private StageDrawer TheDrawer { get { return Stage.Main.TheDrawer; } }
    private StageEnemy TheEnemy { get { return Stage.Main.TheEnemy; } }
    private StageShop TheShop { get { return Stage.Main.TheShop; } }
    private StageScore TheScore { get { return Stage.Main.TheScore; } }
    private LerpShape ThePlayerCircle {
        get { return Stage.Main.TheDrawer.ThePlayerCircle; }
    }

    /// <summary>
    /// ColorModID 0 to 3 selects one of the four palettes; any other value falls back to
    /// CircleColors.
    /// </summary>
    private Color[] TheCircleColors {
        get {
            switch (ColorModID) {
                case 0: return CircleColors;
                case 1: return CircleColors1;
                case 2: return CircleColors2;
                case 3: return CircleColors3;
            }
            return CircleColors;
        }
    }

    /// <summary>
    /// Accuracy threshold in percent below which a round ends the game; it starts at 5, drops by 20
    /// on a perfect round and creeps toward 95 otherwise.
    /// </summary>
    private float CurrentDiedMatch = START_DIED_ACCURACY;
    /// <summary>
    /// Aim values from 0 to 1 for the skull marker and match bar, which Update eases the UI toward
    /// each frame.
    /// </summary>
    private float SkullAimRate = 0;
    private float MatchBarAimRate = 0;
    private int PlayCount = 0;

    private void OnEnable() {
        TheDrawer.enabled = true;
        TheDrawer.SetAvailable(true);

        // data reset
        CurrentDiedMatch = START_DIED_ACCURACY;
        TheScore.Clear();

        // map init
        TheDrawer.MainCircleColor = TheCircleColors[RandomCurrentColorID()];

        // The first round spawns START_ENEMY_NUM enemies around a random point within one unit of
        // the origin.
        StartCoroutine(CreatNewLevel(Random.insideUnitCircle, START_ENEMY_NUM));

        // UI setting
        SetSkullPosition(0.0f);
        SetMatchBarPosition(0.0f);

        LastMatchNumber.gameObject.SetActive(true);
        LastMatchNumber.AimNumber = 0.0f;
        LastMatchNumber.AimColor = LastMatchWhite;
        LastMatchNumber.Show();

        // tutorial
        PlayCount = PlayerPrefs.GetInt("StageLevel.PlayCount", 0);
        if (PlayCount < 2) {
            TurtleHolder.Show();
        }
        // tutorial end
    }

    private void OnDisable() {
        LastMatchNumber.AimNumber = 0.0f;
        LastMatchNumber.AimColor = LastMatchWhite;
        LastMatchNumber.gameObject.SetActive(false);
        SetSkullPosition(0.0f);
        SetMatchBarPosition(0.0f);
        TurtleHolder.Hide();

        // Stops any spawn or end-of-round coroutine still running, so leaving the stage
        // mid-animation does not carry the round on.
        StopAllCoroutines();
        TheDrawer.enabled = false;

        ++PlayCount;
        PlayerPrefs.SetInt("StageLevel.PlayCount", PlayCount);
    }

    private void Update() {
        // Anchor min and max share one x, so the skull sits at that fraction of its parent's
        // width, easing about 4 × deltaTime of the remaining gap per frame.
        float skullRate = Mathf.Lerp(Skull.anchorMin.x, SkullAimRate, Time.deltaTime * 4.0f);
        Skull.anchorMin = new Vector2(skullRate, 0.0f);
        Skull.anchorMax = new Vector2(skullRate, 0.0f);
        Skull.anchoredPosition3D = Vector3.zero;

        // The bar eases five times faster than the skull; it turns white while the bar is past the
        // skull, meaning the shown accuracy beats the threshold, and red otherwise.
        float matchBarRate = Mathf.Lerp(MatchBar.fillAmount, MatchBarAimRate, Time.deltaTime * 20.0f);
        MatchBar.fillAmount = Mathf.Clamp01(matchBarRate);
        MatchBar.color = Color.Lerp(MatchBar.color, matchBarRate > skullRate ? LastMatchWhite : LastMatchRed, Time.deltaTime * 4.0f);

        // init next score color
        ScoreNumber.LightColor = ScoreNumber.AimColor =
            CircleColors2[(CurrentColorID + 1) % CircleColors2.Length];
    }

    /// <summary>
    /// Receives the drawn circle's radius, switches the drawer off so no second circle is taken,
    /// and scores the area πr².
    /// </summary>
    public void DrawCircle(Vector2 pos, float radius) {
        Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Pop, 1f);

        TheDrawer.enabled = false;
        StartCoroutine(EndCurrentLevel(Mathf.PI * radius * radius));
    }

    public void PausePlay() {
        // Any scale below 0.5 counts as paused, so the next call restores 1 and hides the panel;
        // otherwise it freezes time and shows the panel.
        if (Time.timeScale < 0.5f) {
            Time.timeScale = 1;
            PausePannel.gameObject.SetActive(false);
        } else {
            Time.timeScale = 0;
            PausePannel.gameObject.SetActive(true);
        }
    }

    private IEnumerator EndCurrentLevel(float playerArea) {
        // fixPercentage is the player's area as a percent of the enemies' total, and accuracy
        // loses one point per percent off 100 either way. Example: 80 against 100 gives accuracy
        // 80, 130 gives 70, and 250 gives -50, clamped to 0.
        float fixPercentage = playerArea * 100 / TheEnemy.CurrentTotalArea;

        float accuracy = Mathf.Clamp(100 - Mathf.Abs(fixPercentage - 100), 0, 100);
        LastMatchNumber.AimNumber = accuracy;

        if (accuracy >= PERFECT_ACCURACY) {
            Stage.Main.TheTip.SpawnPerfectTip("Perfect\n" + fixPercentage.ToString("0.0") + "%", TheDrawer.PlayerPosition);
            // The cut happens before the game-over check and leaves the threshold at or below 75,
            // so a perfect round never ends the game.
            CurrentDiedMatch = Mathf.Max(0.0f, CurrentDiedMatch - PERFECT_DIEDMATCH_REDUCE);
        } else {
            Stage.Main.TheTip.SpawnTip(fixPercentage.ToString("0.0") + "%", TheDrawer.PlayerPosition);
        }

        bool gameOver = accuracy < CurrentDiedMatch;
        LastMatchNumber.AimColor = gameOver ? LastMatchRed : LastMatchWhite;

        // This rise comes after the check, so it only affects later rounds. From 5 the threshold
        // becomes 5 + (95 − 5) × 0.3 = 32, then 50.9, nearing 95 without reaching it.
        if (accuracy < PERFECT_ACCURACY) {
            CurrentDiedMatch = Mathf.Lerp(CurrentDiedMatch, PERFECT_ACCURACY - 4.0f, 0.3f);
        }

        // Center for the next round; it stays at the player's circle unless the player's area runs
        // out partway through the rings.
        Vector2 initPos = TheDrawer.PlayerPosition;

        Color c = ThePlayerCircle.AimColor;
        c.a = 0.5f;
        ThePlayerCircle.AimColor = c;

        // The player's area is spent on the enemy rings one by one in child order; Size is used as
        // a radius, so each ring costs π·Size².
        MoenenGames.Shape.Ring[] enemyRings = TheEnemy.GetComponentsInChildren<MoenenGames.Shape.Ring>();
        float areaLeft = playerArea;

        for (int i = 0; i < enemyRings.Length; ++i) {
            float oldSize = enemyRings[i].Size;
            Color oldColor = enemyRings[i].BaseColor;

            // explode
            // 爆炸的粒子
            Stage.Main.TheEnemy.AddEnemyParticle(enemyRings[i].transform.position, enemyRings[i].Size);

            // 爆炸FX
            Transform bomb = Instantiate(EnemyBomb.gameObject).transform;
            bomb.position = enemyRings[i].transform.position;
            SpreadCircle sc = bomb.GetComponent<SpreadCircle>();
            if (sc) {
                sc.TheCircle.Size = enemyRings[i].Size;
                sc.Target = enemyRings[i].transform;
            }

            //特效
            EnemyCollisionFX ecFX = enemyRings[i].GetComponent<EnemyCollisionFX>();
            if (ecFX) {
                ecFX.Alive = false;
            }

            Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.EEz, Random.Range(0.5f, 1.5f));
            // When the whole ring fits, over 0.2s the ring thins and whitens while the player's
            // radius shrinks so its area falls linearly by that ring's area. The match bar then
            // shows the consumed share scaled by accuracy: with area 100 and a 40 ring, areaLeft
            // is 60 and the bar is 0.4 × accuracy / 100.
            if (areaLeft > oldSize * oldSize * Mathf.PI) {
                // kill hole enemy
                for (float time = 0.0f; time < KILL_ENEMY_WAIT_TIME; time += Time.deltaTime) {
                    // kil enemy Fade animation
                    float fixFadeRate = time / KILL_ENEMY_WAIT_TIME;
                    enemyRings[i].Thickness = Mathf.Lerp(ENEMY_MIN_RADIUS, 0, fixFadeRate);
                    enemyRings[i].BaseColor = Color.Lerp(oldColor, Color.white, fixFadeRate * 0.5f);

                    // player's area subtraction animation
                    float playerRadiusSquared = Mathf.Max(0.0f, -oldSize * oldSize * time / KILL_ENEMY_WAIT_TIME + areaLeft / Mathf.PI);
                    ThePlayerCircle.JumpRadiusTo(Mathf.Sqrt(playerRadiusSquared));

                    yield return new WaitForEndOfFrame();
                }
                enemyRings[i].Thickness = 0;

                areaLeft -= oldSize * oldSize * Mathf.PI;

                // last match bar element
                SetMatchBarPosition((1.0f - areaLeft / playerArea) * accuracy * 0.01f);
            } else {
                // kill last enemy
                float rate = areaLeft / (oldSize * oldSize * Mathf.PI);
                // When the ring is only partly covered, the animation runs for rate × 0.2s, which
                // is when the player's area reaches zero at the same shrink speed; 30 left against
                // a 60 ring runs 0.1s.
                for (float time = 0.0f; time < KILL_ENEMY_WAIT_TIME * rate; time += Time.deltaTime) {
                    // kill enemy Fade animation
                    float fixFadeRate = time / KILL_ENEMY_WAIT_TIME;
                    enemyRings[i].Thickness = Mathf.Lerp(ENEMY_MIN_RADIUS, 0, fixFadeRate);

                    // player's area subtraction animation
                    float playerRadiusSquared = Mathf.Max(0.0f, -oldSize * oldSize * time / KILL_ENEMY_WAIT_TIME + areaLeft / Mathf.PI);
                    ThePlayerCircle.JumpRadiusTo(Mathf.Sqrt(playerRadiusSquared));

                    yield return new WaitForEndOfFrame();
                }
                enemyRings[i].Thickness = 0;
                ThePlayerCircle.JumpRadiusTo(0);

                // The remaining rings then fade one after another at 40% of the normal time, 0.08s
                // each.
                float killRestTime = KILL_ENEMY_WAIT_TIME * 0.4f;

                for (int k = i + 1; k < enemyRings.Length; ++k) {
                    for (float time = 0.0f; time < killRestTime; time += Time.deltaTime) {
                        float fixFadeRate = time / killRestTime;
                        enemyRings[k].Thickness = Mathf.Lerp(ENEMY_MIN_RADIUS, 0, fixFadeRate);

                        yield return new WaitForEndOfFrame();
                    }
                    enemyRings[k].Thickness = 0;
                }

                // TIPS centerPos
                initPos = enemyRings[i].transform.position;
                // The next round centers on the mean position of the ring where the area ran out
                // and every ring after it.
                for (int a = i + 1; a < enemyRings.Length; ++a) {
                    initPos += (Vector2)enemyRings[a].transform.position;

                }
                initPos /= enemyRings.Length - i;

                break;
            }
            // Reached only for fully consumed rings, since the partial case breaks out first.
            TheLerpBG.LoopSpeed = -800;
        }

        // Whatever the bar showed during the animation, it settles at the round's accuracy.
        SetMatchBarPosition(accuracy * 0.01f);
        TheEnemy.DespawnAllEnemy(false);

        if (gameOver) {
            ThePlayerCircle.JumpRadiusTo(0);

            // Award
            TheScore.SaveHighScoreData();

            // The high score is saved before this pause, so it is kept even if the stage is left
            // during the wait.
            yield return new WaitForSeconds(GAMEOVER_WAIT_TIME);
            TheLerpBG.LoopSpeed = 15600f;

            Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.GameOver, 1f);

            LastMatchNumber.Hide();


            TheEnemy.DespawnAllEnemy(true);

            // Coins are the score divided by 5, rounded down; a score of 23 gives 4 coins.
            int coinAdd = Mathf.FloorToInt(TheScore.CurrentScore / SCORE_PER_COIN);
            TheShop.AddCoin(coinAdd);
            CoinAddNumber.AimNumber = coinAdd;
            Stage.GotoState(InGameState.Result, true);
        } else {
            ThePlayerCircle.AimRadius = 0;
            ThePlayerCircle.AimColor = ThePlayerCircle.ClearColor;

            // Each survived round adds one point; the setter updates the score displays and the
            // high score.
            ++TheScore.CurrentScore;

            yield return new WaitForEndOfFrame();
            // Later rounds leave muti at -1; only the first round passes START_ENEMY_NUM.
            StartCoroutine(CreatNewLevel(initPos));
        }
    }

    /// <summary>
    /// Spawns the next round's enemies in a new color, then reveals them one at a time; drawing
    /// stays disabled until every enemy is full size.
    /// </summary>
    private IEnumerator CreatNewLevel(Vector2 initPos, int muti = -1) {
        Color nextColor = TheCircleColors[RandomCurrentColorID()];
        PrevEnemyColor = nextColor;
        TheEnemy.SpawnEnemy(PrevEnemyColor, initPos, muti);
        TheDrawer.MainCircleColor = nextColor;

        // Records each spawned circle's size and hides it at zero so the reveal can grow them back
        // in order.
        MoenenGames.Shape.Circle[] enemyCircles = TheEnemy.GetComponentsInChildren<MoenenGames.Shape.Circle>();
        float[] oldSizes = new float[enemyCircles.Length];

        for (int a = 0; a < enemyCircles.Length; ++a) {
            oldSizes[a] = enemyCircles[a].Size;
            enemyCircles[a].Size = 0;
        }

        for (int i = 0; i < enemyCircles.Length; ++i) {
            float oldSize = oldSizes[i];
            // Pop pitch rises from 0.5 toward 1.5 across the circles, for example 0.5, 0.83 and
            // 1.17 for three.
            Stage.Main.TheStageSFX.PlaySFX(StageSFX.SFX.Pop, (float)i / enemyCircles.Length + 0.5f);

            ParticleSystem ps = enemyCircles[i].GetComponentInChildren<ParticleSystem>();
            if (ps) {
                ps.Play();
                ps.transform.localScale = Vector3.one * oldSize;
            }

            for (float time = 0.0f; time < SPAWN_ENEMY_WAIT_TIME; time += Time.deltaTime) {
                // Fifth-power easing keeps a circle tiny for most of the 0.14s and snaps it near
                // full at the end; halfway it is 1/32 of its size.
                enemyCircles[i].Size = Mathf.Lerp(0, oldSize, Mathf.Pow(time / SPAWN_ENEMY_WAIT_TIME, 5));

                yield return new WaitForEndOfFrame();
            }
            // Sets the exact size because the loop can end before time reaches the full duration.
            enemyCircles[i].Size = oldSize;

            //特效
            EnemyCollisionFX ecFX = enemyCircles[i].GetComponent<EnemyCollisionFX>();
            if (ecFX) {
                ecFX.Alive = true;
            }
            TheLerpBG.LoopSpeed = 1200f;
        }

        // UI setting
        SetSkullPosition(CurrentDiedMatch * 0.01f);

        LastMatchNumber.Blink();
        // Drawing is re-enabled only here, after the skull shows the new threshold.
        TheDrawer.enabled = true;
    }

    /// <summary>
    /// Draws a palette index that differs from the last by bumping a repeat to the next index; with
    /// 4 colors and a previous index of 3, a roll of 3 becomes 0. A one-color palette returns the
    /// same index.
    /// </summary>
    private int RandomCurrentColorID() {
        int lastColorNo = CurrentColorID;
        CurrentColorID = Random.Range(0, TheCircleColors.Length) % TheCircleColors.Length;
        if (CurrentColorID == lastColorNo)
            CurrentColorID = (CurrentColorID + 1) % TheCircleColors.Length;
        return CurrentColorID;
    }

    // rate = 0.0f ~ 1.0f
    private void SetSkullPosition(float rate) {
        // Only the skull rate is clamped; the target numbers show rate × 100 unclamped.
        SkullAimRate = Mathf.Clamp01(rate);

        TargetNumberL.AimNumber = rate * 100;
        TargetNumberM.AimNumber = rate * 100;
        TargetNumberR.AimNumber = rate * 100;
        // Exactly one of the three target labels is active: left above 0.85, middle from 0.15 to
        // 0.85, right below 0.15.
        TargetL.gameObject.SetActive(rate > 0.85f);
        TargetM.gameObject.SetActive(rate >= 0.15f && rate <= 0.85f);
        TargetR.gameObject.SetActive(rate < 0.15f);
    }

    private void SetMatchBarPosition(float rate) {
        MatchBarAimRate = Mathf.Clamp01(rate);
    }
}
