/*
 * Symmetric encryption helpers in three forms: DES over a whole file in place, DES between a
 * string and bytes with a key taken from ms_strKeyMagic, and Triple DES between a string and
 * Base64 text with a key and IV from the caller. The DES methods take the ASCII bytes of a string
 * as the key and use the same bytes as the IV. A key string must therefore encode to 8 bytes, the
 * DES key and block size, or the provider throws. The file methods read the whole file, transform
 * it in memory, then truncate and rewrite the same path. Encrypting and then decrypting with the
 * same key string restores the original content.
 */
using System.Security.Cryptography;
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// DES 알고리즘을 이용하여 파일 및 스트링에 대한 암호화 기능을 제공
/// </summary>
public class Encryption {
    /// <summary>
    /// The string Encrypt and Decrypt methods use element 1 of this array only.
    /// </summary>
    public static string[] ms_strKeyMagic = new string[] { "KEY_MAGIC", "KEYMAGIC", "KEY_MAGIC_2" };                   // 8 바이트 함수키
    public static string[] ms_strKeyMagic128 = new string[] { "KEY_MAGIC_128_00", "KEY_MAGIC_128_01", "KEY_MAGIC_128_02" }; // 16 바이트 함수키
    public static string[] ms_strKeyMagic128IV = new string[] { "IV_PHD_0", "IV_PHD_1", "IV_PHD_2", "IV_PHD_3", "IV_PHD_04" };   // 8 바이트 Initial Vector 

    #region byte 와 string 타입 변환 
    /// <summary>
    /// ASCII gives one byte per character and turns characters outside ASCII into '?'. A key's byte
    /// length therefore equals its string length.
    /// </summary>
    static byte[] Convert_StringToBytes(string strData) {
        return Encoding.ASCII.GetBytes(strData);
    }

    static string Convert_BytesToString(byte[] data) {
        return Encoding.ASCII.GetString(data);
    }

    #endregion

    /// <summary>
    /// 지정된 파일을 암호화 
    /// </summary>
    /// <param name="strKey">암호화에 사용될 키</param>
    /// <param name="strFilepath">암호화될 파일 경로</param>
    public static void Encrypt(string strKey, string strFilepath) {
        byte[] Kb = Encoding.ASCII.GetBytes(strKey);
        // FileShare.None keeps other openers out while the plaintext is being read.
        FileStream fin = new FileStream(strFilepath,
                                        FileMode.Open,
                                        FileAccess.Read,
                                        FileShare.None);

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = Kb;
        des.IV = Kb;

        MemoryStream memStream = new MemoryStream();

        CryptoStream cs = new CryptoStream(memStream, des.CreateEncryptor(), CryptoStreamMode.Write);

        byte[] bt = new byte[fin.Length];
        fin.Read(bt, 0, bt.Length);
        fin.Close();

        cs.Write(bt, 0, bt.Length);
        // FlushFinalBlock writes the padded last block. Without it the trailing bytes would never
        // reach memStream.
        cs.FlushFinalBlock();

        // Truncate empties the file before writing, so the ciphertext replaces the plaintext at
        // the same path.
        FileStream fout = new FileStream(strFilepath, FileMode.Truncate,
        FileAccess.Write, FileShare.Read);
        // GetBuffer returns the stream's internal array, which can be longer than the data. Length
        // limits the write to the bytes actually produced.
        fout.Write(memStream.GetBuffer(), 0, (int)memStream.Length);
        fout.Flush();
        fout.Close();
    }

    /// <summary>
    /// 지정된 파일을 복호화 
    /// </summary>
    /// <param name="strKey">복호화에 사용될 키</param>
    /// <param name="strFilepath">복호화될 파일 경로</param>
    public static void Descrypt(string strKey, string strFilepath) {
        byte[] key = Encoding.ASCII.GetBytes(strKey);

        //파일 내용 읽기
        byte[] inputByteArray;
        using (FileStream fin = new FileStream(
                                    strFilepath,
                                    FileMode.Open,
                                    FileAccess.Read,
                                    FileShare.None)) {
            inputByteArray = new byte[fin.Length];
            fin.Read(inputByteArray, 0, inputByteArray.Length);
            fin.Close();
        }

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = key;
        des.IV = key;

        //복호화하여 파일에 쓰기
        using (MemoryStream memStream = new MemoryStream()) {
            using (CryptoStream cs = new CryptoStream(
                                                memStream, des.CreateDecryptor(),
                                                CryptoStreamMode.Write)) {

                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // If the padding is invalid, FlushFinalBlock throws before the output file is
                // opened, so the file on disk stays unchanged.
                cs.FlushFinalBlock();
                using (FileStream fout = new FileStream(
                                                strFilepath,
                                                FileMode.Truncate,
                                                FileAccess.Write,
                                                FileShare.ReadWrite)) {
                    fout.Write(memStream.GetBuffer(), 0, (int)memStream.Length);
                    fout.Flush();
                    fout.Close();
                }
            }
        }
    }

