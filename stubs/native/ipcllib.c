/* Stand-in for the native image extraction engine ipcllib (ipcllib.dll / ipcllib64.dll): a plain
 * engine that answers as unlicensed. Each call clears its outputs and returns 107, the code's own
 * "license required for this feature" (x9Result.Code.SECLICREQUIRED). */
#include <stdint.h>

#define IPCL_LICENSE_REQUIRED 107

int ipclExtractTIFFImage(const char *sourceFile, const char *destinationFile, int imageIndex,
                         int *compressionType, int *xDPI, int *yDPI, int *pixelDepth)
{
    (void)sourceFile; (void)destinationFile; (void)imageIndex;
    *compressionType = 0; *xDPI = 0; *yDPI = 0; *pixelDepth = 0;
    return IPCL_LICENSE_REQUIRED;
}

int ipclExtractPDFImage(const char *sourceFile, const char *destinationFile, int imageIndex,
                        int *compressionType, int *xDPI, int *yDPI)
{
    (void)sourceFile; (void)destinationFile; (void)imageIndex;
    *compressionType = 0; *xDPI = 0; *yDPI = 0;
    return IPCL_LICENSE_REQUIRED;
}

int ipclGetFileInfo(const char *fileName, int64_t *fileSize, int *images, int *compression,
                    int *xDPI, int *yDPI)
{
    (void)fileName;
    *fileSize = 0; *images = 0; *compression = 0; *xDPI = 0; *yDPI = 0;
    return IPCL_LICENSE_REQUIRED;
}
