/*
 * Click and drop target for the outdoor area of the animal boxes registered through AddBox. A
 * dropped play item starts the outdoor minigame with the nearest animal that is outside and
 * accepts the item. On any failure the item returns to the inventory with a fail sound and a
 * warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class OutdoorArea : ClickTarget
{
	private List<AnimalBox> boxes = new List<AnimalBox>();

	public void AddBox( AnimalBox _box )
	{
		boxes.Add( _box );
	}

	public void OnItemDropped( Item _item )
	{
		Animal animal = FindClosestAnimal( _item.GetWorldSpacePos() );
		if( animal == null )
		{
			OnCannotStartGame( _item, "cannot start minigame (no animal found)" );
			return;
		}
		if( !_item.IsForAnimalType( animal.props.properties.animalType ) )
		{
			OnCannotStartGame( _item, "this animal type cannot be used here" );
			return;
		}
		if( _item.template.targetType != AnimalTargetType.Play )
		{
			OnCannotStartGame( _item, "this is not a play item" );
			return;
		}

		//start game
		MinigameManager.StartGame( MinigameType.PlayOutdoor, animal, _item, this );
		_item.SuccessfullDrop = true;
	}

	private void OnCannotStartGame( Item _item, string _reason )
	{
		_item.SetItemState( ItemState.InventoryItem );
		SoundPlayer.Instance.Play( ESound.interactIntfFail );

		Debug.LogWarning( _reason );
	}

	public Animal FindClosestAnimal( Vector3 _pos )
	{
		Animal animal = null;
		// The start value acts as a range limit: animals 99999 units or more away are never
		// picked.
		float shortestDist = 99999.0f;

		for( int i = 0; i < boxes.Count; i++ )
		{
			Animal curAnimal = boxes[i].animal;
			if( curAnimal == null )
				continue; 

			//is animal actually located outdoor?
			AnimalTarget animalTarget = (AnimalTarget)curAnimal.GetFollower().target;
			// An animal with no target counts as outdoors; any target other than Outdoor or Play
			// excludes it.
			if( animalTarget != null && animalTarget.type != AnimalTargetType.Outdoor && animalTarget.type != AnimalTargetType.Play )
				continue;

			float dist = Vector3.Distance( _pos, curAnimal.transform.position );
			if( dist < shortestDist )
			{
				shortestDist = dist;
				animal = curAnimal;
			}
		}

		return animal;
	}
	
	public override bool OnClick( IClickable _clickable )
	{
		if( !base.OnClick( _clickable ) )
			return false;
		
		// The UI switches to play mode with inventory dragging only after the base click succeeds.
		UISystem.SetState( UIStateID.play );
		Inventory.SetAllowDrag( true );
		
		return true;
	}
}
