using System;
using System.IO;

namespace Zenranix.M2EE
{
    public enum BinaryType
    {
        Unknown,
        Bit32,
        Bit64
    }

    /// <summary>
    /// Tells whether an executable is a 32 or 64 bit program, read from its header: the machine
    /// field of a PE file (Windows) or the class byte of an ELF file.
    /// </summary>
    public static class BinaryFileTypeInformation
    {
        private const ushort IMAGE_FILE_MACHINE_I386 = 0x14c;
        private const ushort IMAGE_FILE_MACHINE_AMD64 = 0x8664;
        private const ushort IMAGE_FILE_MACHINE_IA64 = 0x200;

        public static BinaryType GetBinaryType(string exePath)
        {
            if (!File.Exists(exePath))
                return BinaryType.Unknown;

            using (var reader = new BinaryReader(File.OpenRead(exePath)))
            {
                var header = reader.ReadBytes(64);
                if (header.Length >= 5 && header[0] == 0x7f && header[1] == 'E' && header[2] == 'L' && header[3] == 'F')
                    return header[4] == 2 ? BinaryType.Bit64 : header[4] == 1 ? BinaryType.Bit32 : BinaryType.Unknown;

                if (header.Length < 64 || header[0] != 'M' || header[1] != 'Z')
                    return BinaryType.Unknown;

                // e_lfanew at 0x3C points at the "PE\0\0" signature; the machine field follows it.
                var peOffset = BitConverter.ToInt32(header, 0x3C);
                if (peOffset < 0 || peOffset + 6 > reader.BaseStream.Length)
                    return BinaryType.Unknown;
                reader.BaseStream.Seek(peOffset, SeekOrigin.Begin);
                if (reader.ReadUInt32() != 0x00004550)
                    return BinaryType.Unknown;

                switch (reader.ReadUInt16())
                {
                    case IMAGE_FILE_MACHINE_I386:
                        return BinaryType.Bit32;
                    case IMAGE_FILE_MACHINE_AMD64:
                    case IMAGE_FILE_MACHINE_IA64:
                        return BinaryType.Bit64;
                    default:
                        return BinaryType.Unknown;
                }
            }
        }
    }
}
