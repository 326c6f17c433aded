/*
 * Encrypts strings to AES bytes and decrypts them back with one static provider, key and IV, so
 * output from Encrypt can only be read back by Decrypt using the same key and IV. Text goes
 * through StreamWriter and StreamReader, which default to UTF-8.
 */
namespace FenvoBex.TruNav.Common
{
	using System.IO;
	using System.Security.Cryptography;

	public class Encrypter
	{
		static AesCryptoServiceProvider aes = new AesCryptoServiceProvider();
		static byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		static byte[] iv = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		public static byte[] Encrypt(string plainText)
		{
			var encryptor = aes.CreateEncryptor(key, iv);

			using (var ms = new MemoryStream())
			{
				using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
				{
					using (StreamWriter sw = new StreamWriter(cs))
					{
						sw.Write(plainText);
					}

					// The array is read after the StreamWriter is disposed, because that disposes
					// the CryptoStream and writes the final padded block. MemoryStream.ToArray
					// still works after the stream is closed.
					return ms.ToArray();
				}
			}
		}

		public static string Decrypt(byte[] cipherText)
		{
			ICryptoTransform decryptor = aes.CreateDecryptor(key, iv);

			using (MemoryStream ms = new MemoryStream(cipherText))
			{
				using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
				{
					using (StreamReader sr = new StreamReader(cs))
					{
						return sr.ReadToEnd();
					}
				}
			}
		}
	}
}
