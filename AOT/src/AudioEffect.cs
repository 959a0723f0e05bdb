/*
 * Plays one clip picked at random from m_audios through its audio source; with an empty array
 * nothing plays.
 */
using UnityEngine;
public class AudioEffect : AEffect {

    [SerializeField]
    private AudioClip[] m_audios;
    [SerializeField]
    private AudioSource m_audioSource;

    public override void Play () {
        base.Play ();
        int length = m_audios.Length;
        if (length > 0) {
            m_audioSource.PlayOneShot (m_audios[Random.Range (0, length)]);
        }
    }
}
