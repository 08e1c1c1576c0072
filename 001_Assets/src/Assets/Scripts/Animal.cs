/*
 * Moves one animal between the targets of the box it lives in. Each frame, Update asks the box for
 * a new target when the follower needs one. If the box reports that the animal is heading through
 * a closing door, Update sends it back to its last target. SetBox parents the animal to a box,
 * places it at the box's start position and picks its first target. UseItem turns an item into
 * daily care flags and property changes. Clicking an animal that stands at its Pose target sends
 * it to the box's Touched target.
 */
using UnityEngine;

[RequireComponent (typeof(AnimationQueue))]
public class Animal : ClickTarget
{
    public AnimalProperties props;

    public Sprite image;

    TargetFollower follower;

    AnimalBox box;


    public void Awake()
    {       
        follower = gameObject.GetComponent<TargetFollower>();

        // The animal starts unclickable; AnimalBox.OnCamAtTarget enables the collider when the box
        // gains camera focus, and AnimalBox.OnLeave disables it again.
        SetColliderEnabled( false);
    }


    public void Update()
    {
        if( follower.NeedsNewTarget() ) 
        {
            if( follower.DEBUG)
                Debug.Log( "animal needs new target (animal)");
            SetRandomTarget();  
        }
        // While the door is closed and the follower still aims at the Door target, it falls back
        // to its previous target so it does not run through the closing door.
        if( box.IsAnimalRunningThroughClosingDoor())
        {
            follower.target = follower.lastTarget;
        }
    }

    public AnimalBox GetBox()
    {
        return box;
    }

    public void SetBox( AnimalBox _box)
    {
        box = _box;
        transform.parent = box.gameObject.transform;
		transform.position = box.GetStartPos();
        SetRandomTarget();

        if( box != IClickTarget.selectedClickTarget)
            SetColliderEnabled( false);
    }

    void SetRandomTarget()
    {
        if( box == null) return;

        AnimalTarget newTarget = box.GetNewTarget((AnimalTarget)follower.target);
        // When the box hands back the same Outdoor target, MoveInBox is called on that target
        // rather than reassigning it unchanged.
        if( follower.target == newTarget && newTarget.type == AnimalTargetType.Outdoor)
            newTarget.MoveInBox();
        follower.target = newTarget;
    }


    public void UseItem( Item _item)
    {
        if( _item == null)
            return;

        if( _item.template.targetType ==  AnimalTargetType.Clean)
            props.GotCleanedToday = true;
        if( _item.template.targetType == AnimalTargetType.Food)
            props.GotFoodToday = true;
        if( _item.template.targetType == AnimalTargetType.Drink)
            props.GotWaterToday = true;

        // Properties are applied for every item type, not only the care types above; each of those
        // property setters also runs AnimalProperties.CheckCaredStatus.
        props.properties.Apply( _item.template.properties);
        if( _item.template.targetType == AnimalTargetType.SpecialFood)
        {
            props.gotSpecialFoodToday = true;
            Achievements.OnEvent( AchievementType.treatsGiven);
        }

		Game.PlayHeartParticles( transform.position);
    }

    public void GoToBoxCenter()
    {
        AnimalTarget currentTarget = (AnimalTarget)follower.target;
        // This runs from AnimalBox.OnCamAtTarget, when AnimalBox.selected is already this box, so
        // GetNewTarget normally yields the Pose target unless a door rule overrides it.
        follower.target = box.GetNewTarget( currentTarget);
        AnimationQueue animationQueue = GetComponent<AnimationQueue>();
        animationQueue.SkipAnimation();
    }

    public void SetToTarget( AnimalTarget _target)
    {
        follower.target = _target;
        follower.TeleportNow();
        follower.Reset();
    }

    public TargetFollower GetFollower()
    {
        return follower;
    }

    public AnimalTargetType GetFollowerTarget()
    {
        // Returns undef when there is no follower or no current target.
        if( follower == null) return AnimalTargetType.undef;

        AnimalTarget target = (AnimalTarget)follower.target;
        if( target == null) return AnimalTargetType.undef;

        return target.type;
    }

    public void SetColliderEnabled( bool _enabled)
    {
        // Only the first BoxCollider found in the hierarchy is toggled.
        Collider boxCollider = gameObject.GetComponentInChildren<BoxCollider>();
		boxCollider.enabled = _enabled;
    }

    public override bool OnClick (IClickable _clickable)
    {
        if( !base.OnClick ( _clickable))
            return false;

        // we clicked the animal in the pose target
        // expected behaviour: the animal is trying to interact with the player, let him go to the touch target
        AnimalTarget target = (AnimalTarget)GetFollower().target;
        if( target.type == AnimalTargetType.Pose)
        {
            AnimalTarget touchTarget = box.GetTargetByType( AnimalTargetType.Touched);
            GetFollower().target = touchTarget;
            GetComponent<AnimationQueue>().SkipAnimation();
        }

        // Returns false on every path, including after the redirect to the Touched target.
        return false;
    }
}
