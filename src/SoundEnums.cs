/// <summary>
/// Declares sound ducking choices by category, plus additive and subtractive pocket types.
/// </summary>
public enum SoundDuckingSetting
{
	DoNotDuck,
	OnlyDuckSFX,
	OnlyDuckMusic,
	DuckAll
}

public enum SoundPocketType
{
	Additive,
	Subtractive
}
