/* implements the abstract base class IClickTarget */
using UnityEngine;

public class ClickTarget : IClickTarget
{
	public ClickTargetType clickTargetType;
	public DropZone dropzone;
	
	/* overwrite the IClickTarget.OnClick */
	public override bool OnClick(IClickable _clickable)
	{
		// Game may veto clicks on this target type. The base handler is then skipped.
		if(!Game.IsClickTargetAllowed( clickTargetType, this))
			return false;
        
		return base.OnClick( _clickable);
	}
}
