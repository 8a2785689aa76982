/// <summary>
/// Callback signature taking a new gem total and its change, returning nothing.
/// </summary>
public delegate void ChangedGemsHandler(int newGems, int change);
