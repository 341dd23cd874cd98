// Stand-in for the Unity engine (UnityEngine.Canvas, CanvasGroup, CanvasRenderer): UI drawing settings as state only.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool ignoreParentGroups = false;
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;

        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public float GetAlpha() { return m_Color.a; }
    }
}
