/* Stand-in for x9plib64.dll: the same plain, unlicensed engine as x9plib.c. */
#include "x9plib.c"
