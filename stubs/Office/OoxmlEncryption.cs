// Replacement for the outside document libraries: password encryption of a saved OOXML package, .docx, .xlsx or .xlsb (ECMA-376 agile and standard encryption).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using NPOI.POIFS.Crypt;
using NPOI.POIFS.Crypt.Standard;
using NPOI.POIFS.FileSystem;
using NPOI.Util;

namespace DevExpress.Office {
    /// <summary>
    /// Writes the package into a compound file as its EncryptionInfo and EncryptedPackage streams. NPOI reads both kinds
    /// but its encryptors give no data stream in this version, so the streams are written here: the standard kind from
    /// the key, header and verifier NPOI makes, the agile kind (AES-128 or AES-256, SHA-512) in full.
    /// </summary>
    static class OoxmlEncryption {
        const int SpinCount = 100000, SegmentSize = 4096;
        static readonly byte[] verifierInputBlock = { 0xfe, 0xa7, 0xd2, 0x76, 0x3b, 0x4b, 0x9e, 0x79 },
            verifierHashBlock = { 0xd7, 0xaa, 0x0f, 0x6d, 0x30, 0x61, 0x34, 0x4e }, keyValueBlock = { 0x14, 0x6e, 0x0b, 0xe7, 0xab, 0xac, 0xd0, 0xd6 },
            hmacKeyBlock = { 0x5f, 0xb2, 0xad, 0x01, 0x0c, 0xb9, 0xe1, 0xf6 }, hmacValueBlock = { 0xa0, 0x67, 0x7f, 0x02, 0xb2, 0x2c, 0x84, 0x33 };

        /// <summary>Agile encryption with a key of agileKeyBits (128 or 256); standard encryption when that is 0.</summary>
        internal static void Write(byte[] package, string password, int agileKeyBits, Stream output) {
            POIFSFileSystem fileSystem = new POIFSFileSystem();
            DataSpaceMapUtils.AddDefaultDataSpace(fileSystem.Root);
            if (agileKeyBits > 0)
                WriteAgile(package, password, agileKeyBits, fileSystem.Root);
            else
                WriteStandard(package, password, fileSystem.Root);
            fileSystem.WriteFileSystem(output);
        }

        /// <summary>EncryptionInfo: version, flags, header with its size, verifier; the package AES-ECB encrypted.</summary>
        static void WriteStandard(byte[] package, string password, DirectoryNode root) {
            EncryptionInfo info = new EncryptionInfo(EncryptionMode.Standard);
            Encryptor encryptor = info.Encryptor;
            encryptor.ConfirmPassword(password);
            DataSpaceMapUtils.CreateEncryptionEntry(root, "EncryptionInfo", new StandardInfoRecord(info));
            byte[] encrypted = Encrypt(encryptor.GetSecretKey().GetEncoded(), null, package);
            root.CreateDocument("EncryptedPackage", new MemoryStream(Length(package).Concat(encrypted).ToArray()));
        }
        sealed class StandardInfoRecord : EncryptionRecord {
            readonly EncryptionInfo info;
            public StandardInfoRecord(EncryptionInfo info) { this.info = info; }
            public void Write(LittleEndianByteArrayOutputStream output) {
                output.WriteShort(info.VersionMajor);
                output.WriteShort(info.VersionMinor);
                output.WriteInt(info.EncryptionFlags);
                ((StandardEncryptionHeader)info.Header).Write(output);
                ((StandardEncryptionVerifier)info.Verifier).Write(output);
            }
        }

