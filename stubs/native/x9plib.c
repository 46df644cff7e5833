/* Stand-in for the native print engine x9plib (x9plib.dll / x9plib64.dll): a plain engine that
 * answers as unlicensed. x9plReaderRange renders nothing and returns 107, the code's own
 * "license required for this feature" (x9Result.Code.SECLICREQUIRED). */

#define X9PL_LICENSE_REQUIRED 107

int x9plReaderRange(const char *szInputFileName, void *pX9Param, void *printRange)
{
    (void)szInputFileName; (void)pX9Param; (void)printRange;
    return X9PL_LICENSE_REQUIRED;
}
