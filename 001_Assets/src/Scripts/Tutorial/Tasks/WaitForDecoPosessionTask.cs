/*
 * Tutorial step that waits until the deco shop item _id exists and is in the purchased state.
 */
using UnityEngine;

public class WaitForDecoPosessionTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private string _id;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		DecoItemInfo item = DecoShop.GetItem(this._id);
		return (item == null || item.state != DecoState.purchased) ? TaskResult.Running : TaskResult.Success;
	}
}
