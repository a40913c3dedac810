/// <summary>
/// Declares an empty Program class with no members or entry point.
/// </summary>
class Program
{
}
