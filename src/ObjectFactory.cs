using UnityEngine;
using System.Collections;

/// <summary>
/// Prefabs the game spawns: UI popups, item boxes and the game effects played by index. Lives in
/// the Start scene and is kept across loads.
/// </summary>
public class ObjectFactory : MonoBehaviour
{
    /// <summary>
    /// 0 score popup, 1 message popup, 3 achievement popup.
    /// </summary>
    public GameObject[] UIEffects;
    /// <summary>
    /// 0 good item box, 1 bad item box.
    /// </summary>
    public GameObject[] InGameObjects;
    /// <summary>
    /// 0 explosion, 1 clear, 3 landing, 4 spark, 5 big spark, 6 remove/coin, 7 splash, 9 item fly,
    /// 11 mode unlock.
    /// </summary>
    public GameObject[] GameEffects;
    /// <summary>
    /// Seconds an effect lives before it is destroyed.
    /// </summary>
    public float effectLifeTime = 5f;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void PlayGameEffect(int index, Vector3 pos, Hashtable moveArgs = null)
    {
        PlayGameEffect(index, pos, Quaternion.identity, moveArgs);
    }

    /// <summary>
    /// Spawns the effect at pos; with moveArgs it is moved by iTween.MoveTo (e.g. "position",
    /// "time").
    /// </summary>
    public void PlayGameEffect(int index, Vector3 pos, Quaternion rot, Hashtable moveArgs = null)
    {
        GameObject effect = Instantiate(GameEffects[index], pos, rot);

        if (moveArgs != null)
        {
            iTween.MoveTo(effect, moveArgs);
        }

        Destroy(effect, effectLifeTime);
    }
}
