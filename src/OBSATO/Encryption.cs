/*
 * Encrypts a byte array with an RC4-style stream cipher using a fixed ASCII key, then turns the
 * result into a string with one character per byte.
 */
using System.Text;

namespace OutlookAddin2.OBSATO
{
	internal class Encryption
	{
	    public static string Encrypt(byte[] byteArray)
		{
		    string key = "ENCRYPTION_KEY_PLACEHOLDER";
		    // Key schedule: box starts as the identity permutation 0 to 255 and is shuffled by the
		    // key bytes, taken in turn through i % key.Length.
		    byte[] box = new byte[256];
		    int index1 = 0;
		    int index2 = 0;

            ASCIIEncoding ascii = new ASCIIEncoding();
		    byte[] keys = ascii.GetBytes(key);
		    for (int i = 0; i < 256; i++)
		        box[i] = System.Convert.ToByte(i);
		    
            index1 = 0;
		    for (int i = 0; i < 256; i++)
		    {
		        try
		        {
		            index1 = (index1 + box[i] + keys[i % key.Length]) % 256;
		            byte tmp = box[i];
		            box[i] = box[index1];
		            box[index1] = tmp;
		        }
		        catch (System.Exception)
		        { }
		    }

		    index1 = 0;
		    index2 = 0;
		    // Keystream stage: each byte is XORed in place, so the caller's array is overwritten.
		    // Running the same pass again over the output bytes restores the input.
		    for (long pos = 0; pos < byteArray.Length; pos++)
			{
		        index1 = (index1 + 1) % 256;
		        index2 = (index2 + box[index1]) % 256;
		        byte tmp = box[index1];
		        box[index1] = box[index2];
		        box[index2] = tmp;
                byteArray[pos] = System.Convert.ToByte(byteArray[pos] ^ box[(box[index1] + box[index2]) % 256]);
			}

            // Latin-1 maps each byte to one character, so bytes of 128 and up are kept.
            return Encoding.GetEncoding(28591).GetString(byteArray);
		}

	}
}
