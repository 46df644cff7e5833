/* Plain stand-in for Windows' user32.dll (the Win32 window manager), which does not exist under Mono:
 * loaded by Mono as libuser32.so. Mono's WinForms keeps its own windows, so SendMessage hands the
 * message to Mono's own message dispatch (the internal System.Windows.Forms.XplatUI.SendMessage),
 * reached through the Mono runtime's embedding API in this process; without it the answer is 0. */
#include <dlfcn.h>
#include <stdint.h>
#include <stddef.h>

typedef void *(*get_ptr_fn)(void);
typedef void *(*image_loaded_fn)(const char *);
typedef void *(*class_from_name_fn)(void *, const char *, const char *);
typedef void *(*method_from_name_fn)(void *, const char *, int);
typedef void *(*runtime_invoke_fn)(void *, void *, void **, void **);
typedef void *(*unbox_fn)(void *);

static void *g_method;
static runtime_invoke_fn g_invoke;
static unbox_fn g_unbox;

static void *find_method(void)
{
    image_loaded_fn image_loaded = (image_loaded_fn)dlsym(RTLD_DEFAULT, "mono_image_loaded");
    class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
    method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
    void *image, *klass;
    g_invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
    g_unbox = (unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
    if (!image_loaded || !class_from_name || !method_from_name || !g_invoke || !g_unbox)
        return NULL;
    if (!(image = image_loaded("System.Windows.Forms")))
        return NULL;
    if (!(klass = class_from_name(image, "System.Windows.Forms", "XplatUI")))
        return NULL;
    return method_from_name(klass, "SendMessage", 4);
}

static intptr_t send(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    void *args[4] = { &hwnd, &msg, &wparam, &lparam };
    void *exc = NULL, *result;
    if (!g_method && !(g_method = find_method()))
        return 0;
    result = g_invoke(g_method, NULL, args, &exc);
    return (exc || !result) ? 0 : *(intptr_t *)g_unbox(result);
}

intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return send(hwnd, msg, wparam, lparam); }
intptr_t SendMessageW(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return send(hwnd, msg, wparam, lparam); }
intptr_t SendMessageA(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam) { return send(hwnd, msg, wparam, lparam); }
