/*
 * Tutorial step that enables NPCs, stores _npcId as the special NPC in the save data, creates its
 * NPC set, plays the popup sound and shows the NPC button.
 */
using UnityEngine;

public class SpawnNPCTask : AbstractTask
{
	[SerializeField]
	private int _npcId;

	protected override void OnEnter()
	{
		SaveData.currentData.npcsEnabled = true;
		SaveData.currentData.specialNpcId = this._npcId;
		Game.dayCycle.CreateNpcSet(this._npcId);
		SoundPlayer.Instance.Play(ESound.popupIn);
		NpcManager.SetNpcButtonVisible(true);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
