/*
 * Struggle state for a hooked fish. It turns off the move controller and drives the transform
 * directly. The fish first swims out to a point radius[size] ahead of the hook, then circles the
 * hook at angleSpeed[size] degrees per second. A splash effect follows the fish on the water
 * surface and a looping sound plays. Leaving gives control back to the controller, and Clear
 * destroys the effect.
 */
using BT2;
using DG;
using UnityEngine;

public class Node_StateFishStruggle : Node_StateFishBase
{    
    private const string editor_name = "AI/鱼/挣扎状态";
    FishMoveController fishController;
    Fish fish;

    /// <summary>
    /// Splash prefabs indexed by fish.data.size; every size in use needs an entry, and the same
    /// holds for radius and angleSpeed.
    /// </summary>
    public GameObject[] fxWaterPrefab;

    /// <summary>
    /// Not read by this state.
    /// </summary>
    public float blendYTime=0.5f;
    /// <summary>
    /// Made once per node instance and reused on later entries; on_leave only deactivates it.
    /// </summary>
    GameObject fx;

    /// <summary>
    /// Circle radius per fish size, measured from the hook.
    /// </summary>
    public float[] radius;


    /// <summary>
    /// Degrees per second around the hook, per fish size.
    /// </summary>
    public float[] angleSpeed;
    /// <summary>
    /// Units per second during the ToCircle step.
    /// </summary>
    public float toCircleSpeed;

    public AudioClip sound;

    enum EAnimStep
    {
        ToCircle,
        AroundCircle,
        /// <summary>
        /// No motion is implemented for this step; OnExec only keeps the effect in place.
        /// </summary>
        ToCenter,

    }

    EAnimStep step;

    Vector3 targetPos;

    public override string Description
    {
        get
        {
            return "";
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
    }

    public override void Clear()
    {
        base.Clear();
        if (fx != null)
        {
            GameObject.Destroy(fx);
        }
    }

    public override void on_enter()
    {
        base.on_enter();
        fish.anim_action = 0;

        // The controller is disabled so it does not fight the direct transform writes in OnExec.
        fishController.enabled = false;

        if (fx == null)
        {
            this.fx = GameObject.Instantiate(fxWaterPrefab[fish.data.size]);
        }
        fx.SetActive(true);
        step = EAnimStep.ToCircle;

        fish.audioSource.clip = sound;
        fish.audioSource.loop = true;
        fish.audioSource.Play();

        // Unparenting makes the position writes below act in world space.
        fish.transform.parent = null;

        Vector3 origin = Player.Instance.rod.FishHookPosition;

        // The circle point lies along the fish's current facing, so the fish keeps its heading
        // while moving out.
        targetPos = origin + fish.transform.forward * radius[fish.data.size];

        // The height is kept at the fish's start height rather than the hook's.
        targetPos.y = fish.startPos.y;
    }

    public override void on_leave()
    {
        base.on_leave();
        fish.audioSource.Stop();
        fishController.enabled = true;
        fish.anim_action = 0;
        // fx must exist here; on_enter always creates it first.
        fx.SetActive(false);
    }

    protected override EResult OnExec(float deltaTime)
    {
        Vector3 origin = Player.Instance.rod.FishHookPosition;

        switch (step)
        {
            case EAnimStep.ToCircle:
                // MoveTowards lands exactly on targetPos when within one step, so the equality
                // check below is reached.
                fish.transform.position = Vector3.MoveTowards(fish.transform.position, targetPos, toCircleSpeed * Time.deltaTime);
                if (fish.transform.position == targetPos)
                {
                    step = EAnimStep.AroundCircle;
                }
                break;
            case EAnimStep.AroundCircle:
                {
                    // Putting the centre at the fish's height keeps the orbit flat.
                    origin.y = fish.transform.position.y;
                    //获得以原点旋转的夹角
                    Vector3 offset = fish.transform.position - origin;
                    // Rotating the offset about the up axis by angleSpeed*dt orbits the hook. With
                    // radius 2 and angleSpeed 90, the fish covers a quarter circle, about 3.1
                    // units, per second.
                    offset = Quaternion.Euler(0, angleSpeed[fish.data.size] * Time.deltaTime, 0) * offset;

                    Vector3 resultPos = origin + offset;

                    Vector3 forward = resultPos - fish.transform.position;
                    // The facing turns toward the motion at most fishController.rotationSpeed
                    // radians per second, so it can lag behind the orbit.
                    fish.transform.forward = Vector3.RotateTowards(fish.transform.forward, forward, fishController.rotationSpeed * Time.deltaTime, 0);

                    fish.transform.position = resultPos;

                    fish.forward = 1;
                }
                break;
            case EAnimStep.ToCenter:
                break;
            default:
                break;
        }

        Vector3 fxPos = fish.transform.position;
        // The effect is snapped to the water surface below the fish through GameMap.GetWaterPos.
        fxPos = GameMap.Instance.GetWaterPos(fxPos);
        fx.transform.position = fxPos;
        return EResult.Running;
    }
}
