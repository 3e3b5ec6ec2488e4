/*
 * Each LateUpdate, after animation has run, sets every named bone found on the fish to a pure Z
 * rotation of the given angle. SetUpdateArgs must be called before the first LateUpdate, because
 * boneNames is null until then.
 */
using UnityEngine;

public class FishPhysicAnimator : MonoBehaviour {
    string[] boneNames;
    float angle;
    Fish fish;
    public void SetUpdateArgs(string[] bones, float angle) {
        this.boneNames = bones;
        this.angle = angle;
    }

    private void LateUpdate() {
        // 更新骨骼
        foreach (var name in boneNames) {
            var bone = fish.FindMountPoint(name);
            if (bone != null) {
                bone.localRotation = Quaternion.Euler(0, 0, angle);
            }
        }
    }
    private void Start() {
        fish = GetComponent<Fish>();
    }

    private void OnEnable() {
        fish = GetComponent<Fish>();
        // While enabled, this animator takes over from FishMoveController, which is turned off
        // here and back on in OnDisable.
        fish.GetComponent<FishMoveController>().enabled = false;
        fish.anim_action = 0;
        fish.forward = 1;
    }

    private void OnDisable() {
        fish.GetComponent<FishMoveController>().enabled = true;
        fish.animator.updateMode = AnimatorUpdateMode.Normal;
    }

}
