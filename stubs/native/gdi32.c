/* Stand-in for the Win32 GDI (gdi32.dll) calls of x9Printer and x9Direct_Printer: a plain device
 * with no device context. CreateDC gives none, GetDeviceCaps reports 0 (no hard margins). */
void *CreateDC(const void *driver, const void *name, const void *port, void *initData) { (void)driver; (void)name; (void)port; (void)initData; return 0; }
int GetDeviceCaps(void *hdc, int index) { (void)hdc; (void)index; return 0; }
int DeleteDC(void *hdc) { (void)hdc; return 1; }
