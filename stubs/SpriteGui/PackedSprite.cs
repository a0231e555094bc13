// Stand-in for the 2D sprite/GUI asset's PackedSprite and its animations: named frame sequences played frame by frame on scaled time.
using System;
using UnityEngine;

[Serializable]
public class UVAnimation
{
	public string name;
	public int frameCount = 1;
	public float framerate = 15f;
	public int loopCycles;        // 0 plays once, -1 loops forever, n repeats n more times
	public bool loopReverse;      // ping-pong: a cycle runs forward then back

	internal int curFrame, stepDir = 1, cyclesDone;

	public int StepDirection { get { return stepDir; } }
	public int GetCurPosition() { return curFrame; }

	internal void Reset() { curFrame = 0; stepDir = 1; cyclesDone = 0; }

	// Moves one frame on; false when the animation has ended (it stays on its last frame).
	internal bool Step()
	{
		int next = curFrame + stepDir;
		if (next >= 0 && next < frameCount) { curFrame = next; return true; }
		if (loopReverse && stepDir > 0 && frameCount > 1) { stepDir = -1; curFrame = frameCount - 2; return true; }
		if (loopCycles >= 0 && cyclesDone >= loopCycles) return false;
		cyclesDone++;
		stepDir = 1;
		curFrame = loopReverse && frameCount > 1 ? 1 : 0;
		return true;
	}
}

public class PackedSprite : AutoSpriteBase
{
	public UVAnimation[] animations = new UVAnimation[0];

	private UVAnimation curAnim;
	private bool animating;
	private float elapsed;

	public int CurAnimIndex { get { return curAnim == null ? -1 : Array.IndexOf(animations, curAnim); } }
	public UVAnimation GetCurAnim() { return curAnim; }
	public UVAnimation GetAnim(string name) { return Array.Find(animations, a => a != null && a.name == name); }
	public bool IsAnimating() { return animating; }

	public void PlayAnim(int index)
	{
		if (index < 0 || index >= animations.Length) { Debug.LogError("Animation index " + index + " is out of bounds on " + name); return; }
		PlayAnim(animations[index]);
	}
	public void PlayAnim(string name)
	{
		UVAnimation anim = GetAnim(name);
		if (anim != null) PlayAnim(anim);
	}
	private void PlayAnim(UVAnimation anim)
	{
		curAnim = anim;
		anim.Reset();
		elapsed = 0f;
		animating = true;
	}

	public void DoAnim(int index)
	{
		if (!animating || index < 0 || index >= animations.Length || curAnim != animations[index]) PlayAnim(index);
	}
	public void DoAnim(string name)
	{
		if (!animating || curAnim == null || curAnim.name != name) PlayAnim(name);
	}

	public void PauseAnim() { animating = false; }
	public void UnpauseAnim() { if (curAnim != null) animating = true; }
	public void StopAnim()
	{
		animating = false;
		if (curAnim != null) curAnim.Reset();
	}
	public void RevertToStatic()
	{
		StopAnim();
		curAnim = null;
	}

	// The frame rate is read live from the current animation, so changing either one takes effect at once.
	public void SetFramerate(float fps) { if (curAnim != null) curAnim.framerate = fps; }

	public void SetCurFrame(int index)
	{
		if (curAnim == null)
		{
			if (animations.Length == 0 || animations[0] == null) return;
			curAnim = animations[0];
			curAnim.Reset();
		}
		curAnim.curFrame = Mathf.Clamp(index, 0, Mathf.Max(0, curAnim.frameCount - 1));
		elapsed = 0f;
	}

	private void Update()
	{
		if (!animating || curAnim == null) return;
		if (curAnim.framerate <= 0f) { elapsed = 0f; return; }
		elapsed += Time.deltaTime;
		while (animating && elapsed >= 1f / curAnim.framerate)
		{
			elapsed -= 1f / curAnim.framerate;
			animating = curAnim.Step();
		}
	}
}
