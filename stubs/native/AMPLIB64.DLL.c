/* Plain stand-in for AMPLIB64.DLL, the native imaging engine behind AmpLibNetClasses' AmpLibAPI (loaded by Mono as
 * libAMPLIB64.DLL.so). It answers as an unlicensed engine: every imaging, MICR, OCR, barcode, EXIF,
 * file load/save, scan and print call returns ampERR_NOTENABLED (30, "Not enabled by license"), and the
 * licence calls return ampERR_SECLICREQUIRED (107) with no licence bits. What an unlicensed engine still
 * does here is hold work-image memory: create (bilevel / gray), free, copy, metrics, resolution and
 * pixel blocks, and report its version. The codes are the ones AmpLibAPI.cs defines. */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>

#define ampERR_SUCCESS 0
#define ampERR_NOMEM 1
#define ampERR_NOIMAGE 3
#define ampERR_IMGBOUND 12
#define ampERR_BADHANDLE 15
#define ampERR_CALLERR 19
#define ampERR_NOTENABLED 30
#define ampERR_SECLICREQUIRED 107
#define DEFAULT_DPI 200
#define MAGIC 0x414D5057u

typedef struct { unsigned magic; int dx, dy, ix, iy, pitch, bpp, xres, yres; unsigned char *bits; } WorkImage;

/* Pitch is in pixels: bilevel rows are padded to 32 pixels, gray rows to 4, so a row is 4-byte aligned. */
static int row_bytes(const WorkImage *w) { return w->bpp == 1 ? w->pitch / 8 : w->pitch; }

static WorkImage *img(void *p) { WorkImage *w = p; return (w && w->magic == MAGIC) ? w : NULL; }

static int alloc_bits(WorkImage *w, int dx, int dy)
{
    int pitch = w->bpp == 1 ? (dx + 31) / 32 * 32 : (dx + 3) / 4 * 4;
    unsigned char *bits = NULL;
    if (dx < 0 || dy < 0) return ampERR_CALLERR;
    if (dx > 0 && dy > 0 && !(bits = calloc((size_t)(w->bpp == 1 ? pitch / 8 : pitch), (size_t)dy))) return ampERR_NOMEM;
    free(w->bits);
    w->bits = bits; w->dx = dx; w->dy = dy; w->pitch = pitch; w->ix = w->iy = 0;
    return ampERR_SUCCESS;
}

static int create(void **pp, int dx, int dy, int bpp)
{
    WorkImage *w;
    int rc;
    if (!pp) return ampERR_CALLERR;
    if (!(w = calloc(1, sizeof *w))) return ampERR_NOMEM;
    w->magic = MAGIC; w->bpp = bpp; w->xres = w->yres = DEFAULT_DPI;
    if ((rc = alloc_bits(w, dx, dy)) != ampERR_SUCCESS) { free(w); return rc; }
    *pp = w;
    return ampERR_SUCCESS;
}

int ampCreateWorkImage(void **pp, int dx, int dy) { return create(pp, dx, dy, 1); }
int ampCreateGrayWorkImage(void **pp, int dx, int dy) { return create(pp, dx, dy, 8); }

int ampFreeImage(void *p)
{
    WorkImage *w = img(p);
    if (!w) return ampERR_BADHANDLE;
    w->magic = 0; free(w->bits); free(w);
    return ampERR_SUCCESS;
}

int ampCopyImage(void *src, void *dst)
{
    WorkImage *s = img(src), *d = img(dst);
    int rc;
    if (!s || !d) return ampERR_NOIMAGE;
    if (s == d) return ampERR_SUCCESS;
    d->bpp = s->bpp;
    if ((rc = alloc_bits(d, s->dx, s->dy)) != ampERR_SUCCESS) return rc;
    if (s->bits) memcpy(d->bits, s->bits, (size_t)row_bytes(s) * s->dy);
    d->ix = s->ix; d->iy = s->iy; d->xres = s->xres; d->yres = s->yres;
    return ampERR_SUCCESS;
}

