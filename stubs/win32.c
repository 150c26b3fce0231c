/* Stand-in for the Windows DLLs user32.dll and dnsapi.dll that the Beta Runner calls, so that it
 * runs under Mono. Built with gcc into libuser32.so and libdnsapi.so; Mono finds them beside
 * BetaRunner.exe or on LD_LIBRARY_PATH. Each function does nothing and answers success. */

int SetProcessDPIAware(void) { return 1; }

int HideCaret(void *hWnd) { return 1; }

unsigned int DnsFlushResolverCache(void) { return 1; }
