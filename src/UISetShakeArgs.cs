/*
 * One row of vibration-setting controls that UIPanelDebug fills and listens to.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetShakeArgs : MonoBehaviour {

	public InputField inputTime;
	public Dropdown dropdownType;
	public InputField inputRate;
	public InputField inputIntensity;
}
