/*
 * Stand-in for the native license manager (AmpLM64.dll), which can't be had here.
 * It always refuses: every call fails (AmpLM.Fail, 0) with last error 1, whose text says
 * that no license is available. It hands out no handle, path, date or feature bit.
 */
#include <stdio.h>

#define FAIL 0
#define LM_ERROR 1

int LMGetLastError(void) { return LM_ERROR; }

int GetErrorText(int number, char *buffer)
{
    snprintf(buffer, 256, "License manager error %d: no license is available on this machine.", number);
    return 1;
}

#define REFUSE(name) int name() { return FAIL; }
REFUSE(OpenLicenseFile) REFUSE(OpenLicenseInRegistry) REFUSE(CreateLicenseFile) REFUSE(CloseLicense)
REFUSE(CloseLicenseFile) REFUSE(DeleteLicenseFromRegistry) REFUSE(XferNumericData) REFUSE(XferStringData)
REFUSE(GetExpirationDate) REFUSE(GetNicCompID) REFUSE(GetDiskCompID) REFUSE(zpp_valdate) REFUSE(zpp_expired)
REFUSE(zpp_update) REFUSE(zpp_bittest) REFUSE(IsServerLicense) REFUSE(CloseLicenseUser) REFUSE(IsUserLicenseActive)
REFUSE(OpenLicenseExOld) REFUSE(GetRoamingUserCounts) REFUSE(GetServerPath) REFUSE(GetServerPath2)
REFUSE(SetServerPath) REFUSE(SetServerPath2) REFUSE(CopyLicenseToFile) REFUSE(ValidateMachine)
REFUSE(SetExpirationDate) REFUSE(IsUNCRequired) REFUSE(GetVersion) REFUSE(IsRoamingLicense)
REFUSE(ValidateExpirationDate) REFUSE(zpp_bitset) REFUSE(SetDirDateTime) REFUSE(GetDirDateTime2)
REFUSE(ValidateDirectoryDate) REFUSE(OpenLicenseInRegistryEx) REFUSE(GetRoamFilename) REFUSE(IsLSLicense)
REFUSE(IsLSVirtualAllowed) REFUSE(LMIsVirtualMachine) REFUSE(GetLastUsedDateTime) REFUSE(GetExpirationDate2)
REFUSE(OpenLicenseExPrivate) REFUSE(InitOpenOptions) REFUSE(AMPSQL_IsEnabled) REFUSE(RoamingUsersAvailable)
REFUSE(LicServer_IsLicenseServer) REFUSE(LicServer_GetNumUsersAllowed) REFUSE(SetServerPathForAdmin)
REFUSE(LMGetLicMgrLastModified) REFUSE(LicServer_Reset) REFUSE(IsRoamable) REFUSE(AMP_Features)
REFUSE(AMPWEB_IsEnabled) REFUSE(AMPWEB_CAR) REFUSE(AMPWEB_Features) REFUSE(AMPWEB_Reset)
REFUSE(AmpLMAuthorization) REFUSE(IsTransferLicense) REFUSE(IsInternalTemporary) REFUSE(GetStaleRoamingUserCount)
REFUSE(AX9LIB_DaysLeftText) REFUSE(AX9LIB_DaysLeft) REFUSE(AMPLIB_DaysLeftText) REFUSE(AMPLIB_DaysLeft)

/* No customer: a null string. */
const char *AMP_Customer(int product) { return 0; }
