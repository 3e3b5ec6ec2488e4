using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishingFloat : MonoBehaviour {
    public enum EAnimState {
        IdleStart = 0,
        Idle = 1,
        Eat = 2,
        Struggle = 3,
    }
    public string prefab_name;
    public GameObject model;
    public Vector3 floatOffset;
    [SerializeField]
    Vector3 hookOffset;
    public Vector3 hookPosition { get { return transform.TransformPoint(hookOffset); } }

    public enum ETriggerAnim {
        Escape,
        Bite,
        biting,
    }


    public void TriggerAnim(ETriggerAnim anim) {
        switch (anim) {
            case ETriggerAnim.Bite:
                animator.SetTrigger("bite");
                break;
            case ETriggerAnim.Escape:
                animator.SetTrigger("escape");
                break;
            case ETriggerAnim.biting:
                animator.SetTrigger("biting");
                break;
            default:
                break;
        }
    }

    string GetSkinModel(FishingRod rod) {
        var prop = CacheMgr.Instance.bagCache.GetProp(rod.floatItemInfo.skin_index);
        if (prop != null) {
            return Data.GetItem(prop.config_id).arg4[0];
        }
        return prefab_name;
    }
    public EAnimState state;
    Animator animator;
    public void Init(FishingRod rod) {
        if (model != null) {
            Destroy(model);
        }
        var res = ResourceMgr.LoadRes<GameObject>(GetSkinModel(rod));
        if (!res) {
            Debug.LogError("无效的鱼漂皮肤 " + GetSkinModel(rod));
            return;
        }
        model = Instantiate(res, transform);
        animator = model.GetComponent<Animator>();
        model.transform.localPosition = floatOffset;
    }
    private void Start() {
        startPos = transform.position;
        startRotation = transform.localEulerAngles;
    }

    public Vector3 startPos;
    public Vector3 startRotation;

    List<Vector3> _path = new List<Vector3>();
    public float sample_rate = 0.3f;
    public int sample_count = 10;
    public float decimation = 0.1f;

    AnimationCurve _animationCurve;
    float _speed;
    float _length;
    float _sum_length;
    Action _onMoveFinish;

    private void Update() {
        if (animator != null) {
            animator.SetInteger("state", (int)state);
        }

        if (_path.Count > 0) {
            var pos = transform.position;
            var forward = transform.forward;
            var rate = _length / _sum_length;
            var step = _speed * _animationCurve.Evaluate(rate) * Time.deltaTime;
            _length += step;
            bool finished = MoveWithPath(ref pos, ref forward, _path, step);
            transform.position = pos;
            transform.up = -forward;
            if (finished) {
                _onMoveFinish();
            }
        }
    }

    public void Shoot(Vector3[] path, AnimationCurve animationCurve, float speed, Action onMoveFinish) {
        _path.Clear();
        _path.AddRange(path);
        _path = FishMoveController.Ramer_Douglas_Peucker(FishMoveController.SampleBezier(_path, sample_rate, sample_count, true, 2), decimation);
        _animationCurve = animationCurve;
        _speed = speed;
        _length = 0;
        _sum_length = 0;
        _onMoveFinish = onMoveFinish;

        float sum_length = (_path[0] - transform.position).magnitude;
        for (int i = 1; i < _path.Count; i++) {
            sum_length += (_path[i] - _path[i - 1]).magnitude;
        }
        _sum_length = sum_length;
    }

    public static bool MoveWithPath(ref Vector3 currentPos, ref Vector3 forward, List<Vector3> path, float deltaPos) {
        if (path.Count == 0) {
            return true;
        }
        while (deltaPos > 0) {
            Vector3 toVect = path[0] - currentPos;
            float toDist = toVect.magnitude;
            if (toDist > 0.0001f) {
                forward = toVect.normalized;
            }
            if (toDist > deltaPos) {
                currentPos += toVect.normalized * deltaPos;
                return false;
            }
            deltaPos -= toDist;
            currentPos += toVect;
            path.RemoveAt(0);
            if (path.Count == 0) {
#if UNITY_EDITOR
                Debug.DrawRay(currentPos, Vector3.up, Color.white, 2);
#endif
                return true;
            }
        }
#if UNITY_EDITOR
        var p = currentPos;
        foreach (var _p in path) {
            Debug.DrawLine(p, _p, Color.green, 2);
            p = _p;
        }
        Debug.DrawRay(currentPos, Vector3.up, Color.white, 2);
#endif
        return false;
    }
}
