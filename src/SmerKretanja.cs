/// <summary>
/// Movement directions; Igra's arrow and offset tables and its Smer property follow this order.
/// </summary>
public enum SmerKretanja {
	Desno,
	Levo,
	Gore,
	Dole
}
