/*
 * Hosts at most one animal and owns the list of movement targets that AddTarget registers, plus an
 * optional door and outdoor area. GetNewTarget decides where the animal goes next: the Pose target
 * while this box is selected, an Outdoor target while the door is open, and a random target
 * otherwise. Any trip across the doorway is rerouted through the Door, In or Out targets. The
 * static selected property marks the focused box. OnEnter sets it and hooks OnCamAtTarget to the
 * camera transition, which then subscribes the input and inventory handlers; OnLeave removes those
 * handlers and saves. SetAnimal and Clear fill or empty the box, and both end in Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AnimalBox: ClickTarget
{
    public AnimalType type;
    public OutdoorArea outdoorArea;
    Door door;
    public CameraTarget camTargetStroke;
    public string locaEmpty;
    [HideInInspector]
    public Transform startPos;
    [HideInInspector]
    public InspectionBoard board;
    //the height above the animal in world units in which to display the name
    public float nameHeight = 1f;
    public Animal animal { get; protected set; }
    public static AnimalBox selected {get; protected set;}

    /// <summary>
    /// Target order matters: GetTargetByType returns the first target of a type, and
    /// GetRandomTarget picks uniformly among all of them.
    /// </summary>
    List<AnimalTarget> targets = new List<AnimalTarget>();


    public void Awake()
    {
        door = GetComponentInChildren<Door>();

        if( outdoorArea != null)
            outdoorArea.AddBox( this);
    }


    public void SetAnimal( Animal _animal)
    {
        animal = _animal;
        // Move speeds are copied from the new animal's props onto every target, so they always
        // match the current occupant.
        SetTargetMoveSpeeds();
        Names.Add( transform, nameHeight, animal.props.nameLocaId);
        Reset();
        FranksUtils.SetActiveRecursively( board.gameObject, true);
    }

    public void Clear()
    {
        if( animal != null)
        {
            Destroy( animal.gameObject);
            animal = null;
            Names.Remove( transform);
        }
        // The inspection board is shown only while the box has an animal.
        FranksUtils.SetActiveRecursively( board.gameObject, false);
        Reset();
    }
    

    public void Reset()
    {
        // Reset puts all targets back to their initial state, closes the door and teleports any
        // occupant to the Pose target.
        foreach( AnimalTarget target in targets)
        {
            target.Reset();
        }

        if( door != null) 
        {
            bool wasOpen = door.open ;
            door.open = false;
            // A door that was open animates closed; a door that was already closed has its
            // animation skipped.
            if( !wasOpen)
                door.SkipAni();
        }

        if( !IsFree())
        {
            AnimalTarget target = GetTargetByType( AnimalTargetType.Pose);
            animal.SetToTarget( target);
        }
    }

    public Vector3 GetStartPos()
    {
        if( startPos == null)
        {
            Debug.LogWarning( "startpos is not set, using animalbox transform for start position");
            return gameObject.transform.position;
        }
        return startPos.position;
    }

    public bool IsFree()
    {
        return animal == null;
    }

    AnimalTarget GetRandomTarget()
    {
        // Random.Range with int arguments excludes the upper bound, so this picks an index from 0
        // to Count-1; it requires at least one registered target.
        int targetIndex = UnityEngine.Random.Range( 0, targets.Count);
        return targets[ targetIndex];
    }

    public AnimalTarget GetNewTarget( AnimalTarget _currentTarget)
    {
        AnimalTarget result = null;
        // A box without a door counts as closed here, while IsDoorOpen treats a missing door as
        // open.
        bool isDoorOpen = door == null ? false : door.open;

        // used for
        // - new-spawned animals
        // - on inspection disable
        if( _currentTarget == null)
            _currentTarget = GetTargetByType( AnimalTargetType.Pose);

        // An animal still walking to the Door target keeps that target until it arrives.
        if( _currentTarget.type == AnimalTargetType.Door && !animal.GetFollower().IsAtTarget())
        {
            return _currentTarget;
        }


        // animal is clicked and hops back to the door (and door will be opened any moment)
        // control should not return inside in this frame, or the animal might stop at the doorposition with closed door
        if( !isDoorOpen && _currentTarget.type == AnimalTargetType.Outdoor)
        {
            return GetTargetByType( AnimalTargetType.Outdoor);
        }

        if( selected == this)
        {
            result = GetTargetByType( AnimalTargetType.Pose);
        }
        else if( isDoorOpen)
        {
            //we do not have reach goal, when we are not clicked
            //goal is to run in or out
            result = GetTargetByType( AnimalTargetType.Outdoor);
        }
        else
        {
            result = GetRandomTarget();
        }

        // SpecialFood and StrokeBrush targets are never wander destinations; they are reached only
        // through explicit pushes such as AnimalDropHandler's.
        if( result.type == AnimalTargetType.SpecialFood || result.type == AnimalTargetType.StrokeBrush)
        {
            result = GetTargetByType( AnimalTargetType.Pose);
        }

        // Example: the animal is at an inside target, the door is closed and the box is not
        // selected, and the random pick is an outdoor target. IsAccessingDoorFromInside is then
        // true, so the result becomes the Out target. With the door open it would become the Door
        // target instead.
        if( IsAccessingDoorFromOutside( _currentTarget, result))
        {
            result = GetTargetByType( isDoorOpen ? AnimalTargetType.Door : AnimalTargetType.In);
        }
        if( IsAccessingDoorFromInside( _currentTarget, result))
        {
            result = GetTargetByType( isDoorOpen ? AnimalTargetType.Door : AnimalTargetType.Out);
        }

        return result;
    }

    public bool IsAnimalRunningThroughClosingDoor()
    {
        if( animal == null || door == null)
            return false;

        if( door.open == true) 
            return false;

        TargetFollower follower = animal.GetFollower();
        AnimalTarget  doorTarget = GetTargetByType( AnimalTargetType.Door);
        // The follower's target is compared with the Door target by instance id; Animal.Update
        // reverts the follower to its last target when this returns true.
        bool result = follower.target.GetInstanceID() == doorTarget.GetInstanceID();
        
        if( result)
            Debug.LogWarning( "animal is about to run through a closing door");

        return result;
    }

    public void AddTarget( AnimalTarget _target)
    {
        targets.Add( _target);
    }

    public AnimalTarget GetTargetByType( AnimalTargetType _type, AnimalTargetType fallbackType = AnimalTargetType.undef)
    {
        AnimalTarget fallback = null;
        // An exact match returns at once; otherwise the last target of fallbackType seen is kept.
        for( int i = 0; i < targets.Count; i++)
        {
            if( targets[i].type == _type)
                return targets[i];
            if( targets[i].type == fallbackType)
                fallback = targets[i];
        }
        
        // With fallbackType left at undef, no fallback is used and a miss logs an error and
        // returns null.
        if( fallbackType != AnimalTargetType.undef && fallback != null)
        {
            return fallback;
        }

        Debug.LogError( "no target found: " + _type + " (box type:" + type + ")");
        return null;
    }


    bool IsAccessingDoorFromOutside( AnimalTarget _currentTarget, AnimalTarget _result)
    {
        bool currentOutside = _currentTarget.IsOutside();
        bool nextInside = _result.IsInside();
        bool nextDoor = _result.IsDoor();

        // True when the animal moves from an outside target to an inside or Door target.
        return currentOutside && (nextInside || nextDoor);
    }

    bool IsAccessingDoorFromInside( AnimalTarget _currentTarget, AnimalTarget _result)
    {
        bool currentInside = _currentTarget.IsInside();
        bool nextOutside = _result.IsOutside();
        bool nextDoor = _result.IsDoor();

        return currentInside && (nextOutside || nextDoor);
    }

    public void SetCollidersEnabled( bool _enabled)
    {
        // This covers the animal's colliders as well, because Animal.SetBox parents the animal
        // under the box.
        Collider[]  colliders = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach( Collider collider in colliders)
        {
            collider.enabled = _enabled;
        }
    }

    void SetTargetMoveSpeeds()
    {
        foreach( AnimalTarget target in targets)
        {
            if( target.runInsteadOfWalk)
                target.moveSpeed = animal.props.runSpeed;
            else
                target.moveSpeed = animal.props.walkSpeed;
        }
    }

    public List<AnimalTarget> GetTargets()
    {
        // Returns the internal list itself, so callers that change it change the box's targets.
        return targets;
    }

    public void OnItemDropped( Item _item)
    {
        // Drops are accepted only while this box is the selected click target; otherwise the item
        // is returned to the inventory.
        if( IClickTarget.selectedClickTarget != this) 
        {
            Debug.LogWarning( "cannot drop item in box which does not have the camera focus");
            _item.SetItemState( ItemState.InventoryItem); //making the item go back into the inventory
            return;
        }

        AnimalTarget dropTarget = GetTargetByType( _item.template.targetType);
        if( dropTarget == null)    
        {
            Debug.LogError( "there is no suitable target in this box: " + _item.template.targetType);
            _item.SetItemState( ItemState.InventoryItem); //making the item go back into the inventory
            SoundPlayer.Instance.Play( ESound.error);
            return;
        }

		dropTarget.OnItemDroppedOnBox( _item);
    }

    public void AutoClean()
    {
        // Only the first Clean target is processed; the method returns after it whether or not
        // cleaning succeeded.
        for( int i = 0; i < targets.Count; i++ )
        {
            if( targets[ i].type == AnimalTargetType.Clean)
            {
                bool  successfulClean = targets[ i].AutoClean();
                if( successfulClean && animal != null)
                {
                    // UseItem returns at once if the inventory has no matching Clean item.
                    animal.UseItem( Inventory.FindItem( AnimalTargetType.Clean, type));
                }
                return;
            }
        }
    }

    public void OnSwipe(Direction _dir)
    {
        // Swipes are ignored while the stroke UI state is current or pending, and while the camera
        // is still moving.
        if( UISystem.currentState.id == UIStateID.stroke || UISystem.nextState.id == UIStateID.stroke)
            return;

        if( !CamControl.IsAtTarget()) 
            return;

        if( _dir == Direction.down)
        {
            Inventory.OnClose();
            return;
        }

        GameObjectLinkedList linkedList = GetComponent<GameObjectLinkedList>();
        // Swiping right focuses the previous linked box and swiping left focuses the next one;
        // both checks run independently.
        if( linkedList != null && linkedList.prev != null && _dir == Direction.right)
        {
            CamControl.OnClickable( linkedList.prev.GetComponentInChildren<Clickable>());
        }

        if( linkedList != null && linkedList.next != null && _dir == Direction.left)
        {
            CamControl.OnClickable( linkedList.next.GetComponentInChildren<Clickable>());
        }
    }

    public void OnTap( GameObject _obj)
    {
    }

    public void OnCamAtTarget()
    {
        OcclusionManager.SetOcclusion( true);
        // The handler unsubscribes itself, so it runs once for each OnEnter that subscribed it.
        CamControl.onTransitionFinished -= OnCamAtTarget;
        SceneInput.onSwipe += OnSwipe;
        SceneInput.onTap += OnTap;
        Inventory.onLeave += OnLeave;

        if( animal != null)
        {
            animal.GoToBoxCenter();
            animal.SetColliderEnabled( true);
            animal.GetComponent<AudioControl>().OnEnterBox();
        }
        else
        {
            Game.CheckAnimalType( type);
        }

        for( int i = 0;i < targets.Count; i++)
        {
            // Audio listener placement uses the position of the first Pose target.
            if( targets[ i].type == AnimalTargetType.Pose)
            {
                ListenerControl.OnEnterBox( targets[ i].transform.position);
                break;
            }
        }
    }


    public override bool OnClick (IClickable _clickable)
    {
        if( selected == this)
        {
            // While the stroke minigame runs in the selected box, clicks on the box are ignored.
            if( MinigameManager.activeMinigame == MinigameType.Stroke)
                return false;
        }

        if( !base.OnClick(_clickable ))
            return false;

        // A clipboard click while a box is selected switches the UI to the clipboard state.
        if( selected != null &&  (Clickable)_clickable != null && ((Clickable)_clickable ) .type  == ClickableType.clipboard)
        {
            UISystem.SetState( UIStateID.clipboard, UIStateStyle.standard);
        }
        
        return true;
    }


    public override void OnEnter ()
    {
        // Re-entering the selected box returns early, which prevents OnCamAtTarget from being
        // subscribed twice.
        if( selected == this)
            return;

        CamControl.onTransitionFinished += OnCamAtTarget;

        // The previously selected box is left first, so its input handlers are removed before this
        // box takes over.
        if( selected != null)
            selected.OnLeave();

        selected = this;
        // The adoption UI state maps to adoptionInBox; every other state maps to inBox.
        UISystem.SetState( UISystem.currentState.id == UIStateID.adoption ?
            UIStateID.adoptionInBox : UIStateID.inBox, UIStateStyle.crossfade);
        Inventory.SetAllowDrag( true);  
    }

    public void StartStroke( Item _item)
    {
        MinigameManager.StartGame( MinigameType.Stroke, animal, _item, null);
    }
    
    public void OnLeave()
    {
        OcclusionManager.SetOcclusion( false);
        SceneInput.onSwipe -= OnSwipe;
        SceneInput.onTap -= OnTap;
        Inventory.onLeave -= OnLeave;

        // OnLeave also runs through Inventory.onLeave and through another box's OnEnter, so it
        // stops a running stroke game and clears selected only if this box holds it.
        if( MinigameManager.activeMinigame == MinigameType.Stroke)
            MinigameManager.StopGame();

        if( selected == this)
            selected = null;

        if( animal != null)
        {
            animal.GetComponent<AudioControl>().OnLeaveBox();
            animal.SetColliderEnabled( false);

            // The AudioSource component is destroyed when the animal leaves focus.
            if( animal.GetComponent<AudioSource>() != null)
                Destroy( animal.GetComponent<AudioSource>());
        }

        ListenerControl.OnLeaveBox();
        Inventory.SetAllowDrag( false);

        SaveData.Save();      
    }

    public static void ResetSelected()
    {
        selected = null;
    }

    public bool IsDoorOpen()
    {
        // Without a door the box counts as open.
        if( door == null)
            return true;

        return door.open;
    }
}
