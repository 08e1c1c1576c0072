/*
 * Fulfilled when every animal of animalType got special food today. The public counters keep the
 * tally from the last check.
 */
using UnityEngine;

public class ConditionGotLeckerli : QuestCondition {
    public AnimalType animalType;
    public int numLeckerli = 0;
    public int numAnimals = 0;

    public override bool IsFulfilled() {
        numAnimals = 0;
        numLeckerli = 0;
        var animals = Game.animalFactory.animals;
        for (int i = 0; i < animals.Count; i++) {
            AnimalProperties props = animals[i].props;
            if (props.properties.animalType == animalType) {
                numAnimals++;
                if (props.gotSpecialFoodToday) {
                    numLeckerli++;
                }
            }
        }
        // A zero animal count fails even though 0 equals 0.
        return (numAnimals != 0) && (numLeckerli == numAnimals);
    }
}
