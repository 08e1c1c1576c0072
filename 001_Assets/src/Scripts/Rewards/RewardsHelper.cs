/*
 * Grants rewards and then pans the camera to show what was given. Coins go to the coin UI, a deco
 * item is marked purchased, and an animal is bought through the store at a coin price of zero. The
 * camera move keeps the camera's height and rotation and shifts it sideways so that its forward
 * ray hits the target. TimeToTarget sets how long the pan takes for deco and animal rewards.
 * Warning CS0618, for obsolete members, is turned off for the whole file.
 */
#pragma warning disable CS0618

using Store;
using UnityEngine;


public class RewardsHelper
{
    public float TimeToTarget = 1f;


    public RewardsHelper()
    {

    }


    public void MoveCameraToTarget(Vector3 targetPosition, float time)
    {
        CamControl.SetFreeMode(true);

        Transform camTransform = CamControl.instance.transform;

        Vector3 orientation = camTransform.forward;

        // Length along the forward vector from the target back up to the camera's height. For
        // example, camera y 10, target y 0 and forward.y -0.5 give -20, so the new position is 20
        // units back along forward from the target, at the same height.
        float distanceAlongForward = (camTransform.position.y - targetPosition.y) / orientation.y;

        Vector3 newpos = new Vector3(orientation.x * distanceAlongForward + targetPosition.x, camTransform.position.y, orientation.z * distanceAlongForward + targetPosition.z);

        CamControl.SetMode(CamMode.free, new MovePosition(newpos, camTransform.rotation, Camera.main.fieldOfView), time);
    }

    public void RewardCoins(Vector3 startPos, int amount)
    {
        UICoins.AddCoins(startPos, amount);
    }

    public void RewardDeco(string id)
    {
        DecoItemInfo decoItem = DecoShop.GetItem(id);

        if(decoItem == null)
        {
            return;
        }

        decoItem.SetState(DecoState.purchased);

        MoveCameraToTarget(decoItem.obj.transform.position, TimeToTarget);
    }

    public void RewardAnimal(string id)
    {
        IapItem iapItem = IngameStore.GetItem(id);

        if(iapItem == null)
        {
            return;
        }

        // The coin price is zeroed only for the BuyPerCoins call and then restored, so the item's
        // stored price is unchanged afterwards.
        int backup = iapItem.coins;
        iapItem.coins = 0;
        IngameStore.BuyPerCoins(iapItem);
        iapItem.coins = backup;

        AnimalType targetAnimalType = AnimalType.undef;
        Animal targetAnimal = null;

        // If several type infos share the IAP id, the last one wins. If none match, the type stays
        // undef.
        foreach(AnimalTypeInfo typeInfo in Game.animalFactory.typeInfos)
        {
            if(typeInfo.iapID == iapItem.id)
            {
                targetAnimalType = typeInfo.type;
            }
        }

        // Picks the last spawned animal of the matching type. If there is no match, targetAnimal
        // stays null and the camera does not move.
        foreach(Animal animal in Game.animalFactory.animals)
        {
            if(animal.props.properties.animalType == targetAnimalType)
            {
                targetAnimal = animal;
            }
        }

        if(targetAnimal != null)
        {
            MoveCameraToTarget(targetAnimal.transform.position, TimeToTarget);
        }
    }
}
