/*
 * A fish actor driven by two behavior trees. The main AI tree is cloned from aiIndex at Start and
 * ticked every frame. An optional skill action starts through RunAction and is dropped once it
 * finishes. Both trees get the fish as userObject, so their nodes can call the rod queries here.
 * Init must set the item id before data, item_data or hold_press_time are read.
 */
using UnityEngine;
using BT2;

public class Fish : GameActor
{
	public enum EAnimTrigger
	{
		bite,
		escape,
		found,
	}

	public int id;
	public int aiIndex;
	public Vector3 startPos;
	public Quaternion startDir;
	[HideInInspector]
	public Node_Root ai;
	public float speed = 3.0f;
	public float angleSpeed = 1.0f;
	public float escape_time = 3.0f;

	public AudioSource audioSource;

	Node_SkillRoot action;

	#region AnimatorData
	public int anim_action = 0;
	public float forward = 0;
	#endregion

	public table_item item_data
	{
		get
		{
			return Data.GetItem(id);
		}
	}

	public table_fish data
	{
		get
		{
			// id is an item id; the item's sub_id selects the fish row, so the item must exist.
			return Data.GetFish(Data.GetItem(id).sub_id);
		}
	}

	public float check_radius;

	public Animator animator;

	public float hold_press_time
	{
		get
		{
			// Sum of the fish's base time, a per-quality extra indexed by item quality, and a
			// bonus for glowing fish; for example, time_suffer 2, quality entry 1.5 and light
			// bonus 0.5 give 4.
			float pt = data.time_suffer + Data.constant.fish_quality_suffer_time[item_data.quality];
			if (data.twinkle != 0)
			{
				pt += Data.constant.light_fish_suffer_time;
			}
			return pt;
		}
	}

	public void Play(EAnimTrigger trigger)
	{
		switch (trigger)
		{
		case EAnimTrigger.bite:
			animator.SetTrigger("bite");
			break;
		case EAnimTrigger.escape:
			animator.SetTrigger("escape");
			break;
		case EAnimTrigger.found:
			animator.SetTrigger("found");
			break;
		}
	}

	public void SetMaskWeights(float weights)
	{
		// Layer 1 is the animator's second layer; weights sets how strongly it blends over the
		// base layer.
		animator.SetLayerWeight(1, weights);
	}

	/// <summary>
	/// 判断鱼是否正在做技能
	/// </summary>
	public bool isDoing
	{
		get
		{
			return action != null;
		}
	}

	/// <summary>
	/// 判断鱼竿有没有被收起
	/// </summary>
	public bool isRodPushed()
	{
		return Player.Instance.rod.isPushed;
	}

	/// <summary>
	/// 判断鱼竿有没有被收起且没被咬住
	/// </summary>
	public bool hasFreeFood()
	{
		if (Player.Instance.rod.isPushed && Player.Instance.rod.owner == null && !Player.Instance.rod.isLineBreak)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// 判断收起鱼竿的诱饵是不是自己
	/// </summary>
	public bool isMyFood()
	{
		if (Player.Instance.rod.isPushed && Player.Instance.rod.owner == this)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 获取诱饵坐标
	/// </summary>
	public Vector3 GetTargetFoodPosition()
	{
		return Player.Instance.rod.FishHookPosition;
	}

	/// <summary>
	/// 获取咬钩的最近点坐标
	/// </summary>
	public Vector3 GetTargetFoodClosePosition()
	{
		Vector3 foodPos = this.GetTargetFoodPosition();
		// The fish stops this far short of the hook, measured toward itself.
		float hookDist = Data.constant.fish_size_hook_dist[this.data.size];
		// Flattening the hook to the fish's height keeps the approach direction horizontal, while
		// the result keeps the hook's height: fish at (0,0,0), hook at (4,-2,0) and hookDist 1
		// give (3,-2,0).
		Vector3 levelFoodPos = foodPos;
		levelFoodPos.y = this.transform.position.y;
		Vector3 fish2foodPos = (levelFoodPos - this.transform.position).normalized;
		return foodPos - fish2foodPos * hookDist;
	}

	void Start()
	{
		startPos = transform.position;
		startDir = transform.rotation;
		animator = GetComponentInChildren<Animator>();
		RunNode(aiIndex);
	}

	public void Init(int id)
	{
		this.id = id;
		Instantiate(ResourceMgr.LoadRes<GameObject>(this.data.shadow), transform);
	}

	public override void OnDestroy()
	{
		if (ai != null)
		{
			ai.Clear();
		}

		if (action != null)
		{
			action.Clear();
		}

		base.OnDestroy();
	}

	/// <summary>
	/// 回到加载时初始状态
	/// </summary>
	public void ResetFish()
	{
		// Assumes the main tree exists, so it is only valid after Start has built ai.
		ai.ResetState();
		transform.position = startPos;
		transform.rotation = startDir;
	}

	public bool RunNode(int node_id)
	{
		// Refuses to replace an existing tree, so the main AI is created only once.
		if (ai != null)
		{
			return false;
		}

		ai = Data.GetAINodeAndClone(node_id) as Node_Root;
		if (ai != null)
		{
			ai.userObject = this;
			ai.ResetState();
			return true;
		}

		return false;
	}

	public bool RunAction(int node_id)
	{
		if (action != null)
		{
			return false;
		}

		// Skill actions come from the AI asset and must be Node_SkillRoot roots; any other root
		// leaves action null and returns false.
		action = Data.GetAINodeAndClone(node_id) as Node_SkillRoot;
		if (action != null)
		{
			action.userObject = this;
			action.ResetState();
			return true;
		}

		return false;
	}

	public void StopAction()
	{
		if (action != null)
		{
			action.Clear();
			action = null;
		}
	}

	void Update()
	{
		if (ai != null)
		{
			// The main tree loops: any result other than Running resets it to run again next
			// frame.
			if (ai.Exec(Time.deltaTime) != EResult.Running)
			{
				ai.ResetState();
			}
		}

		if (action != null)
		{
			if (action.Exec(Time.deltaTime) != EResult.Running)
			{
				action.Clear();
				action = null;
			}
		}

		// The parameters are pushed every frame, so behavior-tree nodes only need to set forward
		// and anim_action.
		animator.SetFloat("forward", forward);
		animator.SetInteger("action", anim_action);
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, check_radius);
	}
}
