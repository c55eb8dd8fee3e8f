/*
 * Plays the game's sound effects and music through one AudioSource on this object, reached through
 * the static instance. Effects use PlayOneShot, which layers a clip without replacing the source's
 * clip. The music methods swap the clip and call Play, restarting playback with the new track.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

    public static AudioManager instance;

    AudioSource audioSource;
    public AudioClip win_1;
    public AudioClip win_2;
    public AudioClip win_notification_1;
    public AudioClip win_notification_2;
    public AudioClip win_notification_3;
    public AudioClip level_up;
    public AudioClip lose_1;
    public AudioClip lose_2;
    public AudioClip message_normal;
    public AudioClip message_lose;
    public AudioClip music_1;
    public AudioClip music_2;
    public AudioClip music_3;

    void Awake () {
        // Only the first AudioManager to wake sets instance and caches its AudioSource. Any later
        // one changes neither, so calls through instance reach the first.
        if (instance == null) {
            audioSource = GetComponent<AudioSource>();
            instance = this;
        }
    }

    public void PlayWin1 () {
        audioSource.PlayOneShot(win_1);
    }

    public void PlayWin2 () {
        audioSource.PlayOneShot(win_2);
    }

    public void PlayWinNot1 () {
        audioSource.PlayOneShot(win_notification_1);
    }

    public void PlayWinNot2 () {
        audioSource.PlayOneShot(win_notification_2);
    }

    public void PlayWinNot3 () {
        audioSource.PlayOneShot(win_notification_3);
    }

    public void PlayLevelUp () {
        audioSource.PlayOneShot(level_up);
    }

    public void PlayLose1 () {
        audioSource.PlayOneShot(lose_1);
    }

    public void PlayLose2 () {
        audioSource.PlayOneShot(lose_2);
    }

    public void PlayMessageNormal () {
        audioSource.PlayOneShot(message_normal);
    }

    public void PlayMessageLose () {
        audioSource.PlayOneShot(message_lose);
    }

    public void PlayMusic1 () {
        // Assigning the clip before Play makes this track replace whatever music the source was
        // playing.
        audioSource.clip = music_1;
        audioSource.Play();
    }

    public void PlayMusic2 () {
        audioSource.clip = music_2;
        audioSource.Play();
    }

    public void PlayMusic3 () {
        audioSource.clip = music_3;
        audioSource.Play();
    }
}
