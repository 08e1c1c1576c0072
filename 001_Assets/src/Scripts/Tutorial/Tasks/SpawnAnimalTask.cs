/*
 * Tutorial step that creates the animal with prefabId on entry, unless the save data already holds
 * an animal with that prefab; in that case it only logs a warning.
 */
using UnityEngine;

public class SpawnAnimalTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private int prefabId;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override void OnEnter()
	{
		SaveData saveData = SaveData.currentData;
		for (int i = 0; i < saveData.animalData.Length; i++)
		{
			if (saveData.animalData[i].prefabId == this.prefabId)
			{
				UnityEngine.Debug.LogWarning("animal with id=" + this.prefabId + " already exists");
				return;
			}
		}
		Game.animalFactory.CreateAnimal(this.prefabId);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
