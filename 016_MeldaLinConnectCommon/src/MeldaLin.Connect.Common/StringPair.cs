/*
 * A mutable pair of strings. Both properties are required, so every object initializer must set
 * First and Second.
 */
namespace MeldaLin.Connect.Common {
internal class StringPair {
	private string first;
	public required string First {
		get {
			return first;
		}
		set {
			first = value;
		}
	}
	private string second;
	public required string Second {
		get {
			return second;
		}
		set {
			second = value;
		}
	}
}
}
