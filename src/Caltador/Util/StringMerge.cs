using System.Text;

// appends with +=, the whole in text
public class StringMerge {

	StringBuilder builder = new StringBuilder();

	public string text {
		get {
			return builder.ToString();
		}
	}

	public static StringMerge operator +(StringMerge s, string add) {
		s.builder.Append(add);
		return s;
	}
}
