/*
 * Builds the byte image sent to a tag from a settings file, a firmware file, or both. Callers call
 * SetFileName first, which picks the file kind from the extension. SetFile then stores the content
 * as settings or firmware according to that kind, and SetFirmWare can add firmware to settings.
 * GenerateFile writes a header resource, the 1276 settings bytes and a filler resource, then any
 * type-0 firmware segments parsed by TagFirmware, the zerozero resource and a 4-byte version read
 * from the firmware's first line. A loaded .bin file with no added firmware is returned unchanged.
 */
using System;
using System.IO;
using System.Linq;
using Enrollment.Utils;
using FFImageLoading;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Services.Logging;
using Xamarin.Essentials;

namespace Enrollment.Models.BLE
{
    public class TagConfigCreator
    {

        /// <summary>
        /// Size of the leading header in a .bin file; ConvertToTns skips this many bytes before the
        /// settings.
        /// </summary>
        public static readonly int HEADER_BYTE_SIZE = 4;//sizeof int
        /// <summary>
        /// Length of the settings block copied from .tns content or cut out of .bin content.
        /// </summary>
        public static readonly int FILE_BYTE_SIZE = 1276;
        /// <summary>
        /// Expected size of the filler resource; with the header and settings it gives the
        /// 2052-byte length that a settings-only result must have.
        /// </summary>
        public static readonly int FILLER_BYTE_SIZE = 772;
        public static readonly int POS_VERSION = 12;

        private readonly ILogService logService;

        private TagConfigFileExtension fileExtension;
        private string fileName;
        private string firmwareName;
        private byte[] originalTns;
        private byte[] originalBin;
        private byte[] firmware;
        private bool includeFirmware;

        public TagConfigCreator()
        {
            // Resolved from the app-wide container, so the service provider must be set up before
            // an instance is created.
            logService = App.ServiceProvider.GetRequiredService<ILogService>();
        }

        public void SetFile(byte[] file)
        {
            // Reads fileExtension, so SetFileName must be called first for the content to be
            // classified.
            ConvertToTns(file);
        }

        public void SetFileName(string fileName)
        {
            this.fileName = fileName;
            SaveExtension(fileName);
        }

        public void SetFirmWare(byte[] firmware)
        {
            // Passing null clears both the firmware and the flag that makes GenerateFile append it
            // to settings.
            includeFirmware = firmware != null;
            this.firmware = firmware;
        }

        public void SetFirmwareName(string firmwareName)
        {
            this.firmwareName = firmwareName;
        }

        /// <summary>
        /// Returns null when an IOException occurs or when a settings-only image is not exactly
        /// 2052 bytes; extendedSize only selects the 512 variant of the header resource. Only
        /// IOException is handled here, so other exceptions, including those rethrown by
        /// TagFirmware, reach the caller.
        /// </summary>
        public BinaryFile GenerateFile(bool extendedSize = false)
        {

            // The capacity is only the settings-only size; the stream grows as firmware is
            // appended.
            MemoryStream stream = new MemoryStream(HEADER_BYTE_SIZE + FILE_BYTE_SIZE + FILLER_BYTE_SIZE);

            try
            {

                // An untouched .bin already holds header and settings, so it is passed through
                // without rebuilding.
                if (originalBin != null && !includeFirmware)
                {
                    return new BinaryFile(originalBin);
                }

                //Get header length
                var header = GetHeader(extendedSize);
                stream.Write(header, 0, header.Length);

                if (originalTns != null)
                {
                    //Config
                    var settings = new byte[FILE_BYTE_SIZE];
                    // Only the first 1276 bytes are kept, so longer .tns content is truncated.
                    Array.Copy(originalTns, 0, settings, 0, FILE_BYTE_SIZE);
                    stream.Write(settings, 0, settings.Length);

                    var filler = ResourceHelper.ReadFileBytes("Enrollment.Resources.ble_settings_filler.bin", this);
                    stream.Write(filler, 0, filler.Length);

                    //By default BIN will contain settings if that's all it has
                    //set firmware manually to add that as well
                    if (includeFirmware)
                    {
                        // This local shadows the field, so the raw bytes are read through
                        // this.firmware.
                        var firmware = new TagFirmware(new MemoryStream(this.firmware));

                        foreach (var segment in firmware.Segments)
                        {
                            // Only segments built from type 0 records, the Intel HEX data type,
                            // are written; segments of other record types are dropped.
                            if (segment.memoryType == 0)
                            {
                                stream.Write(segment.data);
                            }
                        }

                        var zerozero = ResourceHelper.ReadFileBytes("Enrollment.Resources.zerozero.bin", this);
                        stream.Write(zerozero);

                        // ReadVersion parses the first line, so it gets its own stream that starts
                        // at the beginning of the firmware bytes.
                        var version = ReadVersion(new MemoryStream(this.firmware));
                        stream.Write(version);
                    }

                }
                else if (firmware != null)
                {
                    //FW
                    var firmware = new TagFirmware(new MemoryStream(this.firmware));

                    // Firmware-only image: the same segments, zerozero and version layout as the
                    // appended case above, but following the firmware header.
                    foreach (var segment in firmware.Segments)
                    {
                        if (segment.memoryType == 0)
                        {

                            stream.Write(segment.data);
                        }
                    }

                    var zerozero = ResourceHelper.ReadFileBytes("Enrollment.Resources.zerozero.bin", this);
                    stream.Write(zerozero);

                    var version = ReadVersion(new MemoryStream(this.firmware));
                    stream.Write(version);
                }
                else
                {
                    return null;
                }
            }
            catch (IOException e)
            {
                // The file names are added only when set, so the log shows which inputs were being
                // combined.
                var properties = logService.DefaultProperties("TAGCREATOR0001", "Failed to generate file");

                if (!string.IsNullOrEmpty(fileName))
                {
                    properties.Add("fileName", fileName);
                }

                if (!string.IsNullOrEmpty(firmwareName))
                {
                    properties.Add("firmwareName", firmwareName);
                }

                logService.LogError(e, properties);
                
                return null;
            }

            // The length check applies only to the settings-only image and rejects header or
            // filler resources of unexpected size; images with firmware have no fixed length.
            if (originalTns != null && !includeFirmware &&
                stream.Length != HEADER_BYTE_SIZE + FILE_BYTE_SIZE + FILLER_BYTE_SIZE)
            {
                return null;
            }

            return new BinaryFile(stream.ToArray());
        }

