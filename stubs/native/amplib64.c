/* Stand-in for amplib64.dll: the same plain, unlicensed engine as amplib.c. */
#include "amplib.c"
