// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): sprites, renderers, UI graphics, pointer events. Nothing is drawn: the state
// is kept so the host can print what the screen would show. Art is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityStub;

namespace UnityEngine
{
    /// <summary>A blank placeholder with a name and a size in pixels (100 pixels a world unit).</summary>
    public class Sprite : Object
    {
        public Rect rect;

        public static Sprite Create(string name, float width, float height)
        {
            return new Sprite { name = name, rect = new Rect(0, 0, width, height) };
        }

        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
    }

    public class Texture2D : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        private Material m_Material;

        /// <summary>Each renderer has its own material, as Unity's renderer.material gives.</summary>
        public Material material { get { return m_Material ?? (m_Material = new Material()); } }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
        public Camera worldCamera;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    public class AnimationClip : Object
    {
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        private readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public string playing;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }

        /// <summary>
        /// This stub only checks that the clip was added, records its name in playing and prints a
        /// line; nothing is animated. Unity's Animation.Play actually plays the clip on the object.
        /// </summary>
        public bool Play(string animation)
        {
            if (!clips.ContainsKey(animation)) return false;
            playing = animation;
            Engine.Print("Animation: " + name + " plays " + animation);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;

        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 delta;
        public Camera pressEventCamera;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
}
