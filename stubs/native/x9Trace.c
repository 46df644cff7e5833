/* Small working replacement for the native trace library x9Trace (x9Trace.dll / x9Trace64.dll):
 * x9Trace(text) appends the UTF-16 text it is given, as UTF-8, to the trace file named by the
 * environment variable X9TRACE_FILE, or x9Trace.log in TMPDIR (/tmp when unset). */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static pthread_mutex_t s_lock = PTHREAD_MUTEX_INITIALIZER;

static void trace_path(char *path, size_t size)
{
    const char *file = getenv("X9TRACE_FILE");
    const char *tmp = getenv("TMPDIR");
    if (file && *file)
        snprintf(path, size, "%s", file);
    else
        snprintf(path, size, "%s/x9Trace.log", tmp && *tmp ? tmp : "/tmp");
}

void x9Trace(const uint16_t *s)
{
    char path[4096];
    FILE *f;
    if (!s) return;
    trace_path(path, sizeof path);
    pthread_mutex_lock(&s_lock);
    f = fopen(path, "a");
    if (f) {
        for (; *s; s++) {
            uint32_t c = *s;
            if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) {
                c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00);
                s++;
            }
            if (c < 0x80) fputc((int)c, f);
            else if (c < 0x800) { fputc(0xC0 | (c >> 6), f); fputc(0x80 | (c & 0x3F), f); }
            else if (c < 0x10000) { fputc(0xE0 | (c >> 12), f); fputc(0x80 | ((c >> 6) & 0x3F), f); fputc(0x80 | (c & 0x3F), f); }
            else { fputc(0xF0 | (c >> 18), f); fputc(0x80 | ((c >> 12) & 0x3F), f); fputc(0x80 | ((c >> 6) & 0x3F), f); fputc(0x80 | (c & 0x3F), f); }
        }
        fclose(f);
    }
    pthread_mutex_unlock(&s_lock);
}
