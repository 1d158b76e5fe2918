/// <summary>
/// Pipe entrances: Ngang is entered sideways, Doc downward.
/// </summary>
public enum TypeMatCong {
	Ngang,
	Doc
}
