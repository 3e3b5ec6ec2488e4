// Stand-in for the engine's rendering classes: Renderer, LineRenderer, Material, Texture,
// RenderTexture, Sprite, Camera, Light, ParticleSystem, Graphics, Screen, Gizmos, LayerMask, the
// UnityEngine.Rendering command buffers and UnityEngine.U2D sprite atlases. Nothing is drawn;
// what the game sets and reads back (materials' values, line points, a light's buffers) is held.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture() { }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
    }

    /// <summary>Holds a main texture and named float values.</summary>
    public class Material : Object
    {
        [SerializeField] private Texture m_MainTexture;
        [NonSerialized] private Dictionary<string, float> m_Floats;

        public Material() { }

        /// <summary>A copy of the source's texture and values.</summary>
        public Material(Material source)
        {
            name = source.name;
            m_MainTexture = source.m_MainTexture;
            if (source.m_Floats != null) m_Floats = new Dictionary<string, float>(source.m_Floats);
        }

        public Texture mainTexture { get { return m_MainTexture; } set { m_MainTexture = value; } }

        public void SetFloat(string name, float value)
        {
            if (m_Floats == null) m_Floats = new Dictionary<string, float>();
            m_Floats[name] = value;
        }

        /// <summary>The value last set under this name, 0 if none.</summary>
        public float GetFloat(string name)
        {
            float value;
            return m_Floats != null && m_Floats.TryGetValue(name, out value) ? value : 0;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [NonSerialized] private Material m_Instance;

        /// <summary>
        /// This renderer's own material: the first read copies the shared one, so changing it leaves
        /// other renderers alone.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = m_Material != null ? new Material(m_Material) : new Material();
                    m_Material = m_Instance;
                }
                return m_Instance;
            }
            set { m_Material = value; m_Instance = value; }
        }
    }

    /// <summary>Holds the points of the line.</summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];

        /// <summary>Setting it keeps the first points and makes new ones zero.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        /// <summary>Sets the first points, as many as both the array and positionCount hold.</summary>
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }
    }

    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera of an active object tagged "MainCamera", else the first enabled
        /// camera of an active object; null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Host.LiveObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
    }

    public sealed class Light : Behaviour
    {
        [NonSerialized] private Dictionary<LightEvent, List<CommandBuffer>> m_Buffers;

        public CommandBuffer[] GetCommandBuffers(LightEvent evt)
        {
            List<CommandBuffer> list;
            return m_Buffers != null && m_Buffers.TryGetValue(evt, out list) ? list.ToArray() : new CommandBuffer[0];
        }

        public void AddCommandBuffer(LightEvent evt, CommandBuffer buffer)
        {
            if (m_Buffers == null) m_Buffers = new Dictionary<LightEvent, List<CommandBuffer>>();
            List<CommandBuffer> list;
            if (!m_Buffers.TryGetValue(evt, out list)) m_Buffers[evt] = list = new List<CommandBuffer>();
            list.Add(buffer);
        }

        public void RemoveAllCommandBuffers()
        {
            m_Buffers = null;
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public sealed class ParticleSystem : Component
    {
        public void Play(bool withChildren) { }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    /// <summary>The size of the screen the game draws to, a portrait phone's here.</summary>
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public struct LayerMask
    {
        private static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        /// <summary>The index of the named built-in layer, -1 for an unknown name.</summary>
        public static int NameToLayer(string layerName)
        {
            return layerName == null ? -1 : Array.IndexOf(s_Names, layerName);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum LightEvent
    {
        BeforeShadowMap = 0,
        AfterShadowMap = 1,
        BeforeScreenspaceMask = 2,
        AfterScreenspaceMask = 3
    }

    public enum BuiltinRenderTextureType
    {
        CurrentActive = 1
    }

    public struct RenderTargetIdentifier
    {
        private readonly BuiltinRenderTextureType m_Type;

        public RenderTargetIdentifier(BuiltinRenderTextureType type) { m_Type = type; }
    }

    /// <summary>A list of rendering commands; the commands are never run here.</summary>
    public class CommandBuffer
    {
        public string name { get; set; }

        public void SetGlobalTexture(string name, RenderTargetIdentifier value) { }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public SpriteAtlas() { }
    }

    public static class SpriteAtlasManager
    {
        /// <summary>Raised when a sprite needs an atlas that was not loaded; no sprite asks here.</summary>
        public static event Action<string, Action<SpriteAtlas>> atlasRequested;
    }
}
