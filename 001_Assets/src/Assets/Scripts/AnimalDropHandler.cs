/*
 * Handles items dropped onto an animal itself. Every item is set back to the inventory state
 * first. Items other than special food are forwarded to the animal's box. Special food is accepted
 * only when it suits the animal's type, the tutorial allows it, and the animal stands at its Pose
 * or SpecialFood target; it then sends the animal to the SpecialFood target and applies the item.
 */
using UnityEngine;

public class AnimalDropHandler : ClickTarget
{

    private Animal animal;

    public void Awake()
    {
        animal = GetComponent<Animal>();
    }

    public void OnItemDropped( Item _item)
    {
        // Resetting happens on every path; a successful special-food drop is signalled separately
        // through SuccessfullDrop.
        _item.SetItemState( ItemState.InventoryItem); //making the item go back into the inventory

        if( _item.template.targetType != AnimalTargetType.SpecialFood )
        {
            animal.GetBox().OnItemDropped( _item);
            return;
        }

        //--------------------
        //dropped special food on animal
        //--------------------

        //special food must be given to the correct type of animal
        if( !_item.IsForAnimalType( animal.props.properties.animalType)
            || !Game.tutorial.IsItemTypeAllowed( _item.template.targetType))
        {
            SoundPlayer.Instance.Play( ESound.error);
            return;
        }

        AnimalTarget followerTarget = (AnimalTarget)animal.GetFollower().target;
        AnimalTargetType followerTargetType = followerTarget != null ? followerTarget.type : AnimalTargetType.undef;
        bool validDropSituation = followerTarget != null 
            &&
            (followerTargetType == AnimalTargetType.Pose
             || followerTargetType == AnimalTargetType.SpecialFood);

        // The drop is ignored silently while the animal is still moving toward its target.
        if( !validDropSituation || !animal.GetFollower().IsAtTarget())
        {
            return;
        }

        _item.SuccessfullDrop = true;
        PushAnimalToTarget( AnimalTargetType.SpecialFood);
        animal.UseItem( _item);
    }


    private void PushAnimalToTarget( AnimalTargetType _targetType)
    {
        AnimalBox box = animal.GetBox();
        AnimalTarget target = box.GetTargetByType( _targetType);
        animal.GetFollower().target = target;
        // Skipping the current animation lets the move to the new target start at once.
        animal.GetComponent<AnimationQueue>().SkipAnimation();
    }
}
