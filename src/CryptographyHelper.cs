using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WelveVex
{
	/// <summary>
	/// Reversible encryption of short texts, such as the stored password, keyed by a key string.
	/// The result is base64 text: a random IV followed by the AES cipher text.
	/// </summary>
	public class CryptographyHelper
	{
		private static readonly byte[] _salt = Encoding.UTF8.GetBytes("WelveVex.CryptographyHelper");

		/// <summary>
		/// Null stays null. The algorithm number is kept for the callers; 0 is AES.
		/// </summary>
		public static string EncodeToBase64(int algorithm, string key, string text)
		{
			if (text == null)
			{
				return null;
			}
			using (Aes aes = CreateAes(key))
			{
				aes.GenerateIV();
				using (MemoryStream stream = new MemoryStream())
				{
					stream.Write(aes.IV, 0, aes.IV.Length);
					using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] plain = Encoding.UTF8.GetBytes(text);
						crypto.Write(plain, 0, plain.Length);
					}
					return Convert.ToBase64String(stream.ToArray());
				}
			}
		}

		public static string DecodeFromBase64(int algorithm, string key, string text)
		{
			if (text == null)
			{
				return null;
			}
			byte[] data = Convert.FromBase64String(text);
			using (Aes aes = CreateAes(key))
			{
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				using (MemoryStream stream = new MemoryStream(data, iv.Length, data.Length - iv.Length))
				using (CryptoStream crypto = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Read))
				using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
				{
					return reader.ReadToEnd();
				}
			}
		}

		private static Aes CreateAes(string key)
		{
			Aes aes = Aes.Create();
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(key, _salt, 1000))
			{
				aes.Key = derive.GetBytes(32);
			}
			return aes;
		}
	}
}
