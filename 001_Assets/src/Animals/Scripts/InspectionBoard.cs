/*
 * Board that registers itself with its parent AnimalBox. Clicking it opens the clipboard UI
 * additively, but only while some box is selected.
 */
using UnityEngine;

public class InspectionBoard : ClickTarget
{
	private AnimalBox box;

	public void Awake()
	{
		if (base.transform.parent != null)
		{
			this.box = base.transform.parent.gameObject.GetComponent<AnimalBox>();
			this.box.board = this;
		}
	}

	public override bool OnClick(IClickable _clickable)
	{
		if (base.OnClick(_clickable) && AnimalBox.selected != null)
		{
			UISystem.SetState(UIStateID.clipboard, UIStateStyle.additive);
			return true;
		}
		return false;
	}
}
