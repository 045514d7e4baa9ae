/*
 * Saves and loads text as UTF-16 bytes, optionally passing it through JsonEncript on the way out
 * and back, so a file must be loaded with the same flag it was saved with.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System;



[AddComponentMenu("Game/Util/FileLoader")]
public class FileLoader {
	public static void SaveFile( string sOutputFilename, string sJsonData, bool bEncrypt)
	{
		string jsonEncrypt=string.Empty;

		if( bEncrypt ) {
			jsonEncrypt = JsonEncript.Encrypt(sJsonData);
		} else {
			jsonEncrypt = sJsonData;
		}
		// FileMode.Create replaces any existing file; the buffer size is twice the input length,
		// matching UTF-16's two bytes per char.
		FileStream file = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write, FileShare.Write, sJsonData.Length * 2);
		Byte[] bytes = Encoding.Unicode.GetBytes(jsonEncrypt);
		
		file.Write(bytes, 0, bytes.Length);
		file.Close();
	}

	public static bool IsFileExist( string pathFile ) {
		return File.Exists( pathFile );
	}
	
	public static string LoadFile( string sInputFilename, bool bDecript)
	{		
		byte [] bytes = File.ReadAllBytes( sInputFilename );
		// An empty file returns the empty string without decrypting; a missing file makes
		// ReadAllBytes throw.
		if( bytes.Length <= 0 )	return string.Empty;
		
		if( bDecript ) 
			return JsonEncript.Decrypt(Encoding.Unicode.GetString(bytes));
		else
			return Encoding.Unicode.GetString(bytes);
	}
}
