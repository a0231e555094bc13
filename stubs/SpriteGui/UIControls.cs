// Stand-in for the 2D sprite/GUI asset's value controls: UIStateToggleBtn, UIRadioBtn, UISlider and UIProgressBar.
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateNames = { "False", "True" };
	[SerializeField] private int state;

	public string StateName { get { return state < stateNames.Length ? stateNames[state] : null; } }

	public void SetToggleState(string stateName)
	{
		int i = System.Array.IndexOf(stateNames, stateName);
		if (i >= 0) state = i;
	}
	public void SetLayerState(bool over) { }

	public override void Click()
	{
		if (!controlIsEnabled) return;
		if (stateNames.Length > 0) state = (state + 1) % stateNames.Length;
		InvokeMethod();
	}
}

// Radio buttons under the same parent form one group: only one of them holds true.
public class UIRadioBtn : AutoSpriteControlBase
{
	[SerializeField] private bool value;

	public bool Value
	{
		get { return value; }
		set
		{
			this.value = value;
			if (!value || transform.parent == null) return;
			foreach (Transform sibling in transform.parent)
			{
				UIRadioBtn other = sibling.GetComponent<UIRadioBtn>();
				if (other != null && other != this) other.value = false;
			}
		}
	}

	public override void Click()
	{
		if (!controlIsEnabled) return;
		Value = true;
		InvokeMethod();
	}
}

// The knob is a child control placed along the slider's width by Value (0..1).
public class UISlider : AutoSpriteControlBase
{
	[SerializeField] private float value;
	[SerializeField] private UIScrollKnob knob;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			PlaceKnob();
		}
	}

	public UIScrollKnob GetKnob()
	{
		if (knob == null)
		{
			knob = GetComponentInChildren<UIScrollKnob>();
			if (knob == null)
			{
				var go = new GameObject(name + " - Knob");
				go.transform.SetParent(transform, false);
				knob = go.AddComponent<UIScrollKnob>();
			}
			PlaceKnob();
		}
		return knob;
	}

	private void PlaceKnob()
	{
		Transform k = GetKnob().transform;
		k.localPosition = new Vector3((value - 0.5f) * width, k.localPosition.y, k.localPosition.z);
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	[SerializeField] private float value;

	/// <summary>
	/// Only stores the clamped value in this stub; the asset's bar also redraws its filled part to
	/// show it.
	/// </summary>
	public float Value { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}
