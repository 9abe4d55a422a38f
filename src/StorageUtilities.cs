using UnityEngine;
using Storage;
using System.Text;

public class StorageUtilities {

	/// <summary>
	/// UTF-8 round-trips any string, so ByteArrayToString restores the original text.
	/// </summary>
	public static byte[] StringToByteArray(string data)
	{		
		// Store the string as bytes using UTF-8 encoding.
		return Encoding.UTF8.GetBytes(data);
	}
	
	public static string ByteArrayToString(byte[] data)
	{		
		// Transform the bytes back into a string using UTF-8 encoding.
		return Encoding.UTF8.GetString(data);
	}
	
}
