// Stand-in for UnityEngine.AI's NavMesh queries. There is no baked navigation mesh: every point is
// on it, and a path is the straight line between its ends.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return m_Corners; } internal set { m_Corners = value; } }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Finds the asked point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        /// <summary>Gives the straight path from the source to the target.</summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
