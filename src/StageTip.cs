/*
 * Spawns floating text pop-ups. Both public methods clone a prefab, either the normal one or the
 * "perfect" one, at a world position and set its text. Each pop-up gets a random drift and spin
 * and is destroyed after five seconds.
 */
using UnityEngine;

public class StageTip : MonoBehaviour
{
    [SerializeField]
    private Transform TipPerfab;

    [SerializeField]
    private Transform PerfectTipPerfab;

    public void SpawnTip(string text, Vector2 pos)
    {
        SpawnTip(TipPerfab, text, pos);
    }

    public void SpawnPerfectTip(string text, Vector2 pos)
    {
        SpawnTip(PerfectTipPerfab, text, pos);
    }

    private void SpawnTip(Transform source, string text, Vector2 pos)
    {
        Transform tip = Instantiate(source.gameObject).transform;
        tip.position = pos;
        tip.rotation = Quaternion.identity;
        tip.localScale = Vector3.one;
        Rigidbody2D rig = tip.GetComponent<Rigidbody2D>();
        // An upward unit push plus a random offset of length below 1 gives a speed between 0 and
        // 2. For example, an offset of (0,-1) cancels the push entirely.
        rig.velocity = Vector2.up + Random.insideUnitCircle;
        rig.angularVelocity = Random.Range(-80f, 80f);
        TextMesh textMesh = tip.GetComponent<TextMesh>();
        textMesh.text = text;
        Destroy(tip.gameObject, 5f);
    }
}
