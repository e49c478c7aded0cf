/// <summary>
/// Adds nothing to KontrolaSpecijalki; it only gives that base class a separate component type.
/// </summary>
public class SpecijalkeTreca : KontrolaSpecijalki {
}
