/*
 * Base component for objects registered with a GameMap. It unregisters itself from that map when
 * destroyed, and it finds a named transform by a depth-first search of its own hierarchy.
 */
using UnityEngine;

public class GameActor : MonoBehaviour
{
    public GameMap map;

    public virtual void OnDestroy()
    {
        if (map != null)
        {
            map.RemoveActor(this);
        }
    }

    public virtual Transform FindMountPoint(string name)
    {
        return FindMountPoint(transform, name);
    }

    public static Transform FindMountPoint(Transform parent,string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        // The parent is checked before its children, so the first match in pre-order wins. An
        // empty or null name returns null without any search.
        if (parent.gameObject.name == name)
        {
            return parent;
        }

        for (int i = 0; i < parent.childCount; i++)
        {
            var mount = FindMountPoint(parent.GetChild(i), name);
            
            if (mount != null)
            {
                return mount;
            }
        }

        return null;
    }
}
