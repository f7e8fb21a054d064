/* Stand-in for the two Windows functions that BootstrapperCore.dll (wix package) calls to split the
   engine's command line: shell32's CommandLineToArgvW and kernel32's LocalFree. Windows has the real
   ones; under Mono, BootstrapperCore.dll.config maps both DLL names to this library. */
#include <stdint.h>
#include <stdlib.h>

typedef uint16_t wchar;

/* Splits s as Windows does: blanks outside quotes separate arguments; 2n backslashes before a quote
   give n backslashes and the quote opens or closes quoting, 2n+1 give n and a literal quote; "" inside
   quotes gives a quote; other backslashes stay. The first argument (the program) takes no escapes. */
wchar **CommandLineToArgvW(const wchar *s, int *argc)
{
    size_t n = 0, i;
    while (s[n]) n++;
    wchar **argv = malloc((n + 2) * sizeof(wchar *) + (2 * n + 2) * sizeof(wchar));
    if (!argv) return NULL;
    wchar *out = (wchar *)(argv + n + 2);
    int count = 0;
    for (;;) {
        int quoted = 0;
        while (*s == ' ' || *s == '\t') s++;
        if (!*s) break;
        argv[count] = out;
        while (*s && (quoted || (*s != ' ' && *s != '\t'))) {
            if (count > 0 && *s == '\\') {
                size_t slashes = 0;
                while (*s == '\\') { slashes++; s++; }
                for (i = 0; i < (*s == '"' ? slashes / 2 : slashes); i++) *out++ = '\\';
                if (*s == '"' && slashes % 2) *out++ = *s++;
                continue;
            }
            if (*s == '"') {
                if (count > 0 && quoted && s[1] == '"') { *out++ = '"'; s += 2; }
                else { quoted = !quoted; s++; }
                continue;
            }
            *out++ = *s++;
        }
        *out++ = 0;
        count++;
    }
    argv[count] = NULL;
    *argc = count;
    return argv;
}

void *LocalFree(void *p)
{
    free(p);
    return NULL;
}
