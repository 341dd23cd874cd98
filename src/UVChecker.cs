using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Collects meshes with any UV outside 0–1 and outlines their renderer bounds in red.
/// </summary>
public class UVChecker : MonoBehaviour
{
    List<MeshRenderer> _highlightRenderers = new List<MeshRenderer>();
    void Start()
    {
        var meshFilters = FindObjectsOfType<MeshFilter>();

        for (int i = 0; i < meshFilters.Length; i++)
        {
            // sharedMesh is read so the mesh asset is not copied, as .mesh would do; a filter
            // with no mesh has no UVs to check.
            if (meshFilters[i].sharedMesh == null) continue;
            Vector2[] currUVs = meshFilters[i].sharedMesh.uv;

            for (int j = 0; j < currUVs.Length; j++)
            {
                if (currUVs[j].x < 0.0f || currUVs[j].x > 1.0f || currUVs[j].y < 0.0f || currUVs[j].y > 1.0f)
                {
                    _highlightRenderers.Add(meshFilters[i].GetComponent<MeshRenderer>());
                    // One bad UV is enough, so each mesh is listed only once.
                    break;
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        // The list is only filled in Start, so there is nothing to draw outside play mode.
        if (!Application.isPlaying)
        {
            return;
        }

        for (int i = 0; i < _highlightRenderers.Count; i++)
        {
            Bounds currBounds = _highlightRenderers[i].bounds;
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(currBounds.center, currBounds.size);
        }
    }
}
