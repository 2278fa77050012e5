/*
 * Parses Intel HEX text into records. Each line that starts with a colon is split into a byte
 * count, a 16-bit address, a record type and data, and its checksum is verified before it becomes
 * a QuanelinIntelHexRecord. QuanelinIntelHexFile is created through FromFile, which loads
 * immediately. A reload builds a new list and swaps it in only after every line has parsed.
 * Callers then read records by type, the concatenated data bytes, or a one-byte checksum over
 * those bytes. A record can also present its data as SmBusWord pairs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Collections;
using OBDEREN.PRINOMEX.Domain.Protocols.SmBus;

namespace Linear.Common.Utilities
{
    /// <summary>
    /// One parsed line: type, 16-bit address and data bytes, which are copied into an array when
    /// the record is built.
    /// </summary>
    public class QuanelinIntelHexRecord
    {
        /// <summary>
        /// Another name for Address, with a setter; both use the same field.
        /// </summary>
        public ushort PageAddress { get {return _address;} set { _address = value; } }

        public uint Size {get{ return (uint)_recordBytes.Length;}}

        /// <summary>
        /// Values match the two-digit type field of a HEX line. Enum.Parse accepts any number
        /// there, so a field such as 07 gives a value outside these names.
        /// </summary>
        public enum eRecordType
        {
            DataRecord = 0,
            EofRecord = 1,
            ExtendedSegmentAddressRecord = 2,
            StartSegmentAddressRecord = 3,
            ExtendedLinearAddressRecord = 4,
            StartLinearAddressRecord = 5
        }
            
        private readonly byte[] _recordBytes;

        private int mBytesLeft;

        private int mCurrentByte { get { return _recordBytes.Length - mBytesLeft; } }

        private ushort _address;

        private eRecordType _recordType;

        public byte[] Bytes { get { return _recordBytes; } }

        /// <summary>
        /// Pairs bytes as low then high. Bytes {0x12, 0x34, 0x56} give one word (low 0x12, high
        /// 0x34); a trailing odd byte is not included.
        /// </summary>
        public SmBusWord[] Words 
        {
            get 
            {
                List<SmBusWord> mWords = new List<SmBusWord>();

                byte mLowByte = 0;
                byte mHighByte = 0;

                for (int c = 0; c < _recordBytes.Length; c++)
                {
                    if (c % 2 == 0)
                    {
                        mLowByte = _recordBytes[c];
                    }
                    else
                    {
                        mHighByte = _recordBytes[c];
                        mWords.Add(new SmBusWord(mLowByte, mHighByte));
                    }
                }

                return mWords.ToArray();
            }
        }

        private QuanelinIntelHexRecord()
        {
        }

        public byte[] RecordBytes
        {
            get { return _recordBytes; }
        }

        public ushort Address
        {
            get { return _address; }
        }

        public eRecordType RecordType
        {
            get { return _recordType; }
        }

        /// <summary>
        /// The list is copied, so later changes to it do not reach the record.
        /// </summary>
        public QuanelinIntelHexRecord(eRecordType recordType, ushort address, List<byte> recordBytes)
        {
            _recordType = recordType;
            _address = address;
            _recordBytes = recordBytes.ToArray();
        }

        public int BytesLeft { get { return mBytesLeft; } }

        public void AddByte(byte b)
        {
            System.Diagnostics.Debug.Assert(mBytesLeft>0);

            _recordBytes[mCurrentByte] = b;
            mBytesLeft--;
        }




    }

    public class QuanelinIntelHexFile
    {
        public const int DEFAULT_PAGE_SIZE = 16;

        private List<QuanelinIntelHexRecord> _hexRecords = new List<QuanelinIntelHexRecord>();

        public List<QuanelinIntelHexRecord> HexRecords
        {
            get { return _hexRecords; }
        }

        /// <summary>
        /// Two's-complement checksum of AllBytes: adding it to the byte sum gives 0. Bytes 0x10 and
        /// 0xF5 sum to 0x05 modulo 256, so the result is 0xFB.
        /// </summary>
        public byte WholeFileChecksum
        {
            get
            {
                byte sum = 0;



                foreach (var b in AllBytes)
                {
                    sum += b;
                }

                return (byte)(-sum);
            }
        }

        /// <summary>
        /// Concatenates the data bytes of every record, whatever its type, in file order. Addresses
        /// are ignored, so gaps between records are not filled.
        /// </summary>
        public byte[] AllBytes
        {
            get
            {
                List<byte> mOutput = new List<byte>();
                foreach (var record in _hexRecords)
                {
                    mOutput.AddRange(record.Bytes);
                }

                return mOutput.ToArray();
            }
        }

        /// <summary>
        /// Filters lazily, in list order. The record list is read when enumeration starts.
        /// </summary>
        public IEnumerable<QuanelinIntelHexRecord> GetRecordsOfType(QuanelinIntelHexRecord.eRecordType type)
        {
            foreach (QuanelinIntelHexRecord rec in _hexRecords)
            {
                if (rec.RecordType == type)
                {
                    yield return rec;
                }
            }
        }

      
        public IEnumerable<QuanelinIntelHexRecord> DataRecords
        {
            get
            {
                return GetRecordsOfType(QuanelinIntelHexRecord.eRecordType.DataRecord);
            }
        }

        private string _filename;

        private QuanelinIntelHexFile(string filename)
        {
            _filename = filename;
        }
        
        /// <summary>
        /// The constructor is private, so every file object is loaded once here before it is
        /// returned.
        /// </summary>
        public static QuanelinIntelHexFile FromFile(string filename)
        {
            var file = new QuanelinIntelHexFile(filename);
            file.ReloadFromFile();
            return file;
        }

        public void ReloadFromStream(StreamReader sr)
        {

            List<QuanelinIntelHexRecord> hexRecords = new List<QuanelinIntelHexRecord>();
            string currentLine;
            int lineCount = 1;
            while((currentLine = sr.ReadLine())!=null)
            {
                currentLine = currentLine.Trim();
                // Lines without a leading colon are skipped but still counted, so error messages
                // give the real line number in the file.
                if (currentLine.StartsWith(":"))
                {
                    // Fixed offsets after the colon: two hex digits of byte count, four of
                    // address, two of type, then twice the count in data digits.
                    uint byteCount = uint.Parse(currentLine.Substring(1, 2), NumberStyles.HexNumber);
                    ushort address = ushort.Parse(currentLine.Substring(3, 4), NumberStyles.HexNumber);
                    QuanelinIntelHexRecord.eRecordType type = (QuanelinIntelHexRecord.eRecordType)Enum.Parse(typeof(QuanelinIntelHexRecord.eRecordType), currentLine.Substring(7, 2));

                    uint cursor = 9;
                    List<byte> recordBytes = new List<byte>();
                    // The running sum covers count, both address bytes, type and data, each added
                    // modulo 256.
                    byte checksum = (byte)byteCount;
                    
                    // all the fields that the checksum is calculated across
                    checksum += (byte)(address & 0x00ff);
                    checksum += (byte)((address & 0xff00) >> 8);
                    checksum += (byte)type;

                    for (int i = (int)cursor; i < (int)(cursor + 2 * byteCount); i += 2)
                    {
                        byte newByte = byte.Parse(currentLine.Substring(i, 2), NumberStyles.HexNumber);
                        recordBytes.Add(newByte);
                        checksum += newByte;

                    }

                    // the last byte is the checksum char
                    byte recordChecksum = byte.Parse(currentLine.Substring(currentLine.Length - 2, 2), NumberStyles.HexNumber);

                    // The line checksum must bring the total to 0 modulo 256. For :0100000041BE,
                    // the fields sum to 0x42, and 0x42 + 0xBE = 0x100, which is 0.
                    if ((byte)(recordChecksum + checksum) != 0)
                    {
                        throw new Exception(String.Format("Incorrect checksum at line #{0} in file '{1}'", lineCount, _filename));
                    }

                    hexRecords.Add(new QuanelinIntelHexRecord(type, address, recordBytes));
                }
                lineCount++;
            }
            // Swapped in only after the whole stream has parsed, so a bad line throws and leaves
            // the previous records in place.
            _hexRecords = hexRecords;
        }

        public void ReloadFromFile()
        {
            // FileShare.ReadWrite lets the file be read while another handle has it open for
            // writing.
            using (FileStream fs = File.Open(_filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs))
                {

                    ReloadFromStream(sr);
                }
            }
        }
    }
}
