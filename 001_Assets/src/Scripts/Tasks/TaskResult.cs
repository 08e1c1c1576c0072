// result of a task update
public enum TaskResult
{
	Running,
	Success
}
