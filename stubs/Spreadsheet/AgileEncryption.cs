// Replacement for the outside spreadsheet library: password encryption of an OOXML package (agile encryption, AES with SHA-512).
// NPOI 2.7.2 reads such files but its own writers fail (the standard one is not ported, the agile one loses its
// key), so the encrypted container is written here, into an OLE compound file made with NPOI.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NPOI.POIFS.FileSystem;

namespace DevExpress.Spreadsheet {
    static class AgileEncryption {
        const int SegmentSize = 4096, SpinCount = 100000, SaltSize = 16, HashSize = 64;
        static readonly byte[] VerifierInputBlock = { 0xfe, 0xa7, 0xd2, 0x76, 0x3b, 0x4b, 0x9e, 0x79 };
        static readonly byte[] VerifierValueBlock = { 0xd7, 0xaa, 0x0f, 0x6d, 0x30, 0x61, 0x34, 0x4e };
        static readonly byte[] KeyValueBlock = { 0x14, 0x6e, 0x0b, 0xe7, 0xab, 0xac, 0xd0, 0xd6 };
        static readonly byte[] HmacKeyBlock = { 0x5f, 0xb2, 0xad, 0x01, 0x0c, 0xb9, 0xe1, 0xf6 };
        static readonly byte[] HmacValueBlock = { 0xa0, 0x67, 0x7f, 0x02, 0xb2, 0x2c, 0x84, 0x33 };

        /// <summary>The package encrypted with a random key of keyBits, that key kept encrypted under the password.</summary>
        public static byte[] Encrypt(byte[] package, string password, int keyBits) {
            byte[] keySalt = Random(SaltSize), passwordSalt = Random(SaltSize), secretKey = Random(keyBits / 8);
            byte[] verifierInput = Random(SaltSize), hmacKey = Random(HashSize);

            MemoryStream encrypted = new MemoryStream();
            encrypted.Write(BitConverter.GetBytes((long)package.Length), 0, 8);
            for (int segment = 0, offset = 0; offset < package.Length; segment++, offset += SegmentSize) {
                byte[] block = new byte[Math.Min(SegmentSize, package.Length - offset)];
                Array.Copy(package, offset, block, 0, block.Length);
                byte[] cipher = Aes(secretKey, Iv(keySalt, BitConverter.GetBytes(segment)), block);
                encrypted.Write(cipher, 0, cipher.Length);
            }
            byte[] encryptedPackage = encrypted.ToArray();
            byte[] hmacValue;
            using (HMACSHA512 hmac = new HMACSHA512(hmacKey))
                hmacValue = hmac.ComputeHash(encryptedPackage);

            byte[] passwordHash = Hash(Concat(passwordSalt, Encoding.Unicode.GetBytes(password)));
            for (int i = 0; i < SpinCount; i++)
                passwordHash = Hash(Concat(BitConverter.GetBytes(i), passwordHash));
            byte[] PasswordKey(byte[] blockKey) {
                byte[] key = new byte[keyBits / 8];
                Array.Copy(Hash(Concat(passwordHash, blockKey)), key, key.Length);
                return key;
            }

            string parameters = "saltSize=\"16\" blockSize=\"16\" keyBits=\"" + keyBits + "\" hashSize=\"64\" cipherAlgorithm=\"AES\" cipherChaining=\"ChainingModeCBC\" hashAlgorithm=\"SHA512\"";
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n" +
                "<encryption xmlns=\"http://schemas.microsoft.com/office/2006/encryption\" xmlns:p=\"http://schemas.microsoft.com/office/2006/keyEncryptor/password\">" +
                "<keyData " + parameters + " saltValue=\"" + Convert.ToBase64String(keySalt) + "\"/>" +
                "<dataIntegrity encryptedHmacKey=\"" + Convert.ToBase64String(Aes(secretKey, Iv(keySalt, HmacKeyBlock), hmacKey)) +
                "\" encryptedHmacValue=\"" + Convert.ToBase64String(Aes(secretKey, Iv(keySalt, HmacValueBlock), hmacValue)) + "\"/>" +
                "<keyEncryptors><keyEncryptor uri=\"http://schemas.microsoft.com/office/2006/keyEncryptor/password\">" +
                "<p:encryptedKey spinCount=\"" + SpinCount + "\" " + parameters + " saltValue=\"" + Convert.ToBase64String(passwordSalt) + "\"" +
                " encryptedVerifierHashInput=\"" + Convert.ToBase64String(Aes(PasswordKey(VerifierInputBlock), passwordSalt, verifierInput)) + "\"" +
                " encryptedVerifierHashValue=\"" + Convert.ToBase64String(Aes(PasswordKey(VerifierValueBlock), passwordSalt, Hash(verifierInput))) + "\"" +
                " encryptedKeyValue=\"" + Convert.ToBase64String(Aes(PasswordKey(KeyValueBlock), passwordSalt, secretKey)) + "\"/>" +
                "</keyEncryptor></keyEncryptors></encryption>";
            MemoryStream info = new MemoryStream();
            info.Write(new byte[] { 4, 0, 4, 0, 0x40, 0, 0, 0 }, 0, 8);
            byte[] xmlBytes = Encoding.UTF8.GetBytes(xml);
            info.Write(xmlBytes, 0, xmlBytes.Length);

            POIFSFileSystem container = new POIFSFileSystem();
            container.CreateDocument(new MemoryStream(info.ToArray()), "EncryptionInfo");
            container.CreateDocument(new MemoryStream(encryptedPackage), "EncryptedPackage");
            using (MemoryStream result = new MemoryStream()) {
                container.WriteFileSystem(result);
                return result.ToArray();
            }
        }

        static byte[] Random(int length) {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
                generator.GetBytes(bytes);
            return bytes;
        }

        static byte[] Hash(byte[] data) {
            using (SHA512 sha = SHA512.Create())
                return sha.ComputeHash(data);
        }

        static byte[] Concat(byte[] first, byte[] second) {
            byte[] both = new byte[first.Length + second.Length];
            first.CopyTo(both, 0);
            second.CopyTo(both, first.Length);
            return both;
        }

        static byte[] Iv(byte[] salt, byte[] blockKey) {
            byte[] iv = new byte[16];
            Array.Copy(Hash(Concat(salt, blockKey)), iv, 16);
            return iv;
        }

        /// <summary>AES-CBC over the data zero-padded to whole blocks.</summary>
        static byte[] Aes(byte[] key, byte[] iv, byte[] data) {
            byte[] padded = new byte[(data.Length + 15) / 16 * 16];
            data.CopyTo(padded, 0);
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create()) {
                aes.Key = key;
                aes.IV = iv;
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.None;
                using (ICryptoTransform transform = aes.CreateEncryptor())
                    return transform.TransformFinalBlock(padded, 0, padded.Length);
            }
        }
    }
}
