/*
 * Gives a debug screen for phone vibration. UIPanelDebug waits each frame until Player.Instance
 * exists, then once finds the Node_HoldSimulate under the skill node whose id matches the player's
 * pull_skill. It fills each UISetShakeArgs row from that node's shakes and writes each row's edits
 * straight back into the same node. UIPanelDebug2 parses its text fields and passes the numbers to
 * the API vibrator calls.
 */
using BT2;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// shake debug
/// </summary>
public class UIPanelDebug : MonoBehaviour {

	public InputField inputTime;
	public Dropdown inputValidGear;
    public UISetShakeArgs[] setting;
    public Button btnShake;
    Node_HoldSimulate debugNode;

    bool initialized;

    /// <summary>
    /// Depth-first search that checks each child before that child's descendants, so the first
    /// match in tree order wins; returns null when no node below matches.
    /// </summary>
    T FindChild<T>( Node node) where T:Node
    {
        foreach (var child in node.children)
        {
            if (child is T)
            {
                return child as T;
            }
            else
            {
                // find in child
                var result = FindChild<T>(child);
                if (result != null)
                {

                    return result;
                }
            }
        }
        return default(T);
    }

	// Use this for initialization
	void Start () {
        btnShake.onClick.AddListener(() => {
        });
    }
	
	// Update is called once per frame
	void Update () {
		// The flag is set only once a player exists, so setup is retried every frame until then
		// and afterwards never runs again.
		if(!initialized)
        {
			if (Player.Instance== null) {
				return;
			}
            initialized = true;
            // The hold of the pond player's pull skill as Data holds it: each reel-in runs a clone of it.
            debugNode = FindChild<Node_HoldSimulate>(Data.skill.nodes.Find(n => n.id == Player.Instance.pull_skill));
            for (int i = 0; i < setting.Length; i++)
            {
                // Each closure gets its own copy of the index; capturing the loop variable would
                // leave every listener seeing setting.Length after the loop ends.
                var index = i;
                // debugNode must hold at least setting.Length shakes, or this read throws.
                setting[i].inputRate.text = debugNode.shakes[index].timeSpan.ToString();
                setting[i].inputRate.onValueChanged.AddListener((v) => {
                    float f;
                    // Text that does not parse, such as an empty field, leaves the stored value
                    // unchanged.
                    if(float.TryParse(v,out f))
                    {
                        if(index< debugNode.shakes.Length)
                        debugNode.shakes[index].timeSpan = f;
                    }
                });
                // The dropdown option index is cast to API.EVibratorStyle, so the option order
                // must follow the enum's values.
                setting[i].dropdownType.value = (int)debugNode.shakes[index].style;
                setting[i].dropdownType.onValueChanged.AddListener((v)=> {
                    if (index < debugNode.shakes.Length)
                        debugNode.shakes[index].style = (API.EVibratorStyle)v;
                });
                setting[i].inputIntensity.text = debugNode.shakes[index].intensity.ToString();
                setting[i].inputIntensity.onValueChanged.AddListener((v) => {
                    float f;
                    if (float.TryParse(v, out f))
                    {
                        if (index < debugNode.shakes.Length)
                        {
                            debugNode.shakes[index].intensity = f;
                           
                        }
                    }
                });
            }
        }
	}
}

public class UIPanelDebug2 : MonoBehaviour
{
    public Text msg;
    public Button btn0;
    public InputField input1_1;
    public InputField input1_2;
    public InputField input1_3;
    public Button btn1;
    public InputField input2_1;
    public InputField input2_2;
    public InputField input2_3;
    public InputField input2_4;
    public Button btn2;
    void Start()
    {
        btn0.onClick.AddListener(OnBtn0Click);
        btn1.onClick.AddListener(OnBtn1Click);
        btn2.onClick.AddListener(OnBtn2Click);
    }

    void OnBtn0Click()
    {
        msg.text = API.AndroidVibratorMsg();
    }
    void OnBtn1Click()
    {
        // Parse throws on empty or non-numeric text, which aborts the click before any vibration
        // call.
        long time = long.Parse(input1_1.text);
        int repeat= int.Parse(input1_2.text);
        int amplitude = int.Parse(input1_3.text);
        API.AndroidVibratorCommon(time, repeat, amplitude);
    }
    void OnBtn2Click()
    {
        // Comma-separated values, e.g. "100,200" gives time {100, 200}; the amplitude list is
        // parsed separately and its length is not compared with this one.
        var strs = input2_1.text.Split(',');
        long[] time = new long[strs.Length];
        for(int i=0;i< strs.Length;i++)
        {
            time[i] = long.Parse(strs[i]);
        }
         strs = input2_2.text.Split(',');
        int[] amplitudes = new int[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            amplitudes[i] = int.Parse(strs[i]);
        }
        int repeat = int.Parse(input2_3.text);
        int freq = int.Parse(input2_4.text);
        API.AndroidVibratorWave(time, amplitudes, repeat, freq);
    }
}
