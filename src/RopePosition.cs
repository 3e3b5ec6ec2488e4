/*
 * Simulates a rope as a chain of particles and draws it with a LineRenderer. Start lays out Count
 * particles straight down, Space apart, and sizes the renderer; FixedUpdate depends on that list.
 * Each fixed step pins the first particle to railTrans and the last to this object. It then runs
 * SubStepCount passes over the interior particles and copies every position into the line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RopePosition : MonoBehaviour
{
    public LineRenderer line;
    public Transform railTrans;

    public class SpringParticle
    {
        /// <summary>
        /// Stored as a reciprocal so that acceleration is force times invMass; a mass of zero gives
        /// an infinite value here.
        /// </summary>
        public float invMass;
        public float radius;
        public Vector3 pos;
        public Vector3 velocity;
    }

    public int SubStepCount = 10;//模拟刷新频率
    public int Count = 3;//小段数
    public float Space = 1f;//小段间隔
    public float mass = 1f;//质量
    public float SpringK = 1f;//弹簧系数
    public float AirResistanceRatio = 0.1f;//空气阻力
    [Range(0f, 1f)]
    public float Damping = 0.1f;//阻力系数
    public Vector3 ExternForce = Vector3.zero;//外力

    private List<SpringParticle> particleList = new List<SpringParticle>();

    // Start is called before the first frame update
    void Start()
    {
        for (var i = 0; i < Count; i++)
        {
            var p = new SpringParticle();
            p.invMass = 1f / mass;
            p.radius = 0.5f * Space;
            p.pos = new Vector3(0, -i * Space, 0);
            p.velocity = Vector3.zero;
            particleList.Add(p);
        }

        line.positionCount = Count;
    }

    private void FixedUpdate()
    {
        // Splits one fixed step into equal slices; a 0.02 s step with SubStepCount 10 gives 0.002
        // s per pass.
        var subStepDelta = Time.fixedDeltaTime / SubStepCount;
        particleList[0].pos = railTrans.position;//可以跟随
        particleList[particleList.Count - 1].pos = transform.position;
        for (var i = 0; i < SubStepCount; i++)
        {
            // Starts at 1 and stops before the last index, because the ends are pinned.
            for (var j = 1; j < Count - 1; j++)
            {
                var currParticle = particleList[j];
                var dir = particleList[j - 1].pos - currParticle.pos;
                // Tension pulls only while a neighbour is farther than the rest length Space, so a
                // compressed segment adds zero.
                var tensileForce = SpringK * dir.normalized * Mathf.Max(0, dir.magnitude - Space);
                var dir2 = particleList[j + 1].pos - currParticle.pos;
                dir += dir2;
                tensileForce += SpringK * dir2.normalized * Mathf.Max(0, dir2.magnitude - Space);

                // dir is now prevPos + nextPos - 2 × currPos, so this step draws the particle
                // toward its neighbours' midpoint apart from its velocity.
                currParticle.pos += SpringK * dir * subStepDelta;
                var acceleration = (tensileForce + ExternForce) * currParticle.invMass;
                currParticle.velocity += acceleration * subStepDelta;

                //位移跟速度相关
                currParticle.pos += (1f - Damping) * currParticle.velocity * subStepDelta;
                //空气阻力不计算角度，单纯用绳子的部分超速度来进行阻力影响，超速就会被阻力归0
                var dragAcceleration = AirResistanceRatio * currParticle.velocity.magnitude * currParticle.velocity.magnitude *
                                          currParticle.invMass;
                // Drag grows with speed squared, and MoveTowards stops at zero, so drag can slow
                // the velocity but never reverse it.
                currParticle.velocity = Vector3.MoveTowards(currParticle.velocity, Vector3.zero,
                    dragAcceleration * subStepDelta);
            }
        }
        

        //更新显示
        for (var i = 0; i < Count; i++)
        {
            line.SetPosition(i, particleList[i].pos);
        }
    }

    private void OnDrawGizmos()
    {
        // Returns until Start has filled the list, for example in edit mode where the list is
        // still empty.
        if (particleList == null || particleList.Count != Count)
        {
            return;
        }

        Gizmos.color = Color.blue;
        for (var i = 1; i < Count; i++)
        {
            var p1 = particleList[i - 1];
            var p2 = particleList[i];
            Debug.DrawLine(p1.pos, p2.pos);
        }
    }
}
