// Stand-in for the old networking layer's behaviour base (UnityEngine.Networking.NetworkBehaviour,
// NetworkWriter, NetworkReader). Nothing is networked: the game's components only override the
// serialization hooks.
namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>Writes this behaviour's state; returns whether anything was written.</summary>
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }
}
