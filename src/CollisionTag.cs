/// <summary>
/// Tags kept in a body's userData, telling what the other body in a contact is.
/// </summary>
public static class CollisionTag
{
	public const int Blob = 1;
	public const int BlobTrigger = 2;
	public const int Wall = 3;
	public const int Ground = 4;
	public const int Roof = 5;
}
