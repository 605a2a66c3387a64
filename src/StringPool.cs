// The shop's table of hidden strings, as dc: each member returns its own name unless other code
// reads it as a number or a format, or it names what a dc member names.
public static class StringPool
{
	public static string GetString18() { return "GetString18"; }
	public static string GetString30() { return "1"; }
	public static string GetString70() { return "2"; }
	public static string GetString72() { return "GetString72"; }
	public static string GetString73() { return "0"; }
	public static string GetString74() { return "GetString74"; }
	public static string GetString75() { return dc.al(); }
	public static string GetString76() { return "0"; }
	public static string GetString77() { return "0"; }
	public static string GetString78() { return dc.aN(); }
}
