using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music and sound effects, each loaded from its asset bundle.
/// </summary>
public partial class AudioManager : MonoBehaviour
{
    private AudioSource bgmSource;
    private AudioSource seSource;
    private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>The music that plays now.</summary>
    public string CurrentBGM { get; private set; }
    /// <summary>The last sound effect played.</summary>
    public string LastSE { get; private set; }

    void Awake()
    {
        bgmSource = gameObject.AddComponent<AudioSource>();
        bgmSource.loop = true;
        seSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBGM(string name)
    {
        if (string.IsNullOrEmpty(name) || name == CurrentBGM) {
            return;
        }
        CurrentBGM = name;
        loadClip(name, clip => {
            // A later call may have changed the music while this one loaded.
            if (CurrentBGM == name) {
                bgmSource.clip = clip;
                bgmSource.Play();
            }
        });
    }

    public void PlaySE(string name)
    {
        if (string.IsNullOrEmpty(name)) {
            return;
        }
        LastSE = name;
        loadClip(name, clip => seSource.PlayOneShot(clip));
    }

    private void loadClip(string name, System.Action<AudioClip> play)
    {
        AudioClip clip;
        if (clips.TryGetValue(name, out clip)) {
            play(clip);
            return;
        }
        GameSystem.Instance.AssetBundleManager.LoadAudio(name, asset => {
            clip = asset as AudioClip;
            if (clip == null) {
                clip = Resources.Load<AudioClip>("Sound/" + name);
            }
            clips[name] = clip;
            play(clip);
        });
    }
}
