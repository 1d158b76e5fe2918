/// <summary>
/// Spin of a ShieldRotate: client turns slowly backwards, server fast forwards.
/// </summary>
public enum TypeRotate {
	client,
	server
}
