/*
 * Holds the current and best score as ObscuredFloat values and drives two number displays. Setting
 * CurrentScore updates the total, shows the increase in ScoreAdd when the score grows, and raises
 * the in-memory high score. The high score reaches ObscuredPrefs only through SaveHighScoreData
 * and is read back in Awake.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class StageScore : MonoBehaviour {
    [SerializeField]
    private LerpNumber ScoreNumber = null;
    [SerializeField]
    private LerpNumber ScoreAdd = null;

    ObscuredFloat currentScore = 0;
    ObscuredFloat highScore = 0;

    public ObscuredFloat CurrentScore {
        get { return currentScore; }
        set {
            if (value > currentScore) {
                ScoreAdd.AimNumber = value - currentScore;
            }

            currentScore = value;
            ScoreNumber.AimNumber = value;

            highScore = Mathf.Max(highScore, currentScore);
        }
    }

    public float HighScore {
        get { return highScore; }
    }

    void Awake() {
        highScore = ObscuredPrefs.GetFloat("StageLevel.HighScore", 0);
    }

    public void SaveHighScoreData() {
        ObscuredPrefs.SetFloat("StageLevel.HighScore", highScore);

        ObscuredPrefs.Save();
    }

    public void Clear() {
        // Going to zero never counts as an increase, so ScoreAdd is zeroed explicitly below.
        CurrentScore = 0;
        ScoreNumber.AimNumber = 0;
        ScoreAdd.AimNumber = 0;
    }
}
