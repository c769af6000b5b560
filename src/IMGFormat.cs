/// <summary>
/// Enumerates two image formats, Tga and Jpg, as the only choices.
/// </summary>
public enum IMGFormat
{
    Tga, Jpg
}
