// Stand-in for the 2D sprite/GUI asset's UIButton and UIScrollKnob: a click calls methodToInvoke on scriptWithMethodToInvoke; the button keeps its look state.
public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, DOWN, DISABLED }

	private CONTROL_STATE state;

	public CONTROL_STATE controlState { get { return controlIsEnabled ? state : CONTROL_STATE.DISABLED; } }
	public void SetControlState(CONTROL_STATE s) { state = s; }
	public void SetState(int index) { state = (CONTROL_STATE)index; }
}

public class UIScrollKnob : UIButton { }
