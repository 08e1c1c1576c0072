// condition of a ConditionalActive
public enum ConditionalActiveType
{
	online,
	offline
}
