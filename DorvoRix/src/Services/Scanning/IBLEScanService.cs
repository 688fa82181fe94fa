/*
 * Scans for BLE devices, returning them as a list, and stops scanning.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace DorvoRix.Services.Scanning
{
  public interface IBLEScanService
  {
    Task<List<IDevice>> Scan();

    Task Stop();
  }
}
