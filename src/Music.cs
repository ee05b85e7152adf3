/*
 * Plays the attached AudioSource on start, muted unless the stored Music preference is 1, which is
 * written as the default on a first run.
 */
using UnityEngine;

public class Music : MonoBehaviour {

    public AudioClip music;
    public static AudioSource Source;
    public static bool MusicEnabled = true;

    // Use this for initialization
    void Start()
    {
        Source = GetComponent<AudioSource>();
        if (!PlayerPrefs.HasKey("Music"))
        {
            PlayerPrefs.SetInt("Music", 1);
        }
        Music.MusicEnabled = PlayerPrefs.GetInt("Music") == 1;
        Source.mute = !MusicEnabled;
        Source.Play();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
