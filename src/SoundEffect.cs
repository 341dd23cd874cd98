using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One pooled sound effect of AudioManager: plays a clip at a position, then goes back to storage
/// and reports that it ended.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundEffect : MonoBehaviour
{
    public string audioName { get; private set; }

    AudioSource source;
    Transform parentActive;
    Transform parentStorage;
    Action<SoundEffect> ended;

    /// <summary>
    /// Called right after the effect is made under the (inactive) storage, so it takes its
    /// references here rather than in Awake.
    /// </summary>
    public void Init(Transform active, Transform storage, Action<SoundEffect> ended)
    {
        source = GetComponent<AudioSource>();
        parentActive = active;
        parentStorage = storage;
        this.ended = ended;
    }

    public void Play(AudioClip clip, Vector3 pos, float volume, float pitch)
    {
        audioName = clip.name;

        transform.SetParent(parentActive);
        transform.position = pos;

        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();

        StartCoroutine(WaitForEnd());
    }

    IEnumerator WaitForEnd()
    {
        yield return null;
        while (source.isPlaying)
        {
            yield return null;
        }

        transform.SetParent(parentStorage);
        ended(this);
    }
}
