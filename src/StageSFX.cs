using UnityEngine;

public class StageSFX : MonoBehaviour {

    public enum SFX {
        Ssst,
        Pop,
        EEz,
        GameOver,
        Dooo,
    }

    [SerializeField] AudioSource Source;
    [SerializeField] AudioClip[] Clips;//One clip for each SFX, in its order

    public void PlaySFX(SFX sfx, float pitch = 1) {
        Source.pitch = pitch;
        Source.PlayOneShot(Clips[(int)sfx]);
    }
}
