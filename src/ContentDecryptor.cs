// The game's decryptor of the song list musListX downloads and saves: base64 text of IV (16 bytes) + AES-256-CBC
// ciphertext (PKCS7), the key being SHA-256 of the key text (UTF-8). Text that does not decrypt gives "".
using System;
using System.Security.Cryptography;
using System.Text;
public class ContentDecryptor
{
	public void Decrypt(string input, string key, out string output)
	{
		output = string.Empty;
		try
		{
			byte[] data = Convert.FromBase64String(input);
			using (Aes aes = Aes.Create())
			{
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
				byte[] iv = new byte[16];
				Array.Copy(data, iv, 16);
				output = Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(data, 16, data.Length - 16), iv, PaddingMode.PKCS7));
			}
		}
		catch (Exception)
		{
		}
	}
}
