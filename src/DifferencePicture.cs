/*
 * Which of a level's two pictures a difference marker sits on.
 */
public enum DifferencePicture
{
	Picture1,
	Picture2,
}
