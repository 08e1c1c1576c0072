/*
 * Tutorial step that, on entry, writes the localized string for LocaID into Text and shows the
 * text's GameObject, then succeeds immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTextTask : AbstractTask
{
	[SerializeField]
	private Text Text;

	[SerializeField]
	private string LocaID = string.Empty;

	protected override void OnEnter()
	{
		base.OnEnter();
		// An empty LocaID or a missing Text leaves everything unchanged.
		if (this.Text != null && this.LocaID.Length > 0)
		{
			this.Text.text = LocalizationController.Instance.GetLocalizedValue(this.LocaID);
			if (!this.Text.gameObject.activeSelf)
			{
				this.Text.gameObject.SetActive(true);
			}
		}
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
