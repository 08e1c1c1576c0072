// which permission popup is shown
public enum PermissionRequestMode
{
	off,
	request,
	warning,
	play_game_services
}
