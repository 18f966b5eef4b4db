// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer (Unity UI core in UnityEngine): property holders.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        // A screen-space root canvas covers the screen.
        internal override void OnEngineAttach()
        {
            if (renderMode != RenderMode.WorldSpace && transform is RectTransform rt && transform.parent == null)
                rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        }

        public static event Action willRenderCanvases;
        internal static void RaiseWillRender() { Action a = willRenderCanvases; if (a != null) a(); }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;

        public void SetColor(Color color) { m_Color = color; }
    }
}
