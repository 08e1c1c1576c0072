// result of matching an animal with a visitor
public enum NpcMatchingResult
{
	success,
	wrongAnimal,
	badAnimalCondition
}
