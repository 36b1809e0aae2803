/*
 * Names of the sounds the SoundManager plays; each matches the name of one of its child audio
 * objects.
 */
public enum AudioName
{
	ButtonClick,
	LevelDone,
	GameplayMusic,
	GameplayDisco,
	RobotBroken,
}