        /// <summary>
        /// Picks the header resource by content kind, with settings taking precedence over
        /// firmware, and then by extendedSize.
        /// </summary>
        private byte[] GetHeader(bool extendedSize)
        {

            if (originalTns != null)
            {
                if (extendedSize)
                {
                    return ResourceHelper.ReadFileBytes("Enrollment.Resources.ble_header_settings_512.bin", this);
                }

                return ResourceHelper.ReadFileBytes("Enrollment.Resources.ble_header_settings.bin", this);
            }

            if (firmware != null)
            {
                if (extendedSize)
                {
                    return ResourceHelper.ReadFileBytes("Enrollment.Resources.ble_header_firmware_512.bin", this);
                }

                return ResourceHelper.ReadFileBytes("Enrollment.Resources.ble_header_firmware.bin", this);
            }

            return null;
        }

        private void SaveExtension(string configName)
        {
            fileExtension = TagConfigFileExtension.GetExtension(configName);
        }

        /// <summary>
        /// Null or empty content leaves the earlier state in place. Otherwise both stored settings
        /// forms are cleared first, so an unrecognized extension leaves no settings loaded, while
        /// firmware set earlier is kept.
        /// </summary>
        private void ConvertToTns(byte[] content)
        {

            if (content == null || content.Length == 0) return;

            originalTns = null;
            originalBin = null;

            if (fileExtension.Equals(TagConfigFileExtension.TNS))
            {
                originalTns = content;
                return;
            }

            if (fileExtension.Equals(TagConfigFileExtension.BIN))
            {
                // In a .bin the settings follow the 4-byte header, so bytes 4 to 1279 are copied;
                // the full content is also kept for pass-through.
                originalTns = new byte[FILE_BYTE_SIZE];
                Array.Copy(content, HEADER_BYTE_SIZE, originalTns, 0, FILE_BYTE_SIZE);
                originalBin = content;
                return;
            }

            if (fileExtension.Equals(TagConfigFileExtension.HEX01) || fileExtension.Equals(TagConfigFileExtension.HEX03))
            {
                // Hex content is stored as firmware, which also sets includeFirmware.
                SetFirmWare(content);
                return;
            }

        }

        /// <summary>
        /// Takes the hex digit pairs at character offsets 15-16 and 13-14 of the first line, in
        /// that order, and parses them as one hex number. If offsets 13-14 hold "34" and 15-16 hold
        /// "12", "1234" gives 0x1234, written as bytes 34 12 00 00. Returns null for a null stream
        /// or an IOException.
        /// </summary>
        public byte[] ReadVersion(MemoryStream stream)
        {

            if (stream != null)
            {
                try
                {
                    var streamReader = new StreamReader(stream);

                    var line = streamReader.ReadLine();
                    var version = int.Parse(line.Substring(15, 2) + line.Substring(13, 2),
                        System.Globalization.NumberStyles.HexNumber);

                    return ToSInt32(version, true);

                }
                catch (IOException e)
                {
                    logService.LogError(e, logService.DefaultProperties("TAGCREATOR0002", "failed to read version"));
                }
            }


            return null;
        }

        /// <summary>
        /// Builds the four bytes most significant first, then reverses them for little-endian:
        /// 0x01020304 gives 01 02 03 04, or 04 03 02 01 when isLittleEndian is true.
        /// </summary>
        public byte[] ToSInt32(int value, bool isLittleEndian)
        {
            var bytes = new byte[]
            {
                (byte) (value >> 24 & 0xFF),
                (byte) (value >> 16 & 0xFF),
                (byte) (value >> 8 & 0xFF),
                (byte) (value & 0xFF)
            };
            return isLittleEndian ? bytes.Reverse().ToArray() : bytes;
        }

    }
}
