/*
 * Encrypts strings with DES into Base64 text and reverses the process, using the Skey bytes as
 * both key and IV. Decrypt therefore recovers only what Encrypt produced with the same Skey.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;


[AddComponentMenu("Game/Util/JsonEncript")]
public class JsonEncript {
	
	
	static byte[] Skey = new System.Text.ASCIIEncoding().GetBytes("KEY_HERE");
	
	/// <summary>
	/// The buffer is read as UTF-16 text; with bDecript set, that text must be Base64 ciphertext,
	/// otherwise it is returned as read.
	/// </summary>
	public static string Decrypt(byte[] fileBuffer, bool bDecript) {
		if( bDecript )
			return Decrypt( System.Text.Encoding.Unicode.GetString( fileBuffer ) );
		return System.Text.Encoding.Unicode.GetString( fileBuffer );
	}
	
	/// <summary>
	/// 평문 문자열을 인자로 받아서 DES 암호화
	/// </summary>
	public static string Encrypt( string p_data )
	{
		if (Skey.Length != 8)
		{
			throw (new Exception("Invalid key. Key length must be 8 byte."));
		}
		
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = Skey;
		des.IV  = Skey;
		
		MemoryStream encStream  = new MemoryStream();
		CryptoStream sEncrypt   = new CryptoStream( encStream , des.CreateEncryptor() , CryptoStreamMode.Write );
		
		//인코딩
		byte[] plindata = System.Text.Encoding.UTF8.GetBytes( p_data.ToCharArray() );
		
		//문자열 암호화
		sEncrypt.Write( plindata, 0, plindata.Length );
		// FlushFinalBlock pads and writes the last block; a 5-byte UTF-8 input becomes one 8-byte
		// block, returned as 12 Base64 characters.
		sEncrypt.FlushFinalBlock();
		
		//암호화된 문자열을 BAES64 인코딩해서 리턴
		return Convert.ToBase64String( encStream.ToArray() );
	}
	
	/// <summary>
	/// 암호화 문자열을 인자로 받아서 DES 복호화
	/// </summary>
	public static string Decrypt( string p_data )
	{
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = Skey;
		des.IV  = Skey;
		
		MemoryStream decStream  = new MemoryStream();
		CryptoStream sDecrypt   = new CryptoStream( decStream , des.CreateDecryptor() , CryptoStreamMode.Write );
		
		//BASE64 디코딩
		byte[] cryptdata = System.Convert.FromBase64String( p_data );
		
		//문자열 복호화
		sDecrypt.Write( cryptdata, 0, cryptdata.Length );
		// FlushFinalBlock strips the padding and throws a CryptographicException when the padding
		// does not check out, as with data from another key.
		sDecrypt.FlushFinalBlock();
		
		return System.Text.Encoding.UTF8.GetString(decStream.ToArray()) ;
	}
	
	
}
