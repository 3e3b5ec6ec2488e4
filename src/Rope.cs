/*
 * Simulates a fishing line as a chain of particles between the float and the rod tip, and draws it
 * with a LineRenderer. Each LateUpdate moves this object to the rod head and the float to its
 * position, and resizes the chain to the current distance plus length_plus. It then pins the first
 * particle to the float and the last to the tip, and advances a position-based solver in fixed
 * steps, carrying leftover time over to the next frame. BreakLine drops the distance constraint at
 * one index, tweens SpringK down, and draws the two pieces on separate renderers until ResetState.
 * Init needs Start to have run first, because Start creates the second renderer.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钓鱼竿使用的绳子，模拟胡克定律.
/// </summary>
public class Rope : MonoBehaviour
{
    public class SpringParticle
    {
        /// <summary>
        /// Inverse mass. PDBStep sets it to 0 for the two end particles, so gravity, buoyancy and
        /// constraint corrections leave them in place.
        /// </summary>
        public float invMass;
        public Vector3 pos;
        public Vector3 velocity;

        /// <summary>
        /// Predicted position for the current solver step. The constraint pass adjusts it, and the
        /// final pass turns it into pos and velocity.
        /// </summary>
        public Vector3 pos0;
        /// <summary>
        /// Per-step copy of SpringK; it scales how much of each distance error is corrected.
        /// </summary>
        public float k;
        /// <summary>
        /// PDBStepOnce uses particle i's dist as the rest length between particles i-1 and i.
        /// ChangeLength sets it to Space, or to the shorter remainder for the last segment.
        /// </summary>
        public float dist;       // 和下一个粒子的固定距离，主要用在断线时.
    }

    public float stepSize = 0.01f;			// 粒子运动步长(修改此参数使得绳子长度在固定长度下粒子数量动态平滑变化).(单位米)

    #region 胡克定律，弹簧自由弯曲参数
    /// <summary>
    /// Used only for the initial particle count in Start; ChangeLength resizes the list after that.
    /// </summary>
    public int Count = 3;					// 粒子数量(单位个数)
    /// <summary>
    /// Maximum segment length in ChangeLength, and rest length for the spring force in StepOnce.
    /// </summary>
    public float Space = 1;					// 粒子之间的应该保持的间隔.(单位米)
    public float SpringK = 1;				// 弹性系数 fk = -k(length - space)
    #endregion

    public float float_force;                // 粒子在水里受到的浮力.
    public LineRenderer line;
    LineRenderer lineBreakRender;                // 断线
    public Transform railTrans;              // 浮标

    public float AirResistanceRatio = 0.1f;     // 空气阻力系数 fd = v*v*α
    public float WaterResistanceRatio = 0.9f;     // 水里阻力系数 ... 
    [Range(0.0f, 1.0f)]
    public float Damping = 0.1f;            // 阻尼降低粒子每步运动速度，控制最终静止时间([0,1]，0 表示一直运动)
    public float mass = 1;                  // 每个粒子的质量
    public Vector3 ExternForce = Vector3.zero;       // 作用到粒子上的外力，只有重力

    List<SpringParticle> particleList = new List<SpringParticle>();

    public FishingRod rod;    // 所属的钓鱼竿.

    public float sampleRate;            // 最终显示的采样线的采样长度.(<=0时不采样)
    public int sampleCount;             // 最终显示的采样线的总采样点采样点上线.
    public float decimation;         // RDP中设定的最大偏差值.(<=0)时不压缩.

    public bool draw_particle;       // 可视化显示物理计算.
    public bool draw_points;         // 绘制点，可视化性能优化使用
    public bool draw_besizer;       // 是否使用贝塞尔曲线绘制.

    public float length_plus;       // 钓鱼线释放长度的长度.

    public bool breakLine;          // 断线点.

    [HideInInspector]
    public int breakline_posIndex;  // 断线点的索引.

    public AnimationCurve kchangeCurve;
    public float breakK = 0.1f;
    public float kduration = 0.2f;

    /// <summary>
    /// ChangeLength scales the requested length by this factor before building segments.
    /// </summary>
    public float length_factor = 1;


    public System.Action onLineBreak;

    // 获取当前装备鱼线的信息
    string GetSkin()
    {
        // Looks up the bag prop at the rod's line skin index and returns the first arg4 entry of
        // its item; with no such prop it returns an empty string.
        var lineInfo = CacheMgr.Instance.bagCache.GetProp(rod.lineItemInfo.skin_index);
        if(lineInfo != null)
        {
            // 鱼线皮肤资源
            return Data.GetItem(lineInfo.config_id).arg4[0];
        }

        return "";
    }


    public void Init(FishingRod rod)
    {
        this.rod = rod;
        // 设置皮肤
        line.material.mainTexture = ResourceMgr.LoadRes<Texture>(GetSkin());
        // Both renderers share one texture so the broken piece looks like the rest of the line.
        // lineBreakRender only exists after Start, so Init relies on Start having run.
        lineBreakRender.material.mainTexture = line.material.mainTexture;
    }

    public void BreakLine(int posIndex)
    {
        breakLine = true;

        breakline_posIndex = posIndex;
        lineBreakRender.gameObject.SetActive(true);

        // SpringK from before the break is kept so ResetState can restore it.
        lastK = SpringK;

        // SpringK eases to breakK over kduration along kchangeCurve. This weakens the correction
        // in every constraint while the line is broken.
        kTween = DOTween.To(() => SpringK, (v) =>
        {
            SpringK = v;
        }, breakK, kduration).SetEase(kchangeCurve);

        // Listeners are notified only after the state and the tween are set up.
        onLineBreak?.Invoke();
    }

    public void ResetState()
    {
        breakLine = false;
        breakline_posIndex = 0;
        // Killing the tween first stops it from overwriting the restored SpringK.
        kTween?.Kill();
        SpringK = lastK;

        lineBreakRender.gameObject.SetActive(false);
    }

    void Start()
    {
        // 以 railTrans 为中心， 构造粒子组.
        for (int i = 0; i < Count; ++i)
        {
            SpringParticle particle = new SpringParticle();
            particle.invMass = 1 / mass;
            // Particles start at rest in a vertical column, Space apart, below the origin.
            particle.pos = new Vector3(0, -i * Space, 0);
            particle.velocity = Vector3.zero;
            particleList.Add(particle);
        }

        // 断线的线条.
        lineBreakRender = Instantiate(line.gameObject, line.transform.parent).GetComponent<LineRenderer>();
        lineBreakRender.gameObject.SetActive(false);

        lastK = SpringK;
        lastSpace = Space;
    }


    /// <summary>
    /// 调整绳子长度.
    /// 注意到的问题：如果参数x小于初始的space，会缩小绳子的总长，问题随后修改space解决.
    /// 新问题：如果修改space，那么之前构造的每个绳子的space将不一样.
    /// </summary>
    /// <param name="length"></param>
    public void ChangeLength(float length)
    {
        // 实际的还应该加上浮标的半径.
        length *= length_factor;

        // Starting at index 1, each particle gets a segment of Space until the remainder is
        // shorter; that remainder becomes the last dist, and index 0 keeps its own. Example with
        // Space 1 and length 2.5: particles 1 and 2 get 1, particle 3 gets 0.5, and the list is
        // cut to four.
        int i = 1;
        float accumulateDist = 0;
        while (accumulateDist < length)
        {
            SpringParticle particle = null;
            // Adds particles one at a time, at the last particle's position with zero velocity,
            // until index i exists.
            while (i >= particleList.Count)
            {
                particle = new SpringParticle();
                particle.invMass = 1 / mass;
                particle.pos = particleList[particleList.Count - 1].pos;  // 新增加的从上一个新粒子出发初始化状态.
                particle.velocity = Vector3.zero;

                particleList.Add(particle);
            }
            particle = particleList[i++];

            float d = length - accumulateDist;
            if (d >= Space)
            {
                particle.dist = Space;
                accumulateDist += Space;
            }
            else
            {
                particle.dist = d;
                break;
            }
        }

        // clear
        if (particleList.Count > i)
        {
            // Drops particles beyond the last segment, so a shorter line loses its tail particles.
            particleList.RemoveRange(i, particleList.Count - i);
        }
    }


    /// <summary>
    /// 步进若干时间.
    /// </summary>
    /// <param name="deltaTime"></param>
    void Step(float deltaTime)
    {
        float stepSize = this.stepSize;
        // Runs whole steps and then one remainder step, e.g. 0.025 s with stepSize 0.01 gives two
        // steps of 0.01 and one of 0.005.
        int stepCount = (int)(deltaTime / stepSize);
        for (int i = 0; i < stepCount; ++i)
        {
            StepOnce(stepSize);
        }
        StepOnce(deltaTime - stepSize * stepCount);
    }

    /// <summary>
    /// 真正执行的步进.
    /// </summary>
    /// <param name="dt"></param>
    void StepOnce(float dt)
    {
        for (int i = 1; i < particleList.Count - 1; ++i)     // 除了鱼竿位置开始的那个粒子和浮标的粒子外，其他粒子计算受到的重力，
        {
            SpringParticle particle = particleList[i];

            Vector3 direction = particleList[i - 1].pos - particle.pos;      // 方向1
            // The spring pulls only when a segment is longer than Space; Max(…, 0) means
            // compressed segments exert no force.
            Vector3 f = SpringK * direction.normalized * Mathf.Max(direction.magnitude - Space, 0);
            if (i < particleList.Count - 1)
            {
                direction = particleList[i + 1].pos - particle.pos;      // 方向2
                f += SpringK * direction.normalized * Mathf.Max(direction.magnitude - Space, 0);
            }

            Vector3 deltaV = (f + ExternForce) * particle.invMass;                  // a = F / m

            particle.velocity += deltaV * dt;                                       // 加速度乘以时间
            // Damping scales the position change, not the stored velocity.
            particle.pos += (1 - Damping) * particle.velocity * dt;                       // 运动.
        }

        // 模拟粒子间阻力，摩擦效果
        for (int i = 1; i < particleList.Count - 1; ++i)
        {
            SpringParticle particle = particleList[i];

            // Quadratic drag of v²·AirResistanceRatio·invMass. MoveTowards caps the change at the
            // velocity itself, so drag slows a particle but never reverses it.
            float f = AirResistanceRatio * particle.velocity.magnitude * particle.velocity.magnitude * particle.invMass;
            particle.velocity = Vector3.MoveTowards(particle.velocity, Vector3.zero, f * dt);
        }
    }


    /// <summary>
    /// 使用PDB模拟，比弹簧模拟更稳定.
    /// </summary>
    /// <param name="deltaTime"></param>
    void PDBStep(float deltaTime)
    {
        // 修正容错，因为摄像机位置仅仅在mono的update和lateupdate里面改变，所以才需要每次更新粒子模拟累加帧时间.
        for (int i = 0; i < particleList.Count; ++i)
        {
            particleList[i].invMass = 1 / mass;
            particleList[i].k = SpringK;

            // The ends are pinned again on every call, because ChangeLength can change which
            // particle is last.
            if (i == 0 || i == particleList.Count - 1)
            {
                particleList[i].invMass = 0;
            }
        }
        // Time left over from the previous frame is added in. For example, 0.033 s with stepSize
        // 0.01 runs three steps and keeps 0.003 s for the next frame.
        deltaTime += leftDeltaTime;
        var stepSize = this.stepSize;
        var stepCount = (int)(deltaTime / stepSize);
        for (int i = 0; i < stepCount; ++i)
        {
            PDBStepOnce(stepSize);
        }
        leftDeltaTime = deltaTime - stepSize * stepCount;
    }

    /// <summary>
    /// 真正执行一次PDB步进.
    /// </summary>
    /// <param name="deltaTime"></param>
    void PDBStepOnce(float deltaTime)
    {
        //1、力学预测
        // 作用的重力
        for (int i = 0; i < particleList.Count; ++i)
        {
            particleList[i].velocity += ExternForce * particleList[i].invMass * deltaTime;
        }

        // 浮力
        for (int i = 0; i < particleList.Count; ++i)
        {
            SpringParticle particle = particleList[i];

            // dis is the depth below the water surface sampled at the particle. Only submerged
            // particles get an upward push that grows with depth, e.g. 0.5 deep with float_force
            // 10 adds 5·dt·invMass.
            float dis = GameMap.Instance.GetWaterPos(particle.pos).y - particle.pos.y;
            if (dis > 0)
            {
                particle.velocity += Vector3.up * float_force * dis * deltaTime * particle.invMass;
            }
        }

        // 空气 / 水阻力
        for (int i = 0; i < particleList.Count; ++i)
        {
            SpringParticle particle = particleList[i];

            particle.velocity *= (1 - Damping);     // 速度阻尼.

            bool isAir = true;
            Vector3 waterPos = GameMap.Instance.GetWaterPos(particle.pos);
            if (particle.pos.y < waterPos.y)                // 在水中.
            {
                isAir = false;
            }

            // Water or air drag is chosen per particle by comparing its height with the water
            // surface. It is applied after the velocity has been scaled by (1 - Damping).
            float f = (isAir ? AirResistanceRatio : WaterResistanceRatio) * particle.velocity.magnitude * particle.velocity.magnitude * particle.invMass * deltaTime;
            particle.velocity = Vector3.MoveTowards(particle.velocity, Vector3.zero, f);
        }


        // 2. 预测完成，某些点更新了速度和力(另一方面，有些点仅仅有位置，现在还没有速度，例如某些新创建的点)
        // 先把新的力应用点一些点，计算（局部）位置.
        for (int i = 0; i < particleList.Count; ++i)
        {
            // Prediction step: each particle's next position from its current velocity.
            particleList[i].pos0 = particleList[i].pos + particleList[i].velocity * deltaTime;
        }

        // 然后限制位姿.
        // 迭代，这里只进行了一次，相当于半隐式求解器（如果求解线性方程组，可以选择arap中的一些方程组求解器.）
        for (int i = 1; i < particleList.Count; ++i)
        {
            SpringParticle lastParticle = particleList[i - 1];
            SpringParticle particle = particleList[i];

            // Each adjacent pair is pulled toward dist apart in one forward sweep. The correction
            // is split by inverse mass and scaled by k, so a pinned end (invMass 0) stays put and
            // its neighbour takes the whole move.
            float dis = Vector3.Distance(lastParticle.pos0, particle.pos0);     // pos0作用力之后
            if (dis != 0)
            {
                // At breakline_posIndex the constraint is skipped, so the chain separates between
                // that particle and the one before it.
                if (!breakLine || i != breakline_posIndex)
                {
                    // 延线方向修正.
                    Vector3 direction = (lastParticle.pos0 - particle.pos0) / dis;
                    Vector3 dd1 = -(lastParticle.invMass / (lastParticle.invMass + particle.invMass)) * (dis - particle.dist) * direction;
                    Vector3 dd2 = (particle.invMass / (lastParticle.invMass + particle.invMass)) * (dis - particle.dist) * direction;

                    lastParticle.pos0 += dd1 * particle.k;
                    particle.pos0 += dd2 * particle.k;
                }
            }
        }
        // 更新真正的速度和位置.
        for (int i = 1; i < particleList.Count - 1; ++i)
        {
            SpringParticle particle = particleList[i];
            particle.velocity = (particle.pos0 - particle.pos) / deltaTime;
            particle.pos = particle.pos0;
        }
    }

    /// <summary>
    /// Simulation time that PDBStep carries from one frame to the next.
    /// </summary>
    float leftDeltaTime = 0;
    void LateUpdate()
    {
        // Nothing runs until the rod reports isInited.
        if (!rod.isInited)
        {
            return;
        }
        transform.position = rod.LineRodHead.position;      // line 物体节点放置在鱼竿头

        railTrans.position = rod.LineFloatPosition;

        // The length is rebuilt only while the line is intact. After a break the particle count
        // stays fixed, so breakline_posIndex keeps pointing at the same particle.
        if (!breakLine)
        {
            float len = Vector3.Distance(this.transform.position, railTrans.position) + length_plus;
            ChangeLength(len);
        }
        // 物理模拟，最终位置信息修改
        particleList[0].pos = railTrans.position;
        particleList[particleList.Count - 1].pos = this.transform.position;     // 最后一个点设置为鱼竿头
        // The ends are set before stepping so the solver starts from the current float and rod tip
        // positions.
        PDBStep(Time.deltaTime);

        if (!breakLine)
        {
            List<Vector3> listPos = new List<Vector3>();
            foreach (var particle in particleList)
            {
                listPos.Add(particle.pos);
            }
            // The intact line is sampled along a Bézier curve only, without RDP decimation.
            listPos = FishMoveController.SampleBezier(listPos, sampleRate, sampleCount, false);
            line.positionCount = listPos.Count;
            line.SetPositions(listPos.ToArray());
        }
        else
        {
            // 分成两段，方便更改两个线条的uv信息.
            List<Vector3> listPos1 = new List<Vector3>();
            List<Vector3> listPos2 = new List<Vector3>();
            for (int i = 0; i < particleList.Count; ++i)
            {
                var particle = particleList[i];
                // Particles below breakline_posIndex, starting from the float, go to line; the
                // rest, up to the rod tip, go to lineBreakRender.
                if (i < breakline_posIndex)
                {
                    listPos1.Add(particle.pos);
                }
                else
                {
                    listPos2.Add(particle.pos);
                }
            }

            // 贝塞尔曲线采样
            listPos1 = FishMoveController.SampleBezier(listPos1, sampleRate, sampleCount, false);
            // Each piece is Bézier-sampled and then reduced with Ramer-Douglas-Peucker using
            // decimation.
            listPos1 = FishMoveController.Ramer_Douglas_Peucker(listPos1, decimation);

            // 当前己方的.
            line.positionCount = listPos1.Count;
            line.SetPositions(listPos1.ToArray());

            listPos2 = FishMoveController.SampleBezier(listPos2, sampleRate, sampleCount, false);
            listPos2 = FishMoveController.Ramer_Douglas_Peucker(listPos2, decimation);

            // 另外那段.
            lineBreakRender.positionCount = listPos2.Count;
            lineBreakRender.SetPositions(listPos2.ToArray());
        }
    }

    /// <summary>
    /// lastK holds SpringK from Start or from the latest BreakLine; lastSpace is only stored in
    /// Start.
    /// </summary>
    private float lastK, lastSpace;
    private Tweener kTween;
}
