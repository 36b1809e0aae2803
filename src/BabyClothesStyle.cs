/*
 * What the baby wears in an activity; BabyCharacter.SetBabyClothes switches the clothing objects
 * for each value.
 */
public enum BabyClothesStyle
{
	Naked,
	Sleep,
	Lunch,
	Play,
}
