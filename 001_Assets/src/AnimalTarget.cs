/*
 * Represents one spot in or around an animal box where the animal poses, eats, drinks, sleeps or
 * plays, and where care items can be dropped. Awake registers the target with its box. Each drop
 * passes through IsItemAllowed, and HandleItem then raises fill. PlayFillAni, SkipAni and Reset
 * read fill to pick which clip, registered as ani0, ani1 and so on, the model shows.
 */
using UnityEngine;

public class AnimalTarget : TargetObject
{
	public int id;
	public AnimalTargetType type = AnimalTargetType.Pose;
	public bool runInsteadOfWalk;
	public bool receiveDropFromBox;

	private AnimalBox box;
	private Animation anim;

	/// <summary>
	/// Count of items received: food takes up to 3 and other types 1, as checked in HandleItem.
	/// </summary>
	public int fill;
	
	public GameObject animObject;
	public AnimationClip[] anims;
	
	public BoxCollider outdoorRange;
	public Vector3 startPos;

	public void Awake()
	{
		startPos = transform.position;

		//get self
		bool foundBox = false;
		// The box is expected two levels up, on the parent's parent. Play targets may sit outside
		// that hierarchy without an error.
		if( transform.parent != null && transform.parent.parent != null )
		{
			box = (AnimalBox)transform.parent.parent.gameObject.GetComponent( typeof( AnimalBox ) );
			if( box != null )
			{
				box.AddTarget( this );
				foundBox = true;
			}
		}

		if( !foundBox && type != AnimalTargetType.Play ) 
		{
			Debug.LogError( "something is wrong with the box hierarchy, that target could not find its box: " + this );
		}
		
		if( animObject != null )
		{
			if( animObject.GetComponent<Animation>() != null )
				anim = animObject.GetComponent<Animation>();
			else
				anim = (Animation)animObject.AddComponent( typeof( Animation ) );
			
			// Clip i is registered as "ani" + i, the names that GetAnimName and Reset build.
			for( int i = 0; i < anims.Length; i++ )
				anim.AddClip( anims[i], "ani" + i );
		}
		
		//disable again because of the way it gets instantiated
		MeshFilter meshFilter = (MeshFilter)GetComponent( typeof( MeshFilter ) );
		// Reading meshFilter.mesh yields an instanced copy whose name ends in " Instance", so this
		// matches a mesh named Cube.
		if( meshFilter != null && meshFilter.mesh.name == "Cube Instance" )
		{
			MeshRenderer meshRenderer = (MeshRenderer)GetComponent( typeof( MeshRenderer ) );
			meshRenderer.enabled = false;
		}
	}

	public bool IsInside()
	{
		return ( type == AnimalTargetType.Pose ||
		        type == AnimalTargetType.Food ||
		        type == AnimalTargetType.Sleep ||
		        type == AnimalTargetType.Drink ||
		        type == AnimalTargetType.Clean ||
				type == AnimalTargetType.SpecialFood ||
				type == AnimalTargetType.StrokeBrush ||
				type == AnimalTargetType.Stroke ||
				type == AnimalTargetType.Touched );
	}
	
	public bool IsOutside()
	{
		return ( type == AnimalTargetType.Outdoor ||
		        type == AnimalTargetType.Play );
	}

	public bool IsDoor()
	{
		return type == AnimalTargetType.Door;
	}

	public void OnItemDroppedOnBox( Item _item )
	{
		// The item returns to the inventory state first; HandleItem marks it as a successful drop
		// only when accepted.
		_item.SetItemState( ItemState.InventoryItem );

		if( box.IsFree() )
		{
			SoundPlayer.Instance.Play( ESound.interactIntfFail );
			return;
		}

		if( IsItemAllowed( _item ) )
			HandleItem( _item );
		else
			SoundPlayer.Instance.Play( ESound.interactIntfFail );
	}

	private bool IsItemTypeAllowed( Item _item )
	{
		return _item.IsForAnimalType( box.animal.props.properties.animalType );
	}
	
	private bool IsItemAllowed( Item _item )
	{
		// The null check runs first, so IsItemTypeAllowed never reads a missing animal.
		if( box.animal == null ||
		    !IsItemTypeAllowed( _item ) ||
		    !Game.tutorial.IsItemTypeAllowed( _item.template.targetType ) )
		{
			return false;
		}

		AnimalTargetType itemType = _item.template.targetType;
		bool typesIdentical = itemType == type;
		if( !typesIdentical )
			return false;

		// Checked before accepting because cleaning hands the player a dirt bucket.
		if( itemType == AnimalTargetType.Clean && !CanAddDirtBucket( _item ) )
		{
			UISystem.ShowPopup( PopupType.simpleText, LocalizationController.Instance.GetLocalizedValue( "CANNOT_CLEAN_WITH_FULL_INVENTORY" ) );
			return false;
		}

		if( !receiveDropFromBox )
			return false;

		return true;
	}
	
