/// <summary>
/// The pop-up that rises from a hit block: a coin sprite or a score text.
/// </summary>
public enum TypeItem {
	coin,
	text
}
