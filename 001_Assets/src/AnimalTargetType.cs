// kind of an animal target, and of the items that serve it
public enum AnimalTargetType
{
	undef,
	Food,
	Drink,
	SpecialFood,
	Clean,
	Dirt,
	Stroke,
	StrokeBrush,
	Play,
	Pose,
	Sleep,
	Touched,
	Outdoor,
	Door,
	In,
	Out
}
