/*
 * Each frame after the rod is initialised, pins this object to the rod tip and the rear transform
 * to the float, so both rope ends follow them.
 */
using UnityEngine;

public class ObiRopeUpdater : MonoBehaviour
{
    public Transform rear;
    public FishingRod rod;
    private float last_length;


    public float length_plus = 0.1f;

    public float length_update_field = 0.1f;

	void Start()
	{

	}

	void Update()
    {
        if (rod.isInited)
        {
            transform.position = rod.LineRodHead.position;
            rear.position = rod.LineFloatPosition;
        }

    }
}
