/*
 * Stores and verifies a password as an HMAC-MD5 tag. The key is built from the password's
 * characters, each cut to one byte, and the data is the fixed Message string. ChangePassword
 * overwrites the file in the default settings directory with the 16-byte tag. Check recomputes the
 * tag for a candidate and compares it with the bytes read back. When the file is missing, Check
 * can first create it from the empty password, so "" is then accepted.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace DAQ
{
	class PasswordChecker
	{
		public static string PasswordFileName = "passwd";
		public static string PasswordFileDirectory
		{
			get { return ApplicationConfigurator.DefaultSettingsDirectory; }
		}
		public static string PasswordFilePath
		{
			get { return Path.Combine(ApplicationConfigurator.DefaultSettingsDirectory, PasswordFileName); }
		}

		public static string Message = "akldjfkldfdfj";

		/// <summary>
		/// Private constructor: the class is used only through its static members.
		/// </summary>
		private PasswordChecker()
		{
		}

		public static bool Check(string password, bool createIfNotExists)
		{
			// Make sure file exists.
			if (!File.Exists(PasswordFilePath) && createIfNotExists)
			{
				// If the file is missing and createIfNotExists is false, opening it in
				// ReadHashFromFile throws instead.
				ChangePassword("");
			}
			// Read file.
			byte[] encryptedPassword = ReadHashFromFile(PasswordFilePath);

			byte[] hashValue, Hash, Key;
			
			// Initialize buffers
			Hash = new byte[Message.Length];
			// Casting each char to byte keeps only its low 8 bits, e.g. 'A' (0x41) becomes 0x41,
			// and characters above 0xFF lose their high byte.
			Key = new byte[password.Length];

			for (int i = 0; i < Message.Length; i++)
			{
				byte a = (byte)Message[i];
				Hash[i] = a;
			}

			for (int i = 0; i < password.Length; i++)
			{
				byte a = (byte)password[i];
				Key[i] = a;
			}

			// Create a MAC
			HMACMD5 hmACMD5 = new HMACMD5(Key);

			// Compute the hash value of the message.
			hashValue = hmACMD5.ComputeHash(Hash);

			// An MD5-based HMAC is 16 bytes, matching the buffer ReadHashFromFile fills, so the
			// loop below covers the whole tag.
			if (hashValue.Length != encryptedPassword.Length)
				return false;
			for (int i = 0; i < 16; i++)
				if (hashValue[i] != encryptedPassword[i])
					return false;
			return true;
		}

		public static void ChangePassword(string newPassword)
		{
			byte[] hashValue, Hash, Key;
			
			// Initialize buffers
			Hash = new byte[Message.Length];
			Key = new byte[newPassword.Length];

			for (int i = 0; i < Message.Length; i++)
			{
				byte a = (byte)Message[i];
				Hash[i] = a;
			}

			for (int i = 0; i < newPassword.Length; i++)
			{
				byte a = (byte)newPassword[i];
				Key[i] = a;
			}

			// Create a MAC
			HMACMD5 hmACMD5 = new HMACMD5(Key);

			// Compute the hash value of the message.
			hashValue = hmACMD5.ComputeHash(Hash);
			// Save the hash value in a filestream
			FileStream fs = null;
			try
			{
				// FileMode.Create truncates an existing file, so only the newest tag remains.
				fs = new FileStream(PasswordFilePath, FileMode.Create);
				fs.Write(hashValue, 0, hashValue.Length);
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}
		}

		private static byte[] ReadHashFromFile(string fileName)
		{
			FileStream fs = null;

			byte[] encryptedPassword = new byte[16];

			try
			{
				fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
				int offSet = 0;
				// A file shorter than 16 bytes is rejected. Bytes past the 16th are never read.
				if (fs.Read(encryptedPassword, offSet, encryptedPassword.Length) < encryptedPassword.Length)
				{
					throw new Exception("Invalid hash value!");
				}
			}
			finally
			{
				if (fs != null)
					fs.Close();
			}

			return encryptedPassword;
		}
	}
}
