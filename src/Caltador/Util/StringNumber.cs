/*
 * Keeps a number as an invariant-culture string. Each operation parses it to a double and writes
 * the result back.
 */
using System.Globalization;

// a number kept as a string
public class StringNumber {

	public string value = "0";

	public void Set(int v) {
		value = v.ToString(CultureInfo.InvariantCulture);
	}

	public void Add(int v) {
		value = (getDouble() + v).ToString(CultureInfo.InvariantCulture);
	}

	public void Add(float v) {
		value = (getDouble() + v).ToString(CultureInfo.InvariantCulture);
	}

	public int GetInt() {
		// The cast truncates toward zero: "2.7" gives 2 and "-2.7" gives -2.
		return (int)getDouble();
	}

	public float GetFloat() {
		return (float)getDouble();
	}

	public void Reset() {
		value = "0";
	}

	public override string ToString() {
		return value;
	}

	double getDouble() {
		return double.Parse(value, CultureInfo.InvariantCulture);
	}
}
