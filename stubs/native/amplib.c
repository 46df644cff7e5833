/* Stand-in for the native imaging engine amplib (amplib.dll / amplib64.dll, and "amplib" bound at
 * run time by InteropRuntimeImplementer): a plain engine that answers as unlicensed.
 * Work images are plain handles; ampLoadImage only checks that the file can be read; every
 * imaging operation answers 107, the code's own "license required for this feature"
 * (x9Result.Code.SECLICREQUIRED), so the callers take their GDI+ paths. */
#include <stdio.h>
#include <stdlib.h>

#define AMP_SUCCESS 0
#define AMP_NOMEM 1
#define AMP_BADHANDLE 15
#define AMP_IONOSUCH 96
#define AMP_LICENSE_REQUIRED 107

typedef struct { int loaded; } work_image;

static int licensed(const void *w) { return w ? AMP_LICENSE_REQUIRED : AMP_BADHANDLE; }

int ampCreateWorkImage(void **pW, int maxWidth, int maxHeight)
{
    (void)maxWidth; (void)maxHeight;
    *pW = calloc(1, sizeof(work_image));
    return *pW ? AMP_SUCCESS : AMP_NOMEM;
}

int ampCreateGrayWorkImage(void **pW, int maxWidth, int maxHeight)
{
    return ampCreateWorkImage(pW, maxWidth, maxHeight);
}

int ampFreeImage(void *pW)
{
    if (!pW) return AMP_BADHANDLE;
    free(pW);
    return AMP_SUCCESS;
}

int ampLoadImage(void *pW, const char *file, const char *options, const char *ftype, int imgnum)
{
    FILE *f;
    (void)options; (void)ftype; (void)imgnum;
    if (!pW) return AMP_BADHANDLE;
    if (!file || !(f = fopen(file, "rb"))) return AMP_IONOSUCH;
    fclose(f);
    ((work_image *)pW)->loaded = 1;
    return AMP_SUCCESS;
}

int ampSaveImage(void *pW, const char *file, const char *options, const char *ftype, int kdy)
{
    (void)file; (void)options; (void)ftype; (void)kdy;
    return licensed(pW);
}

int ampLoadImageBufferExXip(void *pW, const char *options, const char *ftype, int imageNumber,
                            const unsigned char *buffer, int cb, const unsigned char *license)
{
    (void)options; (void)ftype; (void)imageNumber; (void)buffer; (void)cb; (void)license;
    return licensed(pW);
}

int ampGetGrayImageMetrics(void *pW, int *dx, int *dy, int *x, int *y, int *pitch, int *height, int *bpp)
{
    *dx = *dy = *x = *y = *pitch = *height = *bpp = 0;
    return licensed(pW);
}

int ampGetImageResolution(void *pW, int *xDPI, int *yDPI)
{
    *xDPI = *yDPI = 0;
    return licensed(pW);
}

int ampSetImageResolution(void *pW, int xDPI, int yDPI) { (void)xDPI; (void)yDPI; return licensed(pW); }
int ampSetImageMetrics(void *pW, int w, int h, int x, int y) { (void)w; (void)h; (void)x; (void)y; return licensed(pW); }
int ampGetImageBlock(void *pW, int dx, int dy, int x, int y, void *buf) { (void)dx; (void)dy; (void)x; (void)y; (void)buf; return licensed(pW); }
int ampGrayGetImageBlock(void *pW, int dx, int dy, int x, int y, void *buf) { (void)dx; (void)dy; (void)x; (void)y; (void)buf; return licensed(pW); }
int ampPutImageBlock(void *pW, int dx, int dy, int x, int y, const void *b) { (void)dx; (void)dy; (void)x; (void)y; (void)b; return licensed(pW); }
int ampCopyImage(void *src, void *dst) { return src && dst ? AMP_LICENSE_REQUIRED : AMP_BADHANDLE; }
int ampRotateImage(void *src, void *dst, int angle) { (void)angle; return ampCopyImage(src, dst); }
int ampScaleImage(void *src, void *dst, int threshold, int x_in, int x_out, int y_in, int y_out)
{
    (void)threshold; (void)x_in; (void)x_out; (void)y_in; (void)y_out;
    return ampCopyImage(src, dst);
}
int ampInvertImage(void *pW) { return licensed(pW); }

int ampGetLicenseInfo(int *expirationDate, int *licenseData)
{
    (void)licenseData;
    *expirationDate = 0;
    return AMP_LICENSE_REQUIRED;
}

const char *ampGetLicenseAvailability(int *infoType)
{
    *infoType = 2; /* NotAvailable */
    return "license required for this feature";
}

int ampRefreshLicense(const char *primaryFolder, const char *secondaryFolder)
{
    (void)primaryFolder; (void)secondaryFolder;
    return AMP_LICENSE_REQUIRED;
}
