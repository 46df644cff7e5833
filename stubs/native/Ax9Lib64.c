/*
 * Stand-in for the native X9 engine (Ax9Lib.dll / Ax9Lib64.dll), which can't be had here.
 * It answers as an unlicensed engine: every engine call returns the engine's
 * "license required" code (107, X9Result.LicenseRequired), ax9GetLicenseAvailability says
 * why, and ax9MessageText gives each code's text. It reads and writes no X9 file. As an
 * unlicensed engine leaves its text outputs empty, each call that has output buffers writes an
 * empty string into each of them before it refuses.
 */
#include <stdarg.h>
#include <stdio.h>
#include <string.h>

#define LICENSE_REQUIRED 107
#define SZDATA_OFFSET 32      /* X9Parameters.szData (char*) */
#define NDATALENGTH_OFFSET 112 /* X9Parameters.nDataLength (int) */

static const char *license_text = "No X9 engine license is installed on this machine.";

/* Writes an empty string into each of the count output buffers that follow, then refuses. */
static int refuse(int count, ...)
{
    va_list outs;
    va_start(outs, count);
    while (count-- > 0)
    {
        char *out = va_arg(outs, char *);
        if (out != NULL)
            *out = '\0';
    }
    va_end(outs);
    return LICENSE_REQUIRED;
}

int ax9GetFileVersion(char *name, int *major1, int *major2, int *minor1, int *minor2)
{
    strcpy(name, "Ax9Lib");
    *major1 = *major2 = *minor1 = *minor2 = 0;
    return 0;
}

int ax9MessageText(int number, char *param)
{
    char *text = *(char **)(param + SZDATA_OFFSET);
    int size = *(int *)(param + NDATALENGTH_OFFSET);
    if (text == NULL || size <= 0)
        return 1;
    if (number == 0)
        snprintf(text, size, "Success");
    else if (number == LICENSE_REQUIRED)
        snprintf(text, size, "License required. %s", license_text);
    else
        snprintf(text, size, "X9 engine error %d", number);
    return 0;
}

int ax9GetLicenseAvailability(int product, int *infoType, int infoSize, char *info)
{
    *infoType = 1;
    snprintf(info, infoSize, "Product %d: %s", product, license_text);
    return LICENSE_REQUIRED;
}

int ax9RoamingUsersAvailable(int product, int *roaming, int *available)
{
    *roaming = 0;
    *available = 0;
    return LICENSE_REQUIRED;
}

int ax9SetWorkDir(const char *dir) { return 0; }
int x9TraceEnable(int state, const char *file) { return 0; }
int x9TraceMessage(const char *msg) { return 0; }
int x9TraceError(const char *msg) { return 0; }
int X9FormatHasCreditImages(int format) { return 0; }

/* The calls with output buffers, in the order of Ax9LibNet's Ax9Lib64 bindings. */
int ax9GetAmplibFileVersionInfo(char *name) { return refuse(1, name); }
int ax9HeaderInFile(void *param, const char *file, char *testFile, char *destRouting, char *originRouting,
                    char *destName, char *originName, char *date, char *time, char *idModifier)
{
    return refuse(8, testFile, destRouting, originRouting, destName, originName, date, time, idModifier);
}
int ax9AccountParse(void *param, char *onus, int nOnus, char *auxOnus, int nAux, char *account, int nAccount,
                    char *notAccount, int nNotAccount)
{
    return refuse(4, onus, auxOnus, account, notAccount);
}
int ax9MicrParse(const char *source, const char *translator, char *auxOnus, char *epc, char *route, char *onus, char *amount)
{
    return refuse(5, auxOnus, epc, route, onus, amount);
}
int ax9MicrParseold(const char *source, const char *translator, char *auxOnus, char *epc, char *route, char *onus, char *amount)
{
    return refuse(5, auxOnus, epc, route, onus, amount);
}
int ax9MicrMatch(const char *auxOnus, const char *epc, const char *route, const char *onus, const char *amount,
                 const void *image, int imageLen, void *tough, void *conf, int *minConfidence, int *minTotal,
                 int *reportAsterisk, int *corrected, char *newAuxOnus, char *newEpc, char *newRoute,
                 char *newOnus, char *newAmount)
{
    return refuse(5, newAuxOnus, newEpc, newRoute, newOnus, newAmount);
}
int ax9ReadCamera(const void *image, int imageLen, const char *options, char *micrLine) { return refuse(1, micrLine); }
int ax9AccountCheckTransParse(const char *onus, const char *auxOnus, char *account, char *check, char *transcode)
{
    return refuse(3, account, check, transcode);
}

