/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding, under one fixed key. Text
 * becomes UTF-8 bytes, goes through the cipher and comes out as Base64, and decryption reverses
 * each step. The 2 variants use the static AesIV, which must be set before they are first called.
 */
using System;
using System.Text;
using System.Security.Cryptography;

// AES暗号（CBC、PKCS7、Base64文字列）
public static class Encoder
{
	// 暗号キー
	private const string AesKey = "b7304884f90f4f67eb23c30c327be9cd";

	// サーバ通信用のIV
	public static string AesIV;

	// サーバ通信用の暗号化
	public static string AesEncrypt2(string text)
	{
		return AesEncrypt(text, AesIV);
	}

	// サーバ通信用の復号
	public static string AesDecrypt2(string text)
	{
		return AesDecrypt(text, AesIV);
	}

	// 暗号化
	public static string AesEncrypt(string text, string iv)
	{
		using (Aes aes = CreateAes(iv))
		using (ICryptoTransform encryptor = aes.CreateEncryptor())
		{
			byte[] src = Encoding.UTF8.GetBytes(text);
			byte[] dst = encryptor.TransformFinalBlock(src, 0, src.Length);
			return Convert.ToBase64String(dst);
		}
	}

	// 復号
	public static string AesDecrypt(string text, string iv)
	{
		using (Aes aes = CreateAes(iv))
		using (ICryptoTransform decryptor = aes.CreateDecryptor())
		{
			byte[] src = Convert.FromBase64String(text);
			byte[] dst = decryptor.TransformFinalBlock(src, 0, src.Length);
			return Encoding.UTF8.GetString(dst);
		}
	}

	private static Aes CreateAes(string iv)
	{
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		// The key string is 32 characters, which gives 32 UTF-8 bytes and so AES-256.
		aes.Key = Encoding.UTF8.GetBytes(AesKey);
		// The IV must encode to exactly 16 bytes, the AES block size, or the assignment throws a
		// CryptographicException. A null iv makes GetBytes throw.
		aes.IV = Encoding.UTF8.GetBytes(iv);
		return aes;
	}
}
