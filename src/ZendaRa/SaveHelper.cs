/*
 * Static file helpers for LTLocalizationData, covering existence checks, text file creation, and
 * JSON conversion with LitJson. It also includes Rijndael encryption helpers that return base64.
 * SaveData replaces the file with the object's JSON text unencrypted. ReadData parses either a
 * file's contents or the given string into a new LTLocalizationData, and returns null only when
 * the file does not exist.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using LitJson;

namespace ZendaRa
{
    public static class SaveHelper
    {
        //加密密钥
        private const string M_KEY = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

        //判断文件状态，是存在还是不存在
        public static bool IsFileExist(string filePath)
        {
            return File.Exists(filePath);
        }

        //判断文件夹状态，是存在还是不存在
        public static bool IsDirectoryExists(string filePath)
        {
            return Directory.Exists(filePath);
        }

        //创建文件
        public static void CreateFile(string fileName, string content)
        {
            // CreateText overwrites any existing file. A relative fileName is resolved against the
            // process's current directory.
            StreamWriter sw = File.CreateText(fileName);//创建于当前目录  
            sw.Write(content);
            sw.Close();
        }

        //创建文件夹
        public static void CreateDirectory(string filePath)
        {
            // Returns early when the folder exists. Directory.CreateDirectory also creates any
            // missing parent folders.
            if (IsDirectoryExists(filePath) == true)
            {
                return;
            }
            Directory.CreateDirectory(filePath);
        }

        #region 序列化

        /// <summary>  
        /// 序列化对象为Json字符串  
        /// </summary>  
        private static string SerializeObject(LTLocalizationData pObject)
        {
            // The saved text is whatever LTLocalizationData.ToString returns, and
            // DeserializeObject must be able to parse it back.
            return pObject.ToString();
        }

        /// <summary>  
        /// 将Json字符串转换为对象  
        /// </summary>  
        private static LTLocalizationData DeserializeObject(string pString)
        {
            // LitJson throws on malformed text, so a corrupt file makes ReadData throw instead of
            // returning null.
            var jsonData = JsonMapper.ToObject(pString);
            var ltLocl = new LTLocalizationData();
            ltLocl.FromJsonData(jsonData);
            return ltLocl;
        }

        #endregion

        /// <summary>  
        /// 加密  
        /// </summary>  
        /// <param name="pString">待加密的字符串</param>  
        /// <param name="pKey">加密密钥,要求为32位</param>  
        /// <returns>返回加密后的字符串</returns>  
        static string RijndaelEncrypt(string pString, string pKey)
        {
            // Rijndael accepts 16-, 24- or 32-byte keys, and a 32-character ASCII key gives 32
            // UTF-8 bytes. Non-ASCII characters change the byte length and can make it invalid.
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(pKey);
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(pString);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            // ECB uses no IV, so decryption needs only the key. PKCS7 pads to the 16-byte block: a
            // 20-byte string becomes 32 bytes, which is 44 base64 characters.
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        /// <summary>  
        /// 解密  
        /// </summary>  
        /// <param name="pString">待解密的字符串</param>  
        /// <param name="pKey">解密密钥,要求为32位,和加密密钥相同</param>  
        /// <returns>返回解密后的字符串</returns>  
        static string RijndaelDecrypt(string pString, string pKey)
        {
            byte[] keyArray = UTF8Encoding.UTF8.GetBytes(pKey);
            // Input that is not valid base64 throws FormatException here, before any decryption.
            byte[] toEncryptArray = Convert.FromBase64String(pString);

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = keyArray;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = rDel.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            // Decryption only works with the same key, mode and padding that RijndaelEncrypt used.
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>   
        /// 保存数据   
        /// </summary>   
        public static void SaveData(string fileName, LTLocalizationData pObject)
        {
            //如果有这个文件，先删除这个文件  
            if (File.Exists(fileName) == true)
            {
                // Deleting first is not strictly needed, because CreateText also overwrites, but
                // it means a failed write leaves no old file.
                File.Delete(fileName);
            }

            string jsonString = SerializeObject(pObject);  //未加密

            //写入这个文件  
            StreamWriter sw = File.CreateText(fileName);
            sw.Write(jsonString);
            sw.Close();
        }

        /// <summary>  
        /// 读取数据,传入路径,返回对象  
        /// </summary>  
        public static LTLocalizationData ReadData(string str, bool isFile = true)
        {
            // With isFile false, str is treated as the JSON text itself rather than as a path.
            string s = null;
            if (isFile) // 文件路径
            {
                //如果这个文件不存在，则返回null  
                if (File.Exists(str) == false)
                    return null;

                // The whole file is read into one string before parsing.
                StreamReader sr = File.OpenText(str);
                s = sr.ReadToEnd();
                sr.Close();
            }
            else // 字符串
            {
                s = str;
            }

            return DeserializeObject(s);
        }
    }
}