    /// <summary>
    /// 스트링을 암호화 
    /// </summary>
    /// <param name="ToEncrypt">암호화될 스트링</param>
    /// <returns>암호화된 결과 스트링 데이터</returns>
    public static byte[] Encrypt(string ToEncrypt) {
        byte[] key = Convert_StringToBytes(ms_strKeyMagic[1]);

        byte[] inputByteArray = Convert_StringToBytes(ToEncrypt);

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = key;
        des.IV = key;

        ICryptoTransform desEncrypt = des.CreateEncryptor();
        // TransformFinalBlock pads and encrypts the whole input in one call. The result is a
        // multiple of 8 bytes, and an empty string still gives 8 bytes.
        byte[] result = desEncrypt.TransformFinalBlock(inputByteArray, 0, inputByteArray.Length);

        des.Clear();

        return result;
    }

    /// <summary>
    /// 스트링을 복호화 
    /// </summary>
    /// <param name="toDescryptArray">복호화될 스트링</param>
    /// <returns>복호화된 결과 스트링 데이터</returns>
    public static string Decrypt(byte[] toDescryptArray) {
        byte[] key = Convert_StringToBytes(ms_strKeyMagic[1]);

        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Key = key;
        des.IV = key;

        ICryptoTransform desEncrypt = des.CreateDecryptor();
        byte[] result = desEncrypt.TransformFinalBlock(toDescryptArray, 0, toDescryptArray.Length);

        des.Clear();

        // The plaintext is read back as ASCII, matching how Encrypt(string) encoded it.
        return Convert_BytesToString(result);
    }

    #region 3DES

    //Call the function and Pass the Data on which you want to perifrm the encryption and the key
    public static string _3DES_EncryptTextToMemory(string Data, byte[] Key, byte[] IV) {
        // Unlike the DES string methods, this encodes the text as UTF-8 and returns the ciphertext
        // as Base64. A CryptographicException is logged and yields null; any other exception type
        // propagates.
        try {
            // Create a MemoryStream.
            MemoryStream mStream = new MemoryStream();

            // Create a CryptoStream using the MemoryStream 
            // and the passed key and initialization vector (IV).
            CryptoStream cStream = new CryptoStream(mStream, 
                                                    new TripleDESCryptoServiceProvider().CreateEncryptor(Key, IV),
                                                    CryptoStreamMode.Write);

            // Convert the passed string to a byte array.
            byte[] toEncrypt = Encoding.UTF8.GetBytes(Data);

            // Write the byte array to the crypto stream and flush it.
            cStream.Write(toEncrypt, 0, toEncrypt.Length);
            cStream.FlushFinalBlock();

            // Get an array of bytes from the 
            // MemoryStream that holds the 
            // encrypted data.
            byte[] toret = mStream.ToArray();

            // Close the streams.
            cStream.Close();
            mStream.Close();

            // Return the encrypted buffer.
            return Convert.ToBase64String(toret);

        } catch (CryptographicException ex) {
            // Display a message for the user.
            Debug.LogError("A Cryptographic error occurred: " + ex.Message);

            return null;
        }
    }

    public static string _3DES_DecryptTextFromMemory(string strData, byte[] Key, byte[] IV) {
        try {
            // Convert the encrypted text string to a byte array.
            byte[] encrypted = Convert.FromBase64String(strData);

            // Create a new MemoryStream using the passed array of encrypted data.
            MemoryStream msDecrypt = new MemoryStream(encrypted);

            // Create a CryptoStream using the MemoryStream and the passed key and initialization vector (IV).
            CryptoStream csDecrypt = new CryptoStream(msDecrypt, new TripleDESCryptoServiceProvider().CreateDecryptor(Key, IV), CryptoStreamMode.Read);

            // Create buffer to hold the decrypted data.
            byte[] fromEncrypt = new byte[encrypted.Length];

            // Read the decrypted data out of the crypto stream
            // and place it into the temporary buffer.
            csDecrypt.Read(fromEncrypt, 0, fromEncrypt.Length);

            //Convert the buffer into a string and return it.
            return new UTF8Encoding().GetString(fromEncrypt);
        } catch (CryptographicException ex) {
            // Display a message for the user.
            Debug.LogError("A Cryptographic error occurred: " + ex.Message);

            return null;
        }
    }

    #endregion
}
