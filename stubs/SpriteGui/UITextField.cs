// Stand-in for the 2D sprite/GUI asset's UITextField and IKeyFocusable: a text field that keeps its text, takes the UIManager focus when tapped and calls its focus delegates, and on commit its methodToInvoke and commit delegates.
using System.Collections.Generic;

public interface IKeyFocusable
{
	void GotFocus();
}

public delegate void EZKeyboardCommitDelegate(IKeyFocusable control);

public class UITextField : AutoSpriteControlBase, IKeyFocusable
{
	public delegate void FocusDelegate(UITextField field);

	private readonly List<FocusDelegate> focusDelegates = new List<FocusDelegate>();
	private readonly List<EZKeyboardCommitDelegate> commitDelegates = new List<EZKeyboardCommitDelegate>();

	public void AddFocusDelegate(FocusDelegate del) { focusDelegates.Add(del); }
	public void AddCommitDelegate(EZKeyboardCommitDelegate del) { commitDelegates.Add(del); }

	public void GotFocus()
	{
		foreach (FocusDelegate del in focusDelegates.ToArray()) del(this);
	}

	public void Commit()
	{
		InvokeMethod();
		foreach (EZKeyboardCommitDelegate del in commitDelegates.ToArray()) del(this);
	}

	public override void Click()
	{
		if (controlIsEnabled) UIManager.instance.FocusObject = this;
	}
}