	private void HandleItem( Item _item )
	{
		int maxFill = 1;
		// Example: a food target at fill 2 accepts, since 3 ≤ 3, but at fill 3 it rejects. Any
		// other type accepts only at fill 0.
		if( type == AnimalTargetType.Food )
			maxFill = 3;
		if( fill + 1 > maxFill )
		{
			SoundPlayer.Instance.Play( ESound.interactIntfFail );
			return;
		}

		box.animal.UseItem( _item );
		_item.SuccessfullDrop = true;

		if( _item.template.targetType == AnimalTargetType.Clean )
		{
			//give dirt bucket to player
			Item dirtBucket = Items.FindItem( AnimalTargetType.Dirt, AnimalType.All );
			if( dirtBucket == null )
			{
				Debug.LogError( "HandleItem: no dirt found!" );
			}
			else if( !Inventory.AddItem( dirtBucket ) )
			{
				Debug.LogError( "HandleItem: dirt could not added to inventory!" );
			}

			//cleaned at least one box today
			SaveData.currentData.cleanedBoxToday = true;

			bool showIndicator = true;
			// The helper button is hidden only when no non-null animal is still uncleaned today.
			foreach( var animal in Game.animalFactory.animals )
			{
				if( animal != null && !animal.props.GotCleanedToday )
				{
					showIndicator = false;
					break;
				}
			}
			if( showIndicator )
			{
				// hide help button indicator (if we just cleaned the box of the last not cleaned animal)
				IngameUI.HideHelperButton();
			}
		}

		Vector3 eventPos = transform.position;
		bool isFawn = box.type == AnimalType.Fawn || box.type == AnimalType.Foal;
		switch( type )
		{
		case AnimalTargetType.Clean:
			ESound sound = isFawn ? ESound.foalClean : ESound.cleanFoodBowl;
			SoundPlayer.Instance.Play( sound, eventPos );
			break;

		case AnimalTargetType.Food:
			sound = isFawn ? ESound.foalFood : ESound.foodInBowl_01;
			SoundPlayer.Instance.Play( sound, eventPos );
			break;

		case AnimalTargetType.Drink:
			sound = isFawn ? ESound.foalWater : ESound.waterInBowl_01;
			SoundPlayer.Instance.Play( sound, eventPos );
			break;
		}

		fill++;
		PlayFillAni();
	}
	
	public void PlayFillAni()
	{
		if( anim != null )
		{
			string name = GetAnimName();
			// With nothing filled, the first clip is sampled at its start and stopped, showing the
			// empty pose instead of animating.
			if( fill <= 0 )
			{
				anim.Play( name );
				anim.Sample();
				anim.Stop();
			}
			else
				anim.Play( name );
		}
	}

	private string GetAnimName()
	{
		// Fill 0 maps to the first clip and fill n to clip n-1, so fill 2 plays ani1.
		if( fill <= 0 )
			return "ani0";
		else
			return "ani" + (fill - 1);
	}

	public void SkipAni()
	{
		if( anim != null )
		{
			string name = GetAnimName();
			// Sets the current clip to its last frame and samples it, showing the final state at
			// once.
			anim[name].time = anim[name].length;
			anim.Sample();
		}
	}

	public void Reset()
	{
		// A clean target in an empty box starts at 1, which DayReport's box check and AutoClean
		// treat as already clean.
		if( type == AnimalTargetType.Clean && box.IsFree() )
		{
			fill = 1;
		}
		else
		{
			fill = 0;
		}

		if( anim != null )
		{
			// Here fill is the clip index itself: fill 0 shows ani0 and fill 1 shows ani1, each at
			// its first frame.
			string name = "ani" + fill;
			anim.Play( name );
			anim.Sample();
			anim.Stop();
		}

		//move back 
		transform.position = startPos;
	}

	public void MoveInBox()
	{
		if( outdoorRange == null )
			return;
		
		// Picks random x and z within the collider's size around its world position plus center; y
		// stays unchanged.
		float halfSizeX = outdoorRange.size.x / 2.0f;
		float halfSizeZ = outdoorRange.size.z / 2.0f;
		
		Vector3 newPos = transform.position;
		newPos.x = UnityEngine.Random.Range( -halfSizeX, halfSizeX ) + outdoorRange.transform.position.x + outdoorRange.center.x;
		newPos.z = UnityEngine.Random.Range( -halfSizeZ, halfSizeZ ) + outdoorRange.transform.position.z + outdoorRange.center.z;
		
		transform.position = newPos;
	}

	private bool CanAddDirtBucket( Item _item )
	{
		// prevent item duplication bug (user need additional empty slot for dirt bucket):
		bool hasEmptyInventorySlot = Inventory.GetFreeSlotsCount() > 1;
		bool hasDirt = Inventory.FindItem( AnimalTargetType.Dirt, AnimalType.undef ) != null;

		// Example: with one free slot and no bucket the result is false, while a bucket already
		// held always allows it.
		return hasDirt || hasEmptyInventorySlot;
	}

	public bool AutoClean()
	{
		// Only fills an empty clean target, and reports whether anything changed.
		if( type != AnimalTargetType.Clean || fill > 0 )
			return false;

		fill = 1;
		PlayFillAni();

		return true;
	}
}
