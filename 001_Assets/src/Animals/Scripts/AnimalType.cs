// kind of animal (values stay below 64: AnimalCombination shifts by them)
public enum AnimalType
{
	undef,
	Cat,
	Dog,
	Bunny,
	Hamster,
	GuineaPig,
	Bird,
	Reptile,
	Turtle,
	Foal,
	Fawn,
	Pig,
	Squirrel,
	Sheep,
	Goat,
	Reindeer,
	All,
	None
}