int ampGetImageMetrics(void *p, int *dx, int *dy, int *ix, int *iy, int *pitch, int *height)
{
    WorkImage *w = img(p);
    if (!w) return ampERR_NOIMAGE;
    *dx = w->dx; *dy = w->dy; *ix = w->ix; *iy = w->iy; *pitch = w->pitch; *height = w->dy;
    return ampERR_SUCCESS;
}

int ampGetImageMetricsEx(void *p, int *dx, int *dy, int *ix, int *iy, int *pitch, int *height, int *gdx, int *gdy)
{
    int rc = ampGetImageMetrics(p, dx, dy, ix, iy, pitch, height);
    if (rc == ampERR_SUCCESS) { *gdx = *dx; *gdy = *dy; }
    return rc;
}

int ampGetGrayImageMetrics(void *p, int *dx, int *dy, int *ix, int *iy, int *pitch, int *height, int *bpp)
{
    int rc = ampGetImageMetrics(p, dx, dy, ix, iy, pitch, height);
    if (rc == ampERR_SUCCESS) *bpp = img(p)->bpp;
    return rc;
}

/* Narrows the image's live area inside its buffer; it cannot grow past the buffer. */
int ampSetImageMetrics(void *p, int dx, int dy, int ix, int iy)
{
    WorkImage *w = img(p);
    if (!w) return ampERR_NOIMAGE;
    if (dx < 0 || dy < 0 || ix < 0 || iy < 0 || ix + dx > w->pitch || dy > w->dy) return ampERR_IMGBOUND;
    w->dx = dx; w->dy = dy; w->ix = ix; w->iy = iy;
    return ampERR_SUCCESS;
}

int ampGetImageResolution(void *p, int *xres, int *yres)
{
    WorkImage *w = img(p);
    if (!w) return ampERR_NOIMAGE;
    *xres = w->xres; *yres = w->yres;
    return ampERR_SUCCESS;
}

int ampSetImageResolution(void *p, int xres, int yres)
{
    WorkImage *w = img(p);
    if (!w) return ampERR_NOIMAGE;
    w->xres = xres; w->yres = yres;
    return ampERR_SUCCESS;
}

/* A block is dy rows of dx pixels, each row starting on a byte: bilevel packed 8 pixels a byte with
 * the leftmost in the high bit (1 = black), gray one byte a pixel. */
static int block(void *p, int dx, int dy, int x, int y, unsigned char *data, int put)
{
    WorkImage *w = img(p);
    int i, j, rb;
    if (!w) return ampERR_NOIMAGE;
    if (!data || dx < 0 || dy < 0) return ampERR_CALLERR;
    if (x < 0 || y < 0 || x + dx > w->pitch || y + dy > w->dy) return ampERR_IMGBOUND;
    rb = w->bpp == 1 ? (dx + 7) / 8 : dx;
    for (j = 0; j < dy; j++) {
        unsigned char *row = w->bits + (size_t)(y + j) * row_bytes(w), *b = data + (size_t)j * rb;
        if (w->bpp != 1) { if (put) memcpy(row + x, b, dx); else memcpy(b, row + x, dx); continue; }
        for (i = 0; i < dx; i++) {
            int sx = x + i;
            if (put) {
                if ((b[i >> 3] >> (7 - (i & 7))) & 1) row[sx >> 3] |= 0x80 >> (sx & 7);
                else row[sx >> 3] &= ~(0x80 >> (sx & 7));
            } else {
                if ((row[sx >> 3] >> (7 - (sx & 7))) & 1) b[i >> 3] |= 0x80 >> (i & 7);
                else b[i >> 3] &= ~(0x80 >> (i & 7));
            }
        }
    }
    return ampERR_SUCCESS;
}

