/*
 * Section that carries the scanner settings, created alongside each instance.
 */
using BinManager.IPCLNG.Generic;

namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class CommonScanner : Section
    {
        public ScannerSettings ScannerSettings = new ScannerSettings();
    }
}
