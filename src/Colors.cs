/*
 * Colour names that Unity rich text understands, for StringLoggingExtensions.Colored; the name of
 * each value is the colour name written into the tag.
 */
public enum Colors
{
	Aqua,
	Black,
	Blue,
	Brown,
	Cyan,
	Green,
	Grey,
	Lime,
	Magenta,
	Orange,
	Purple,
	Red,
	White,
	Yellow,
}