int ampGetImageBlock(void *p, int dx, int dy, int x, int y, unsigned char *data) { return block(p, dx, dy, x, y, data, 0); }
int ampGrayGetImageBlock(void *p, int dx, int dy, int x, int y, unsigned char *data) { return block(p, dx, dy, x, y, data, 0); }
int ampPutImageBlock(void *p, int dx, int dy, int x, int y, unsigned char *data) { return block(p, dx, dy, x, y, data, 1); }

int ampGetFileVersion(char *name, int *major1, int *major2, int *minor1, int *minor2)
{
    if (name) strcpy(name, "AMPLIB64 stand-in (unlicensed)");
    *major1 = 0; *major2 = 0; *minor1 = 0; *minor2 = 0;
    return ampERR_SUCCESS;
}

/* Unlicensed: no expiry and no licence bits are written. */
int ampGetLicenseInfo(int *expDate, int *licData) { return ampERR_SECLICREQUIRED; }
int ampInitSecurity(void) { return ampERR_SECLICREQUIRED; }
int ampSecurityEnableApps(void) { return ampERR_SECLICREQUIRED; }
int ampSecurityEnableAppsFile(void) { return ampERR_SECLICREQUIRED; }
int ampSecurityEnableAppsFileWc(void) { return ampERR_SECLICREQUIRED; }

void ampGetMessageText(int n, char *msg)
{
    if (!msg) return;
    if (n == ampERR_SUCCESS) strcpy(msg, "No error.");
    else if (n == ampERR_NOTENABLED) strcpy(msg, "Not enabled by license.");
    else if (n == ampERR_SECLICREQUIRED) strcpy(msg, "This function requires a subscription license.");
    else sprintf(msg, "AMPLIB error %d.", n);
}

/* Everything else: refused by the missing licence (ampGetExif finds no EXIF block, and its getters
 * read nothing). Arguments are not read. */
#define REFUSE_INT(name) int name(void) { return ampERR_NOTENABLED; }
#define NONE_INT(name) int name(void) { return 0; }
#define NONE_PTR(name) void *name(void) { return NULL; }
#define NONE_DBL(name) double name(void) { return 0.0; }
#define NONE_VOID(name) void name(void) { }

