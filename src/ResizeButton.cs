/*
 * Fits a button to its label once, on the first Update after Start has found the button and its
 * text. It then hands the button's parent to a scroll list, if one was assigned. When both side
 * buttons are present, it also leaves a strip below the text for them; otherwise width and height
 * are each fitted unless a flag turns that off.
 */
using UnityEngine;

public class ResizeButton : MonoBehaviour {
	
	private void OnDestroy() {
		this.btButton = null;
		this.spriteText = null;
		this.leftButton = null;
		this.rightButton = null;
		this.scrolllistToAddToAfterReszise = null;
	}
	
	// Use this for initialization
	private void Start() {
		this.btButton = base.GetComponent<BTButton>();
		this.spriteText = this.btButton.spriteText;
	}

	private void Update() {
		if(!this.bResized) {
			if(this.leftButton && this.rightButton) {
				// Size is the text size plus a 30 margin, with 90 extra height for the side
				// buttons; for example, text of 200 by 50 gives 230 by 170. The text then moves up
				// 45, and the side buttons are centred 45 above the button's bottom edge.
				this.btButton.SetSize(this.baseSize + (this.spriteText.BottomRight.x - this.spriteText.TopLeft.x), this.baseSize + this.buttonSize + (this.spriteText.TopLeft.y - this.spriteText.BottomRight.y));
				Vector3 position = this.spriteText.transform.position;
				this.spriteText.transform.position = new Vector3(position.x, position.y + this.buttonSize / 2f, position.z);
				position = this.btButton.transform.position;
				Vector3 position2 = this.leftButton.transform.position;
				this.leftButton.transform.position = new Vector3(position2.x, position.y - this.btButton.height / 2f + this.buttonSize / 2f, position2.z);
				position2 = this.rightButton.transform.position;
				this.rightButton.transform.position = new Vector3(position2.x, position.y - this.btButton.height / 2f + this.buttonSize / 2f, position2.z);
			}
			else {
				if(!this.bDontResizeWidth) {
					this.btButton.SetSize(this.baseSize + (this.spriteText.BottomRight.x - this.spriteText.TopLeft.x), this.btButton.height);
				}
				if(!this.bDontResizeHeight) {
					this.btButton.SetSize(this.btButton.width, this.baseSize + (this.spriteText.TopLeft.y - this.spriteText.BottomRight.y));
				}
			}
			// Setting the flag makes the sizing and the list hand-off happen only once.
			this.bResized = true;
			// The list receives the item only after it has its final size.
			if(this.scrolllistToAddToAfterReszise != null) {
				this.scrolllistToAddToAfterReszise.AddItem(base.transform.parent.gameObject);
			}
		}
	}
	private BTButton btButton;
	
	private SpriteText spriteText;

	public bool bDontResizeHeight;
	
	public bool bDontResizeWidth;
	
	private bool bResized;
	
	public BTButton leftButton;
	
	public BTButton rightButton;
	
	public UIScrollList scrolllistToAddToAfterReszise;
	
	private float baseSize = 30f;
	
	private float buttonSize = 90f;
}
