// state of a TargetFollower
public enum FollowerState
{
	WaitingForTarget,
	Approaching,
	IdleIn,
	IdleLoop,
	IdleOut
}
