/* Stand-in for the Win32 print spooler (winspool.drv) calls of x9Printer and x9PCL: a plain
 * device that opens no printer. Here printing goes through Mono's PrintDocument to CUPS, so
 * OpenPrinter reports failure, DeviceCapabilities reports -1 and the job calls report 0. */
#include <stdint.h>

int OpenPrinter(const void *printerName, void **h, void *defaults) { (void)printerName; (void)defaults; *h = 0; return 0; }
int OpenPrinterW(const void *printerName, void **h, void *defaults) { return OpenPrinter(printerName, h, defaults); }
int OpenPrinterA(const void *printerName, void **h, void *defaults) { return OpenPrinter(printerName, h, defaults); }
int GetPrinter(void *h, uint32_t level, void *printer, uint32_t cb, uint32_t *cbRequired) { (void)h; (void)level; (void)printer; (void)cb; *cbRequired = 0; return 0; }
int ClosePrinter(void *h) { (void)h; return 0; }
int DeviceCapabilities(const void *device, const void *port, int capability, void *outBuf, void *devMode) { (void)device; (void)port; (void)capability; (void)outBuf; (void)devMode; return -1; }
uint32_t StartDocPrinterW(void *h, int level, void *docInfo) { (void)h; (void)level; (void)docInfo; return 0; }
int StartPagePrinter(void *h) { (void)h; return 0; }
int EndPagePrinter(void *h) { (void)h; return 0; }
int EndDocPrinter(void *h) { (void)h; return 0; }
int WritePrinter(void *h, const void *bytes, uint32_t count, uint32_t *written) { (void)h; (void)bytes; (void)count; *written = 0; return 0; }