REFUSE_INT(ampCreateColorWorkImage) REFUSE_INT(ampCreateImageAlias) REFUSE_INT(ampFreeAllImages)
REFUSE_INT(ampGetImageAddress) REFUSE_INT(ampGetXYImageAddress) REFUSE_INT(ampClearImage)
REFUSE_INT(ampOutsideFillImage) REFUSE_INT(ampFillImage) REFUSE_INT(ampInvertImage)
REFUSE_INT(ampMirrorImage) REFUSE_INT(ampConvertImage) REFUSE_INT(ampBitBltImage) REFUSE_INT(ampRotateImage)
REFUSE_INT(ampScaleImage) REFUSE_INT(ampScaleWidthResolution) REFUSE_INT(ampFilterImage)
REFUSE_INT(ampGrayProcesses) REFUSE_INT(ampGreyImageProcess) REFUSE_INT(ampGrayAdaptiveThreshold)
REFUSE_INT(ampGrayScaleResolution) REFUSE_INT(ampGetGrayImageBlock) REFUSE_INT(ampGrayPutImageBlock)
REFUSE_INT(ampGrayMirrorImage) REFUSE_INT(ampPixelDepthUpdate) REFUSE_INT(ampDynamicThreshold)
REFUSE_INT(ampGrayInterpolate) REFUSE_INT(ampDeBackEx) REFUSE_INT(ampGrayImageFrameEx)
REFUSE_INT(ampLoadImage) REFUSE_INT(ampLoadImageHnd) REFUSE_INT(ampLoadImageBuffer) REFUSE_INT(ampSaveImage)
REFUSE_INT(ampSaveImageEx) REFUSE_INT(ampSaveImageBuffer) REFUSE_INT(ampSaveImageHnd)
REFUSE_INT(ampTraceEnable) REFUSE_INT(ampSetInputImageMetrics) REFUSE_INT(ampExtractTIFFImage)
REFUSE_INT(ampCountImages) REFUSE_INT(ampPrepMicr) REFUSE_INT(ampSobelEdgePrepEx) REFUSE_INT(ampReadMicr)
REFUSE_INT(ampReadMicrCamera) REFUSE_INT(ampReadMicrPage) REFUSE_INT(ampReadCamera)
REFUSE_INT(ampReadCameraEx) REFUSE_INT(ampReadMicrScanner) REFUSE_INT(ampReadScannerForChecks)
REFUSE_INT(ampReadMicrClose) REFUSE_INT(ampReadMicrRepair) REFUSE_INT(ampVoteMicrRepair)
REFUSE_INT(ampVoteMicrRetry) REFUSE_INT(ampVoteIrdRepair) REFUSE_INT(ampVoteIrdRetry)
REFUSE_INT(ampFieldVerify) REFUSE_INT(ampFieldVerifyIrd) REFUSE_INT(ampFieldVerifyEx)
REFUSE_INT(ampParseMicr) REFUSE_INT(ampReadOCR) REFUSE_INT(ampAssembleMICR) REFUSE_INT(ampFormatMICRFields)
REFUSE_INT(ampReadBar) REFUSE_INT(ampGetBarCodeData) REFUSE_INT(ampCreateDIB) REFUSE_INT(ampCreateDIBSection)
REFUSE_INT(ampLoadDIB) REFUSE_INT(ampLoadDIBHandle) REFUSE_INT(ampLoadDIBSectionHandle)
REFUSE_INT(ampLoadClipboard) REFUSE_INT(ampLoadClipboardBitmap) REFUSE_INT(ampSaveClipboard)
REFUSE_INT(ampGetImageInfo) REFUSE_INT(ampCreateScaledDIB) REFUSE_INT(ampScanSelect) REFUSE_INT(ampScanOpen)
REFUSE_INT(ampScanClose) REFUSE_INT(ampScanScanner) REFUSE_INT(ampScanPage) REFUSE_INT(ampScanPages)
REFUSE_INT(ampScanSensor) REFUSE_INT(ampScanCheck) REFUSE_INT(ampSetImageMargins)
REFUSE_INT(ampGetAddressOfArg) REFUSE_INT(ampGetIniPathName) REFUSE_INT(ampStartDecompressData)
REFUSE_INT(ampDecompressData) REFUSE_INT(ampStartCompressData) REFUSE_INT(ampCompressData)
REFUSE_INT(ampAnnotateImage) REFUSE_INT(ampPrintImage) REFUSE_INT(ampSaveImageWithBates)
REFUSE_INT(ampRemoveBatesStamp) REFUSE_INT(ampGetBatesStamp) REFUSE_INT(ampHashFile)
REFUSE_INT(ampHashFileBlob) REFUSE_INT(ampGrayQuickScaleImage) REFUSE_INT(ampReadMicrRemit)
REFUSE_INT(ampReadMicrRemitEx) REFUSE_INT(ampReadMicrAutoRedact) REFUSE_INT(ampForceToChangePoint)
REFUSE_INT(ampThresholdImage) REFUSE_INT(ampCheckDLLThreadAttach) REFUSE_INT(ampDetectCoupon)
REFUSE_INT(ampGetRunsInfo) REFUSE_INT(ampCheckImageQuality) REFUSE_INT(ampDeLine) REFUSE_INT(ampDeLineEx)
NONE_INT(ampGetExif_Orientation) NONE_INT(ampGetExif_ResolutionUnit)
NONE_INT(ampGetExif_PixelXDimension) NONE_INT(ampGetExif_PixelYDimension)
NONE_INT(ampGetExif_ExposureProgram) NONE_INT(ampGetExif_PhotographicSensitivity)
NONE_INT(ampGetExif_SensitivityType) NONE_INT(ampGetExif_StandardOutputSensitivity)
NONE_INT(ampGetExif_RecommendedExposureIndex) NONE_INT(ampGetExif_ISOSpeed)
NONE_INT(ampGetExif_ISOSpeedLatitudeyyy) NONE_INT(ampGetExif_ISOSpeedLatitudexxx)
NONE_INT(ampGetExif_MeteringMode) NONE_INT(ampGetExif_LightSource) NONE_INT(ampGetExif_Flash)
NONE_INT(ampGetExif_FocalPlaneResolutionUnit) NONE_INT(ampGetExif_SensingMethod)
NONE_INT(ampGetExif_FileSource) NONE_INT(ampGetExif_SceneType) NONE_INT(ampGetExif_ExposureMode)
NONE_INT(ampGetExif_FocalLengthIn35mmFilm) NONE_INT(ampGetExif_SceneCaptureType)
NONE_INT(ampGetExif_GainControl) NONE_INT(ampGetExif_Contrast) NONE_INT(ampGetExif_Saturation)
NONE_INT(ampGetExif_Sharpness) NONE_INT(ampGetExif_SubjectDistanceRange) REFUSE_INT(ampVoteIRDRetry)
NONE_INT(ampGetExif_CustomRendered) NONE_INT(ampGetExif_WhiteBalance)
NONE_PTR(ampGetExif) NONE_PTR(ampGetExif_DateTime) NONE_PTR(ampGetExif_ImageDescription)
NONE_PTR(ampGetExif_Make) NONE_PTR(ampGetExif_Model) NONE_PTR(ampGetExif_Software)
NONE_PTR(ampGetExif_Artist) NONE_PTR(ampGetExif_ExifVersion) NONE_PTR(ampGetExif_FlashPixVersion)
NONE_PTR(ampGetExif_RelatedSoundFile) NONE_PTR(ampGetExif_DateTimeOriginal)
NONE_PTR(ampGetExif_DateTimeDigitized) NONE_PTR(ampGetExif_SubSecTime)
NONE_PTR(ampGetExif_SubSecTimeOriginal) NONE_PTR(ampGetExif_SubSecTimeDigitized)
NONE_PTR(ampGetExif_SpectralSensitivity) NONE_PTR(ampGetExif_ImageUniqueID)
NONE_PTR(ampGetExif_CameraOwnerName) NONE_PTR(ampGetExif_BodySerialNumber) NONE_PTR(ampGetExif_LensMake)
NONE_PTR(ampGetExif_LensModel) NONE_PTR(ampGetExif_LensSerialNumber)
NONE_DBL(ampGetExif_XResolution) NONE_DBL(ampGetExif_YResolution) NONE_DBL(ampGetExif_CompressedBitsPerPixel)
NONE_DBL(ampGetExif_ExposureTime) NONE_DBL(ampGetExif_FNumber) NONE_DBL(ampGetExif_ShutterSpeedValue)
NONE_DBL(ampGetExif_ApertureValue) NONE_DBL(ampGetExif_BrightnessValue)
NONE_DBL(ampGetExif_ExposureBiasValue) NONE_DBL(ampGetExif_MaxApertureValue)
NONE_DBL(ampGetExif_SubjectDistance) NONE_DBL(ampGetExif_FocalLength) NONE_DBL(ampGetExif_FlashEnergy)
NONE_DBL(ampGetExif_FocalPlaneXResolution) NONE_DBL(ampGetExif_FocalPlaneYResolution)
NONE_DBL(ampGetExif_ExposureIndex) NONE_DBL(ampGetExif_DigitalZoomRatio)
NONE_VOID(ampTraceVB) NONE_VOID(ampTraceVB1i) NONE_VOID(ampGetExif_Copyright)
NONE_VOID(ampGetExif_ComponentsConfiguration) NONE_VOID(ampGetExif_SubjectArea)
NONE_VOID(ampGetExif_SubjectLocation) NONE_VOID(ampGetExif_LensSpecification)
