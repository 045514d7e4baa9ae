using UnityEngine;
using System.IO.Compression;


public static class CompressString {

	public static string Compression( string a ) {
		return a;
	}
	public static string DeCompression(string a) {
		return a;
	}
}
