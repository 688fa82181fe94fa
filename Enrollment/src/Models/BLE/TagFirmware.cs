/*
 * Parses Intel HEX text into segments of contiguous data. Each line becomes an IntelHexRecord, and
 * its bytes are buffered while each record starts where the previous one ended. A jump in address
 * flushes the buffer as a segment tagged with the record type it held. Parsing stops at the
 * end-of-file record (type 1), and any failure is logged and rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Enrollment.Utils;
using FFImageLoading;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.Services.Logging;
using Xamarin.Essentials;

namespace Enrollment.Models.BLE
{
    public class TagFirmware
    {

        public List<TagFirmwareSegment> Segments { get; set; }

        public TagFirmware(MemoryStream stream)
        {
            Segments = new List<TagFirmwareSegment>();

            // Running address just past the buffered bytes; a segment's start is this value minus
            // the buffer length.
            var curAddr = 0;

            try
            {
                var sr = new StreamReader(stream);
                string curLine;

                int memType = -1;

                var partialStream = new MemoryStream();

                while ((curLine = sr.ReadLine()) != null)
                {
                    var record = new IntelHexRecord(curLine);

                    if (memType < 0)
                    {
                        memType = record.Type;
                    }

                    if (record.Type == 0x1)
                    {
                        break;
                    }

                    // A gap closes the current segment: after 16-byte records at 0x0000 and
                    // 0x0010, curAddr is 0x0020, so a record at 0x0100 flushes 32 bytes as a
                    // segment at 0x0000.
                    if (record.Address != curAddr)
                    {
                        var bytes = partialStream.ToByteArray();

                        if (bytes.Length != 0)
                        {
                            // Segments must hold whole 16-bit words; an odd byte count aborts
                            // parsing.
                            if (bytes.Length % sizeof(ushort) != 0)
                            {
                                throw new Exception("bad segment alignment");
                            }

                            var segment = new TagFirmwareSegment(memType, curAddr - bytes.Length, bytes);
                            Segments.Add(segment);
                            // After a non-empty flush, the running address jumps to the new
                            // record's address.
                            curAddr = record.Address;
                        }

                        partialStream.SetLength(0);
                    }

                    partialStream.Write(record.Data);
                    curAddr += record.Length;

                    memType = record.Type;
                }

                // The final buffer is added even when empty, so input with no data records still
                // yields one zero-length segment.
                var bytes0 = partialStream.ToByteArray();

                var lastSegment = new TagFirmwareSegment(memType, curAddr - bytes0.Length, bytes0);
                Segments.Add(lastSegment);

            }
            catch (Exception e)
            {
                var logService = App.ServiceProvider.GetRequiredService<ILogService>();
                logService.LogError(e, logService.DefaultProperties("TAGFIRMWARE0001", "failed to parse firmware"));
                throw;
            }
        }
    }
}
