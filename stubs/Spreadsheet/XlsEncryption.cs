// Replacement for the outside spreadsheet library: password encryption of an Excel 97-2003 workbook (.xls, .xlt),
// RC4 as [MS-XLS] 2.2.10 and [MS-OFFCRYPTO] 2.3.6 set out, written here because NPOI writes no encrypted BIFF8.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using NPOI.HSSF.Model;
using NPOI.HSSF.Record;
using NPOI.HSSF.Record.Crypto;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.Util;

namespace DevExpress.Spreadsheet {
    static class XlsEncryption {
        /// <summary>
        /// A FILEPASS record (RC4, salt, verifier and its MD5 hash encrypted with the block 0 key) goes after the globals'
        /// BOF, so that NPOI counts it in the sheets' stream positions; then every record's data in the Workbook stream is
        /// encrypted with the RC4 key of its 1024-byte block, save the records and the BoundSheet8 field left plain.
        /// </summary>
        internal static byte[] Write(HSSFWorkbook book, string password) {
            byte[] salt = new byte[16], verifier = new byte[16], hash;
            using (RandomNumberGenerator random = RandomNumberGenerator.Create()) {
                random.GetBytes(salt);
                random.GetBytes(verifier);
            }
            using (MD5 md5 = MD5.Create())
                hash = md5.ComputeHash(verifier);
            Biff8EncryptionKey key = Biff8EncryptionKey.Create(password, salt);
            Biff8RC4 rc4 = new Biff8RC4(0, key);
            rc4.Xor(verifier, 0, 16);
            rc4.Xor(hash, 0, 16);
            DataRecord filePass = new DataRecord(FilePassRecord.sid, new byte[] { 1, 0, 1, 0, 1, 0 }.Concat(salt).Concat(verifier).Concat(hash).ToArray());
            // The record list that keeps NPOI's positions of the globals' records as they move.
            WorkbookRecordList records = (WorkbookRecordList)typeof(InternalWorkbook).GetField("records", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(book.Workbook);
            records.Add(1, filePass);
            MemoryStream written = new MemoryStream();
            try {
                book.Write(written, true);
            }
            finally {
                records.Remove(filePass);
            }
            POIFSFileSystem files = new POIFSFileSystem(new MemoryStream(written.ToArray()));
            byte[] stream;
            using (DocumentInputStream input = files.CreateDocumentInputStream("Workbook")) {
                stream = new byte[input.Available()];
                input.ReadFully(stream);
            }
            rc4 = new Biff8RC4(0, key);
            for (int position = 0; position + 4 <= stream.Length;) {
                int sid = LittleEndian.GetUShort(stream, position), size = LittleEndian.GetUShort(stream, position + 2);
                rc4.SkipTwoBytes();
                rc4.SkipTwoBytes();
                position += 4;
                int plain = new[] { BOFRecord.sid, FilePassRecord.sid, 0x194, 0x195, InterfaceHdrRecord.sid, 0x196, 0x138 }.Contains((short)sid) ? size
                    : sid == BoundSheetRecord.sid ? 4 : 0;
                byte[] kept = stream.Skip(position).Take(plain).ToArray();
                rc4.Xor(stream, position, size);
                kept.CopyTo(stream, position);
                position += size;
            }
            files.CreateOrUpdateDocument(new MemoryStream(stream), "Workbook");
            using (MemoryStream output = new MemoryStream()) {
                files.WriteFileSystem(output);
                return output.ToArray();
            }
        }
    }

    /// <summary>A record written as its type and data bytes, for the records NPOI cannot make.</summary>
    class DataRecord : StandardRecord {
        readonly short sid;
        readonly byte[] data;
        public DataRecord(int sid, byte[] data) {
            this.sid = (short)sid;
            this.data = data;
        }
        public override short Sid => sid;
        protected override int DataSize => data.Length;
        public override void Serialize(ILittleEndianOutput output) => output.Write(data);
    }
}