/* Every other engine call: license required. */
int ax9Append937() { return LICENSE_REQUIRED; }
int ax9AppendCsv() { return LICENSE_REQUIRED; }
int ax9BadCharCorrectionEx() { return LICENSE_REQUIRED; }
int ax9BalanceFileEx() { return LICENSE_REQUIRED; }
int ax9CopyItem() { return LICENSE_REQUIRED; }
int ax9CopyList() { return LICENSE_REQUIRED; }
int ax9CutterSortEx() { return LICENSE_REQUIRED; }
int ax9DeleteItem() { return LICENSE_REQUIRED; }
int ax9DeleteList() { return LICENSE_REQUIRED; }
int ax9DupFileTest() { return LICENSE_REQUIRED; }
int ax9DupFileTestAdd() { return LICENSE_REQUIRED; }
int ax9ExchangeReady3() { return LICENSE_REQUIRED; }
int ax9ExchangeReady4() { return LICENSE_REQUIRED; }
int ax9FindPickEx() { return LICENSE_REQUIRED; }
int ax9GetAmplibLicenseInfo() { return LICENSE_REQUIRED; }
int ax9GetField() { return LICENSE_REQUIRED; }
int ax9GetFieldEx() { return LICENSE_REQUIRED; }
int ax9GetFieldTOCEx() { return LICENSE_REQUIRED; }
int ax9GetLicenseInfo() { return LICENSE_REQUIRED; }
int ax9GroupAccount() { return LICENSE_REQUIRED; }
int ax9ItemsInFile() { return LICENSE_REQUIRED; }
int ax9LoadTOCEx() { return LICENSE_REQUIRED; }
int ax9Merge() { return LICENSE_REQUIRED; }
int ax9MergeFiles() { return LICENSE_REQUIRED; }
int ax9NotCorrectablePickList() { return LICENSE_REQUIRED; }
int ax9NotCorrectablePickListEx() { return LICENSE_REQUIRED; }
int ax9Prepend937() { return LICENSE_REQUIRED; }
int ax9PrependCsv() { return LICENSE_REQUIRED; }
int ax9PrintReady() { return LICENSE_REQUIRED; }
int ax9PrintReadyEx() { return LICENSE_REQUIRED; }
int ax9Read937EndorseEx() { return LICENSE_REQUIRED; }
int ax9Read937Write180() { return LICENSE_REQUIRED; }
int ax9Read937Write937LimitBU() { return LICENSE_REQUIRED; }
int ax9Read937Write937MergeBUEx() { return LICENSE_REQUIRED; }
int ax9Read937Write937MergeCLEx() { return LICENSE_REQUIRED; }
int ax9Read937Write937_3() { return LICENSE_REQUIRED; }
int ax9Read937WriteCsvEx() { return LICENSE_REQUIRED; }
int ax9Read937WriteFixedLengthText() { return LICENSE_REQUIRED; }
int ax9Read937WriteMal() { return LICENSE_REQUIRED; }
int ax9Read937WriteNsfBlob() { return LICENSE_REQUIRED; }
int ax9Read937WriteNsfMit() { return LICENSE_REQUIRED; }
int ax9Read937WriteNsfSit() { return LICENSE_REQUIRED; }
int ax9Read937WriteSOP() { return LICENSE_REQUIRED; }
int ax9ReadCsvWrite937Ex() { return LICENSE_REQUIRED; }
int ax9ReadMalWrite937() { return LICENSE_REQUIRED; }
int ax9ReadMicr() { return LICENSE_REQUIRED; }
int ax9ReadNsfSitWrite937() { return LICENSE_REQUIRED; }
int ax9Return() { return LICENSE_REQUIRED; }
int ax9ReturnFindList() { return LICENSE_REQUIRED; }
int ax9ReturnItem() { return LICENSE_REQUIRED; }
int ax9ReturnList() { return LICENSE_REQUIRED; }
int ax9ReturnToForward() { return LICENSE_REQUIRED; }
int ax9ReturnToForwardFindList() { return LICENSE_REQUIRED; }
int ax9ReturnToForwardItem() { return LICENSE_REQUIRED; }
int ax9ReturnToForwardList() { return LICENSE_REQUIRED; }
int ax9SecurityEnableAppsFile() { return LICENSE_REQUIRED; }
int ax9SecurityEnableAppsFileWc() { return LICENSE_REQUIRED; }
int ax9SelectItem937() { return LICENSE_REQUIRED; }
int ax9SelectItemCsv() { return LICENSE_REQUIRED; }
int ax9SelectList937() { return LICENSE_REQUIRED; }
int ax9SelectListCsv() { return LICENSE_REQUIRED; }
int ax9SetAllEx() { return LICENSE_REQUIRED; }
int ax9SetField() { return LICENSE_REQUIRED; }
int ax9SetFieldEx() { return LICENSE_REQUIRED; }
int ax9Sort() { return LICENSE_REQUIRED; }
int ax9SortBofd() { return LICENSE_REQUIRED; }
int ax9SortBofdAccount() { return LICENSE_REQUIRED; }
int ax9SortDups() { return LICENSE_REQUIRED; }
int ax9SortDupsWithoutAmount() { return LICENSE_REQUIRED; }
int ax9SortItems() { return LICENSE_REQUIRED; }
int ax9SortMicr() { return LICENSE_REQUIRED; }
int ax9SortPayor() { return LICENSE_REQUIRED; }
int ax9SplitBundle() { return LICENSE_REQUIRED; }
int ax9SplitCashLetter() { return LICENSE_REQUIRED; }
int ax9TemplateEx() { return LICENSE_REQUIRED; }
int ax9TestBalanceFileEx() { return LICENSE_REQUIRED; }
int ax9TypeTest() { return LICENSE_REQUIRED; }
int ax9UnLoadTOC() { return LICENSE_REQUIRED; }
int ax9Verify937WriteNsfBlob() { return LICENSE_REQUIRED; }
