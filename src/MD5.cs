using System.Text;

/// <summary>
/// Lower-case hex MD5 digest of a string's UTF-8 bytes.
/// </summary>
public class MD5 {
	
	public static string sum(string s) {
		return System.Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(s)));
	}
}
