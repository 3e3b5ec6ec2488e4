/*
 * Reeled-up state. On entry a tween pulls the fish to the hook position and turns it to face the
 * hook. The fish is hidden when that tween completes, and the float model is hidden. Every tick
 * OnExec eases the fish's local rotation toward targetEular and keeps anim_action at 1, always
 * returning Running.
 */
using BT2;
using DG;
using DG.Tweening;
using UnityEngine;

public class Node_StateFishGetUp : Node_StateFishBase
{    
    private const string editor_name = "AI/鱼/钓起状态";
    /// <summary>
    /// Euler angles, in degrees, of the local rotation the fish settles toward.
    /// </summary>
    public Vector3 targetEular;

    FishMoveController fishController;
    Fish fish;

    [EditorName("出水高度")]
    public float offset_y;

    [EditorName("向上移动曲线")]
    public Ease up_ease;

    [EditorName("向上移动时长")]
    public float up_duration;

    public Ease center_ease;

    /// <summary>
    /// Fraction factor per second for the rotation slerp; see OnExec.
    /// </summary>
    public float lerpSpeed = 3;

    /// <summary>
    /// Seconds the DOMove to the hook position takes.
    /// </summary>
    public float center_duration;

    /// <summary>
    /// Seconds the DOLookAt toward the hook takes.
    /// </summary>
    public float center_lookat_duration=0.1f;

    public Vector3 toCameraOffset;

    [EditorName("向相机移动时长")]
    public float moveToCameraDuration;

    [EditorName("向相机移动曲线")]
    public Ease toCameraEase;

    public bool moveToCamera;

    public override string Description
    {
        get
        {
            return "被鱼竿拉起";
        }
    }

    public override void ResetState()
    {
        base.ResetState();
        fish = rootNode.userObject as Fish;
        fishController = fish.GetComponent<FishMoveController>();
    }

    public override void on_enter()
    {
        base.on_enter();

        // The hook position is read once here, so the tween aims at where the hook is at entry,
        // not where it moves later.
        var tween = fish.transform.DOMove(Player.Instance.rod.FishHookPosition, center_duration, false).SetEase(center_ease);
        fish.transform.DOLookAt(Player.Instance.rod.FishHookPosition, center_lookat_duration);
        tween.onComplete += () =>
        {
            fish.gameObject.SetActive(false);
        };

        Player.Instance.rod.ShowFloatModel(false);
    }

 

    protected override EResult OnExec(float deltaTime)
    {
        // Slerp by lerpSpeed*Time.deltaTime closes a share of the remaining turn each frame: with
        // lerpSpeed 3 and a 0.02 s frame, 6% per frame, so it slows as it nears targetEular. It
        // uses Time.deltaTime, not the deltaTime argument.
        fish.transform.localRotation = Quaternion.Slerp(fish.transform.localRotation, Quaternion.Euler(targetEular), lerpSpeed * Time.deltaTime);
        fish.anim_action = 1;

        return EResult.Running;
    }
}
