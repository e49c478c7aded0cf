/// <summary>
/// Adds nothing to KontrolaMatrice; it only gives that base class a separate component type.
/// </summary>
public class KontrolaMatriceTetris : KontrolaMatrice {
}
