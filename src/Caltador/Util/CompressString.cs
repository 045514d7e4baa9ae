/*
 * Returns the given text unchanged from both Compression and DeCompression.
 */
using UnityEngine;
using System.IO.Compression;


public static class CompressString {

	public static string Compression( string text ) {
		return text;
	}
	public static string DeCompression(string text) {
		return text;
	}
}
