// a task the tutorial may skip when it is resumed
public interface ISkippableTask
{
	bool ShouldBeSkipped { get; }
}
