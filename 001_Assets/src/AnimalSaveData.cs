/*
 * Serializable snapshot of one animal. LoadFromAnimal copies its properties and the fill level of
 * each target in its box. CreateAnimalFromSaveData asks the animal factory for a new animal by
 * prefab id and writes those values back. Fill levels are stored by target id rather than list
 * position, so restoring still works if the box lists its targets in another order.
 */
#define STORE

using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class AnimalSaveData
{
	public int prefabId;
	public int id;
	public bool isNewGuest;
	public bool checkedToday;
	public bool gotSpecialFoodToday;
	public bool hasPlayedToday;
	public Properties properties;
	public int[] fill;

	public AnimalSaveData()
	{
	}

	public void LoadFromAnimal(Animal animal)
	{
		AnimalProperties props = animal.props;
		prefabId		= props.prefabId;
		id				= props.id;
		isNewGuest      = props.isNewGuest;
		checkedToday	= props.checkedToday;
		gotSpecialFoodToday = props.gotSpecialFoodToday;
		hasPlayedToday  = props.hasPlayedToday;
		properties		= props.properties;

		AnimalBox box = animal.GetBox();
		List<AnimalTarget> targets = box.GetTargets();

		fill = new int[targets.Count];
		for( int i = 0; i < targets.Count; i++ )
		{
			int targetId = targets[i].id;
			// Ids at or above Count would overrun fill, so such targets are logged and skipped,
			// leaving their slot at 0.
			if( targetId >= targets.Count )
			{
				Debug.LogError( "targetId >= targets.Count" );
				continue;
			}

			fill[targetId] = targets[i].fill;
		}
	}

	public void CreateAnimalFromSaveData()
	{
		Animal animal = Game.animalFactory.CreateAnimal( prefabId );
		if( animal == null )
		{
			Debug.LogError( "could not create animal for prefabId: " + prefabId );
			return;
		}

		animal.props.prefabId			= prefabId;
		animal.props.id					= id;
		animal.props.isNewGuest			= isNewGuest;
		animal.props.checkedToday		= checkedToday;
		animal.props.gotSpecialFoodToday= gotSpecialFoodToday;
		animal.props.hasPlayedToday     = hasPlayedToday;
		animal.props.properties			= properties;
		animal.props.GotCheckedToday	= true;

		List<AnimalTarget> targets = animal.GetBox().GetTargets();
		foreach( var target in targets )
		{
			// A save from a box with fewer targets has a shorter array, so extra targets start
			// empty.
			if( target.id < fill.Length )
			{
				target.fill = fill[target.id];

				// Any saved fill on a clean, food or drink target also marks that kind of care as
				// done today.
				if( fill[target.id] > 0 )
				{
					if( target.type == AnimalTargetType.Clean ) 
						animal.props.GotCleanedToday = true;
					else if( target.type == AnimalTargetType.Food )
						animal.props.GotFoodToday = true;
					else if( target.type == AnimalTargetType.Drink )
						animal.props.GotWaterToday = true;
				}
			}
			else
			{
				Debug.Log( "savegame migration: new animal target starting with fill=0: " + target );
				target.fill = 0;
			}

			// Brings the target's animation in line with the restored fill.
			target.PlayFillAni();
		}
	}
}