        /// <summary>
        /// A random key encrypts the package in 4096-byte segments (AES-CBC, each with its own IV); the key is stored
        /// encrypted with keys derived from the password, with a verifier and an HMAC of the encrypted package.
        /// </summary>
        static void WriteAgile(byte[] package, string password, int keyBits, DirectoryNode root) {
            byte[] keySalt = Random(16), passwordSalt = Random(16), key = Random(keyBits / 8), verifier = Random(16), hmacKey = Random(64);
            MemoryStream encrypted = new MemoryStream();
            encrypted.Write(Length(package), 0, 8);
            for (int offset = 0, segment = 0; offset < package.Length; offset += SegmentSize, segment++) {
                byte[] block = Encrypt(key, Iv(keySalt, BitConverter.GetBytes(segment)), package.Skip(offset).Take(SegmentSize).ToArray());
                encrypted.Write(block, 0, block.Length);
            }
            byte[] hmacValue;
            using (HMACSHA512 hmac = new HMACSHA512(hmacKey))
                hmacValue = hmac.ComputeHash(encrypted.ToArray());

            byte[] hash = Sha512(passwordSalt.Concat(Encoding.Unicode.GetBytes(password)).ToArray());
            for (int i = 0; i < SpinCount; i++)
                hash = Sha512(BitConverter.GetBytes(i).Concat(hash).ToArray());
            byte[] PasswordKey(byte[] block) => Sha512(hash.Concat(block).ToArray()).Take(keyBits / 8).ToArray();

            string parameters = $"saltSize=\"16\" blockSize=\"16\" keyBits=\"{keyBits}\" hashSize=\"64\" cipherAlgorithm=\"AES\" cipherChaining=\"ChainingModeCBC\" hashAlgorithm=\"SHA512\"";
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n" +
                "<encryption xmlns=\"http://schemas.microsoft.com/office/2006/encryption\" xmlns:p=\"http://schemas.microsoft.com/office/2006/keyEncryptor/password\">" +
                $"<keyData {parameters} saltValue=\"{B64(keySalt)}\"/>" +
                $"<dataIntegrity encryptedHmacKey=\"{B64(Encrypt(key, Iv(keySalt, hmacKeyBlock), hmacKey))}\" encryptedHmacValue=\"{B64(Encrypt(key, Iv(keySalt, hmacValueBlock), hmacValue))}\"/>" +
                "<keyEncryptors><keyEncryptor uri=\"http://schemas.microsoft.com/office/2006/keyEncryptor/password\">" +
                $"<p:encryptedKey spinCount=\"{SpinCount}\" {parameters} saltValue=\"{B64(passwordSalt)}\"" +
                $" encryptedVerifierHashInput=\"{B64(Encrypt(PasswordKey(verifierInputBlock), passwordSalt, verifier))}\"" +
                $" encryptedVerifierHashValue=\"{B64(Encrypt(PasswordKey(verifierHashBlock), passwordSalt, Sha512(verifier)))}\"" +
                $" encryptedKeyValue=\"{B64(Encrypt(PasswordKey(keyValueBlock), passwordSalt, key))}\"/>" +
                "</keyEncryptor></keyEncryptors></encryption>";
            byte[] info = new byte[] { 4, 0, 4, 0, 0x40, 0, 0, 0 }.Concat(Encoding.UTF8.GetBytes(xml)).ToArray();
            root.CreateDocument("EncryptionInfo", new MemoryStream(info));
            encrypted.Position = 0;
            root.CreateDocument("EncryptedPackage", encrypted);
        }

        /// <summary>AES with zero padding to the block size: CBC with the given IV, or ECB without one.</summary>
        static byte[] Encrypt(byte[] key, byte[] iv, byte[] data) {
            using (Aes aes = Aes.Create()) {
                aes.Mode = iv == null ? CipherMode.ECB : CipherMode.CBC;
                aes.Padding = PaddingMode.Zeros;
                aes.Key = key;
                if (iv != null) aes.IV = iv;
                return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }
        static byte[] Iv(byte[] salt, byte[] block) => Sha512(salt.Concat(block).ToArray()).Take(16).ToArray();
        static byte[] Sha512(byte[] data) { using (SHA512 sha = SHA512.Create()) return sha.ComputeHash(data); }
        static byte[] Random(int size) { byte[] bytes = new byte[size]; using (RandomNumberGenerator random = RandomNumberGenerator.Create()) random.GetBytes(bytes); return bytes; }
        static byte[] Length(byte[] package) => BitConverter.GetBytes((long)package.Length);
        static string B64(byte[] bytes) => Convert.ToBase64String(bytes);
    }
}
