/* Small working replacement for x9Trace64.dll: the same trace writer as x9Trace.c. */
#include "x9Trace.c"
