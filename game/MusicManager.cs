/*
 * Holds one shared AudioSource for music and effects behind a static Instance. The first
 * MusicManager to wake claims it, and later ones destroy their whole GameObject. PlaySfx layers
 * one-shots, while PlayMusic stops the source and swaps its clip.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    AudioSource m_Audio;

    static MusicManager instance;

    public AudioClip[] m_SFX;

    public AudioClip[] m_Music;


    public static MusicManager Instance { get { return instance; } }

    void Awake()
    {

        if (instance == null)
        {
            m_Audio = GetComponent<AudioSource>();
            instance = this;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public void PlaySfx(int index)
    {
        m_Audio.PlayOneShot(m_SFX[index]);
    }

    public void PlayMusic(int index)
    {
        m_Audio.Stop();
        m_Audio.clip = m_Music[index];
        m_Audio.Play();
    }
}
