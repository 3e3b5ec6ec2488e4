// Stand-in for UnityEngine.UI's mesh effects: BaseMeshEffect, Shadow, VertexHelper and
// UnityEngine.UIVertex. No mesh is ever built here (nothing is drawn), so ModifyMesh is only called
// by whoever hands it a VertexHelper.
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
