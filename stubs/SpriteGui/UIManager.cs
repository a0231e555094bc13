// Stand-in for the 2D sprite/GUI asset's UIManager: keyboard focus, UI cameras, and the ray that clicks the control under it (a Momentary ray fires once; a left-mouse tap clicks too).
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public enum RAY_ACTIVE_STATE { Inactive, Momentary }

	private static UIManager s_Instance;

	public bool focusWithRay;
	public float rayDepth = float.PositiveInfinity;
	public int rayMask = -1;
	public RAY_ACTIVE_STATE RayActive;
	[SerializeField] private Camera uiCamera;
	private readonly List<Camera> cameras = new List<Camera>();
	private Vector3 rayOffset;
	private IKeyFocusable focus;
	private AutoSpriteControlBase pressed;

	// No scene holds one here: the first use makes it.
	public static UIManager instance
	{
		get
		{
			if (s_Instance == null) s_Instance = FindObjectOfType<UIManager>();
			if (s_Instance == null) s_Instance = new GameObject("UIManager").AddComponent<UIManager>();
			return s_Instance;
		}
	}

	public Camera rayCamera
	{
		get { if (uiCamera == null) uiCamera = Camera.main; return uiCamera; }
		set { uiCamera = value; }
	}

	public IKeyFocusable FocusObject
	{
		get { if (focus is Object o && o == null) focus = null; return focus; }
		set
		{
			if (ReferenceEquals(value, focus)) return;
			focus = value;
			if (value != null) value.GotFocus();
		}
	}

	public void SetRayOffset(Vector3 offset) { rayOffset = offset; }

	public void AddCamera(Camera cam, int mask, float depth, int index)
	{
		while (cameras.Count <= index) cameras.Add(null);
		cameras[index] = cam;
		if (index == 0) rayCamera = cam;
	}

	public void RemoveCamera(int index)
	{
		if (index < cameras.Count) cameras.RemoveAt(index);
	}

	private void Update()
	{
		Camera cam = rayCamera;
		Vector3 origin = cam != null ? cam.transform.position : Vector3.zero;
		if (RayActive == RAY_ACTIVE_STATE.Momentary)
		{
			RayActive = RAY_ACTIVE_STATE.Inactive;
			AutoSpriteControlBase hit = ControlAt(origin + rayOffset);
			if (hit != null) hit.Click();
		}
		if (cam == null) return;
		if (Input.GetMouseButtonDown(0)) pressed = ControlAt(cam.ScreenToWorldPoint(Input.mousePosition));
		if (Input.GetMouseButtonUp(0))
		{
			AutoSpriteControlBase hit = ControlAt(cam.ScreenToWorldPoint(Input.mousePosition));
			if (hit != null && hit == pressed) hit.Click();
			pressed = null;
		}
	}

	// The enabled, shown control whose rectangle (width x height about its position) holds the point in x/y; the nearest, then the frontmost, wins.
	private static AutoSpriteControlBase ControlAt(Vector3 point)
	{
		AutoSpriteControlBase best = null;
		float bestDist = float.MaxValue;
		foreach (AutoSpriteControlBase c in FindObjectsOfType<AutoSpriteControlBase>())
		{
			if (!c.enabled || !c.controlIsEnabled || c.IsHidden()) continue;
			Vector3 p = c.transform.position, scale = c.transform.lossyScale;
			float dx = Mathf.Abs(point.x - p.x), dy = Mathf.Abs(point.y - p.y);
			if (dx > Mathf.Abs(c.width * scale.x) / 2f + 0.5f || dy > Mathf.Abs(c.height * scale.y) / 2f + 0.5f) continue;
			float dist = dx * dx + dy * dy;
			if (best == null || dist < bestDist || (dist == bestDist && p.z < best.transform.position.z)) { best = c; bestDist = dist; }
		}
		return best;
	}
}
