using UnityEngine;

/**
 * \brief A progress indicator that is layered on top of the eye pointer.
 * 
 * The material's alpha cutoff is driven by the current progress.
 */
public class OVRProgressIndicator : MonoBehaviour
{
    public MeshRenderer         progressImage;
    [Range(0, 1)]
    public float                currentProgress = 0.7f;

    void Awake()
    {
        progressImage.sortingOrder = 150;
    }

    void Update()
    {
        // Cutoff is the inverse of progress: 0.7 gives 0.3. Setting it on the shared material
        // changes every renderer that uses it.
        progressImage.sharedMaterial.SetFloat("_AlphaCutoff", 1.0f - currentProgress);
    }
}
