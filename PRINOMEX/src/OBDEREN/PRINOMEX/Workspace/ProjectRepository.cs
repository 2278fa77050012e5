/*
 * Turns the live project into files and back. Every export first builds a fresh V3 ProjectConfig
 * from the project's hierarchy and config state, then walks its chips: text listings print each
 * chip's global and page registers, while the production, recipe and hex exports flatten each chip
 * into register writes through registerWrites. Loading parses the XML, rebuilds the hierarchy
 * resolved from the StructureMap container and then fills the config state. Chip lookups, adds and
 * removals go straight to that container-supplied hierarchy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Linear.Common.ProjectConfig.V3;
using OBDEREN.PRINOMEX.Domain;
using OBDEREN.PRINOMEX.Domain.Protocols.PmBus;
using PRINOMEX;
using StructureMap;
using PersistedProject = PRINOMEX.Persistence.PersistedProject;

namespace OBDEREN.PRINOMEX.Workspace
{
    /// <summary>
    /// Saves the project as a V3 ProjectConfig XML file and opens it again into the project
    /// hierarchy and config state. The exports write to the PersistedProject's Filename:
    /// text listings (read back by ImportTextFile), Intel-HEX records of the register writes
    /// (address, page, command, data low byte first; page 0xFF for global registers), and zip
    /// archives of those, one entry per chip.
    /// </summary>
    [Pluggable("Default")]
    public class ProjectRepository : IProjectRepository
    {
        public enum ePersistedProjectVersion
        {
            V1, V2, V3
        }

        /// <summary>
        /// Page byte written in place of a page number for a chip's global registers.
        /// </summary>
        private const byte GLOBAL_PAGE = 0xFF;
        /// <summary>
        /// Command byte of the line written after each chip's writes in the programming recipe.
        /// </summary>
        private const byte STORE_USER_ALL = 0x15;

        /// <summary>
        /// Resolved from the container on every access rather than held in a field.
        /// </summary>
        private static IProjectHierarchy hierarchy
        {
            get { return ObjectFactory.GetInstance<IProjectHierarchy>(); }
        }

        public IChip[] GetAllChips()
        {
            return hierarchy.AllChips.ToArray();
        }

        public void RemoveChip(IChip chip)
        {
            hierarchy.RemoveChip(chip);
        }

        public void AddNewChip(IChip chip)
        {
            hierarchy.AddChip(chip);
        }

        /// <summary>
        /// Reads the file, rebuilds the hierarchy from it, then copies its values into the config
        /// state (in this order: the config state takes the chip ids of the rebuilt hierarchy).
        /// </summary>
        public ProjectConfig LoadProject(string filename)
        {
            ProjectConfig cfg = readConfig(filename);
            hierarchy.RebuildFrom(ConfigFileProjectHierarchyRegistry.Instance[cfg]);
            ObjectFactory.GetInstance<IProjectConfigState>().CopyFrom(cfg);
            return cfg;
        }

        /// <summary>
        /// The config reads through both the XML reader and the raw stream. A missing file or
        /// unreadable XML throws to the caller; TestProjectValidity turns that into a message.
        /// </summary>
        private static ProjectConfig readConfig(string filename)
        {
            ProjectConfig cfg = new ProjectConfig();
            using (FileStream fs = File.OpenRead(filename))
            using (XmlReader reader = XmlReader.Create(fs))
            {
                cfg.ReadXml(reader, fs);
            }
            return cfg;
        }

        /// <summary>
        /// The project is converted before the file is created, so a failed save leaves no file.
        /// </summary>
        public void SaveProject(PersistedProject p)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                SaveProjectToStream(p, ms);
                // WriteAllBytes replaces any existing file with the complete document.
                File.WriteAllBytes(p.Filename, ms.ToArray());
            }
        }

        /// <summary>
        /// Writes into the caller's stream and leaves disposing it to the caller.
        /// </summary>
        public void SaveProjectToStream(PersistedProject p, Stream s)
        {
            XmlDocument doc = new XmlDocument();
            getConfig(p).WriteXml(doc.CreateNavigator());
            doc.Save(s);
        }

        /// <summary>
        /// Only parses the file; hierarchy and config state are left untouched. validity becomes
        /// "OK" or the exception's message.
        /// </summary>
        public bool TestProjectValidity(string filename, ref string validity)
        {
            try
            {
                readConfig(filename);
                validity = "OK";
                return true;
            }
            catch (Exception ex)
            {
                validity = ex.Message;
                return false;
            }
        }

        public void ExportProjectToTextFile(PersistedProject p)
        {
            using (StreamWriter sw = new StreamWriter(p.Filename))
            {
                foreach (ChipConfig chip in getConfig(p).ChipConfigs)
                    writeText(sw, chip);
            }
        }

        /// <summary>
        /// One line per register write: address, page, command and data bytes in hex.
        /// </summary>
        public void ExportProjectToProductionTextFile(PersistedProject p)
        {
            writeProductionText(p, false);
        }

        /// <summary>
        /// The production listing with a STORE_USER_ALL after each chip's writes.
        /// </summary>
        public void ExportProjectToProgrammingRecipeFile(PersistedProject project)
        {
            writeProductionText(project, true);
        }

        private void writeProductionText(PersistedProject p, bool storeEachChip)
        {
            using (StreamWriter sw = new StreamWriter(p.Filename))
            {
                foreach (ChipConfig chip in getConfig(p).ChipConfigs)
                {
                    foreach (byte[] write in registerWrites(chip))
                        sw.WriteLine(string.Join(" ", write.Select(b => string.Format("0x{0:X2}", b)).ToArray()));
                    // The store line holds just the address and the command, with no page byte.
                    if (storeEachChip)
                        sw.WriteLine("0x{0:X2} 0x{1:X2}", chip.SevenBitAddress, STORE_USER_ALL);
                }
            }
        }

        public void ExportProjectToICTProgrammingHexFile(PersistedProject project)
        {
            using (StreamWriter sw = new StreamWriter(project.Filename))
            {
                // All chips share one address range in a single file, ended by one end record.
                writeHex(sw, getConfig(project).ChipConfigs);
            }
        }

        public void ExportProjectToOEMProgrammingHexStream(PersistedProject p, IChipStructurePersistence chip, StreamWriter sw)
        {
            // The chip's position in the hierarchy selects the config at the same position, so
            // both lists must be in the same order; a chip not in the hierarchy gives index -1 and
            // the array lookup throws.
            int index = Array.IndexOf(p.Hierarchy.AllChips, chip);
            writeHex(sw, new ChipConfig[] { getConfig(p).ChipConfigs[index] });
        }

        public void ExportProjectToBPMProgrammingHexFileArchive(PersistedProject project)
        {
            // Each chip's hex entry starts again at address 0 and has its own end record.
            writeArchive(project, "hex", (sw, chip) => writeHex(sw, new ChipConfig[] { chip }));
        }

        public void ExportProjectToSvfFileArchive(PersistedProject project)
        {
            // Each entry holds the chip's text listing in the same form ExportProjectToTextFile
            // writes.
            writeArchive(project, "txt", writeText);
        }

        /// <summary>
        /// Reads a listing written by ExportProjectToTextFile.
        /// </summary>
        public ProjectConfig ImportTextFile(string s)
        {
            List<ChipConfig> chips = new List<ChipConfig>();
            List<PageConfig> pages = null;
            List<RegValue> regs = null;
            // The file must start with a CHIP line: a PAGE or register line before it finds the
            // lists still null and throws. GLOBAL and blank lines match no branch and add nothing.
            foreach (string line in File.ReadAllLines(s))
            {
                // At most three fields, so a page name keeps its spaces; e.g. PAGE 1 Rail A gives
                // PAGE, 1 and Rail A.
                string[] f = line.Trim().Split(new char[] { ' ' }, 3);
                if (f[0] == "CHIP")
                {
                    // The CHIP line is split in full: address, model, silicon revision and CRC.
                    string[] c = line.Trim().Split(' ');
                    ChipConfig chip = new ChipConfig();
                    // Hex conversion accepts the 0x prefix the writer puts before address, CRC,
                    // command and value.
                    chip.SevenBitAddress = Convert.ToByte(c[1], 16);
                    chip.ModelNumber = (eModelNumber)Enum.Parse(typeof(eModelNumber), c[2]);
                    chip.SiliconRev = new Version(c[3]);
                    chip.ChipCrc = Convert.ToUInt32(c[4], 16);
                    chips.Add(chip);
                    pages = new List<PageConfig>();
                    regs = new List<RegValue>();
                }
                else if (f[0] == "PAGE")
                {
                    PageConfig page = new PageConfig();
                    page.PageNum = int.Parse(f[1]);
                    page.PageName = f.Length > 2 ? f[2] : string.Empty;
                    pages.Add(page);
                    regs = new List<RegValue>();
                }
                else if (f[0].StartsWith("0x"))
                {
                    RegValue reg = new RegValue();
                    reg.CmdId = Convert.ToByte(f[0], 16);
                    // Data length is decimal; the value is parsed as 16-bit hex.
                    reg.DataLen = byte.Parse(f[1]);
                    reg.Value = Convert.ToUInt16(f[2], 16);
                    regs.Add(reg);
                }
                if (chips.Count == 0) continue;
                // The registers read so far go to the page being read, or to the global part
                // before the first page.
                ChipConfig current = chips[chips.Count - 1];
                if (pages.Count == 0)
                    current.GlobalConfig.RegValues = regs.ToArray();
                else
                    pages[pages.Count - 1].RegValues = regs.ToArray();
                // The arrays are rebuilt after every line, so the chip holds all lines read so far
                // when the next CHIP line starts a new one.
                current.PageConfigs = pages.ToArray();
            }
            ProjectConfig cfg = new ProjectConfig();
            cfg.ChipConfigs = chips.ToArray();
            return cfg;
        }

        private static ProjectConfig getConfig(PersistedProject p)
        {
            // Built anew on each call, so every export reflects the project state at that moment.
            return ConverterPageBagToV3.GetConfig(p.Hierarchy, p.ConfigState);
        }

        private static void writeText(StreamWriter sw, ChipConfig chip)
        {
            sw.WriteLine("CHIP 0x{0:X2} {1} {2} 0x{3:X8}", chip.SevenBitAddress, chip.ModelNumber, chip.SiliconRev, chip.ChipCrc);
            sw.WriteLine("GLOBAL");
            writeRegs(sw, chip.GlobalConfig.RegValues);
            foreach (PageConfig page in chip.PageConfigs)
            {
                // The page name may be empty; ImportTextFile then reads the line back with an
                // empty name.
                sw.WriteLine("PAGE {0} {1}", page.PageNum, page.PageName);
                writeRegs(sw, page.RegValues);
            }
        }

        private static void writeRegs(StreamWriter sw, RegValue[] regs)
        {
            // The value is always printed as four hex digits, whatever DataLen is.
            foreach (RegValue reg in regs)
                sw.WriteLine("0x{0:X2} {1} 0x{2:X4}", reg.CmdId, reg.DataLen, reg.Value);
        }

        /// <summary>
        /// Each write is the chip's 7-bit address, the page (0xFF for global registers), the
        /// command and the data bytes, low byte first.
        /// </summary>
        private static IEnumerable<byte[]> registerWrites(ChipConfig chip)
        {
            foreach (RegValue reg in chip.GlobalConfig.RegValues)
                yield return registerWrite(chip.SevenBitAddress, GLOBAL_PAGE, reg);
            foreach (PageConfig page in chip.PageConfigs)
                foreach (RegValue reg in page.RegValues)
                    yield return registerWrite(chip.SevenBitAddress, (byte)page.PageNum, reg);
        }

        private static byte[] registerWrite(byte address, byte page, RegValue reg)
        {
            List<byte> bytes = new List<byte> { address, page, reg.CmdId };
            // Takes DataLen bytes from Value, low byte first; e.g. 0x1234 with DataLen 1 gives
            // 0x34 only.
            for (int i = 0; i < reg.DataLen; i++)
                bytes.Add((byte)(reg.Value >> (8 * i)));
            return bytes.ToArray();
        }

        /// <summary>
        /// One data record per register write at consecutive addresses, then the end record.
        /// </summary>
        private static void writeHex(StreamWriter sw, IEnumerable<ChipConfig> chips)
        {
            // Addresses are 16-bit and advance by each record's length; no extended address
            // records are written.
            ushort address = 0;
            foreach (ChipConfig chip in chips)
            {
                foreach (byte[] write in registerWrites(chip))
                {
                    sw.WriteLine(hexRecord(0, address, write));
                    address += (ushort)write.Length;
                }
            }
            // With no data, length 0, address 0 and type 1 sum to 1, so the end record is
            // :00000001FF.
            sw.WriteLine(hexRecord(1, 0, new byte[0]));
        }

        private static string hexRecord(byte type, ushort address, byte[] data)
        {
            StringBuilder sb = new StringBuilder();
            // Byte sum of length, address high byte, address and type; adding the whole address is
            // the same, modulo 256, as adding its low byte.
            byte sum = (byte)(data.Length + (address >> 8) + address + type);
            sb.AppendFormat(":{0:X2}{1:X4}{2:X2}", data.Length, address, type);
            foreach (byte b in data)
            {
                sb.AppendFormat("{0:X2}", b);
                sum += b;
            }
            // Two's complement of the sum, so all bytes of the record including the checksum add
            // to zero modulo 256; e.g. a 5-byte write at address 0 whose data sum to 0x10 gives
            // sum 0x15 and checksum 0xEB.
            sb.AppendFormat("{0:X2}", (byte)-sum);
            return sb.ToString();
        }

        private static void writeArchive(PersistedProject p, string extension, Action<StreamWriter, ChipConfig> write)
        {
            ChipConfig[] chips = getConfig(p).ChipConfigs;
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(p.Filename)))
            {
                for (int i = 0; i < chips.Length; i++)
                {
                    // Entries are named by position in the config: U0, U1 and so on.
                    zip.PutNextEntry(new ZipEntry(string.Format("U{0}.{1}", i, extension)));
                    // The writer is flushed but not disposed, since disposing it would close the
                    // zip stream before the other entries are written.
                    StreamWriter sw = new StreamWriter(zip, Encoding.ASCII);
                    write(sw, chips[i]);
                    sw.Flush();
                    zip.CloseEntry();
                }
            }
        }
    }
}
