using UnityEngine;

/// <summary>
/// Turns the camera toward the target each frame and restores its starting rotation when destroyed.
/// </summary>
internal class CameraFollow : MonoBehaviour
{
    public Transform target;
    Vector3 startPos;
    Vector3 startEuler;
    // Start is called before the first frame update
    void Start()
    {
        this.startPos = this.transform.position;
        this.startEuler = this.transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        this.transform.LookAt(target);
    }

    /// <summary>
    /// Only the rotation is restored; startPos is recorded but never reapplied.
    /// </summary>
    private void OnDestroy()
    {
        this.transform.eulerAngles = startEuler;
    }
}
