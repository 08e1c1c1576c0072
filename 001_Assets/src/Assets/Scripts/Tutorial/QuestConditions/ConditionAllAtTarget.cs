/*
 * Fulfilled when every animal of animalType follows a target of targetType. The public counters
 * are recounted on each call.
 */
using UnityEngine;

public class ConditionAllAtTarget : QuestCondition {
    public AnimalType animalType;
    public AnimalTargetType targetType;
    public int numAtTarget = 0;
    public int numAnimals = 0;

    public override bool IsFulfilled() {
        numAnimals = 0;
        numAtTarget = 0;
        var animals = Game.animalFactory.animals;
        for (int i = 0; i < animals.Count; i++) {
            if (animals[i].props.properties.animalType == animalType) {
                numAnimals++;
                // The direct cast lets a null target through, and that animal then counts as not
                // at its target.
                AnimalTarget target = (AnimalTarget)animals[i].GetFollower().target;
                if (target != null && target.type == targetType) {
                    numAtTarget++;
                }
            }
        }
        // Having no animals of the type fails here, even though both counts would be zero and
        // equal.
        return (numAnimals != 0) && (numAtTarget == numAnimals);
    }
}
