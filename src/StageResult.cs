/*
 * Shows the finished score and the high score while the result screen is active, then clears the
 * current score when the screen closes, so the score lasts until then.
 */
using UnityEngine;

public class StageResult : MonoBehaviour {
    [SerializeField]
    private LerpNumber ResultScore = null;
    [SerializeField]
    private LerpNumber ResultHighScore = null;

    private void OnEnable() {
        ResultScore.Show();
        ResultHighScore.Show();

        ResultScore.AimNumber = Stage.Main.TheScore.CurrentScore;
        ResultHighScore.AimNumber = Stage.Main.TheScore.HighScore;
    }

    private void OnDisable() {
        ResultScore.Hide();
        ResultHighScore.Hide();
        Stage.Main.TheScore.Clear();
    }
}
