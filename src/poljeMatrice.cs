/// <summary>
/// A board cell's column x and row y.
/// </summary>
public struct poljeMatrice {
	public int x;
	public int y;
}
