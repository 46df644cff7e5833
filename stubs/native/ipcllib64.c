/* Stand-in for ipcllib64.dll: the same plain, unlicensed engine as ipcllib.c. */
#include "ipcllib.c"
