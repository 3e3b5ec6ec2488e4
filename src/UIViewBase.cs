/*
 * Empty abstract MonoBehaviour that UI view components can derive from.
 */
using UnityEngine;
public abstract class UIViewBase : MonoBehaviour
{

}
