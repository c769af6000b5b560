/// <summary>
/// Has no members. Being internal, it is visible only inside its own assembly.
/// </summary>
internal class UnusedHelper
{
}
