/// <summary>
/// Empty internal class with no fields or methods.
/// </summary>
internal class Placeholder
{
}
