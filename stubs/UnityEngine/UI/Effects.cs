// Stand-in for UnityEngine.UI's mesh effects: BaseMeshEffect, Shadow, VertexHelper and
// UnityEngine.UIVertex. Nothing is drawn, so no frame builds a mesh: the host builds a graphic's
// mesh on request (Host.BuildMesh), running the object's mesh effects over it as a canvas update would.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>One vertex of a UI mesh.</summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A UI mesh under construction: its vertices (four per quad) and the triangles over them
    /// (two per quad, as index triples).
    /// </summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> verts = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return verts.Count; } }

        /// <summary>Fills the list with one vertex per triangle corner (six per quad), in triangle order.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(verts[i]);
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            verts[i] = vertex;
        }

        /// <summary>Adds a quad from min to max: corners bottom-left, top-left, top-right, bottom-right, triangles 0-1-2 and 2-3-0.</summary>
        internal void AddQuad(Vector3 min, Vector3 max, Color color)
        {
            int first = verts.Count;
            verts.Add(new UIVertex { position = min, color = color });
            verts.Add(new UIVertex { position = new Vector3(min.x, max.y, min.z), color = color });
            verts.Add(new UIVertex { position = max, color = color });
            verts.Add(new UIVertex { position = new Vector3(max.x, min.y, min.z), color = color });
            indices.AddRange(new[] { first, first + 1, first + 2, first + 2, first + 3, first });
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        public override void ModifyMesh(VertexHelper vh) { }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>
        /// Builds a UI graphic's mesh as the canvas would before drawing it: the graphic's own
        /// quads, then ModifyMesh of every mesh effect on its object, in component order.
        /// </summary>
        public static UI.VertexHelper BuildMesh(UI.Graphic graphic)
        {
            var vh = new UI.VertexHelper();
            graphic.OnPopulateMesh(vh);
            foreach (UI.BaseMeshEffect effect in graphic.GetComponents<UI.BaseMeshEffect>())
            {
                effect.ModifyMesh(vh);
            }
            return vh;
        }
    }
}
