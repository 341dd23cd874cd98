/*
 * Declares an empty component with no fields or behavior.
 */
using UnityEngine;
using Quadavik;

class CameraExample : MonoBehaviour
{
}
