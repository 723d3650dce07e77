/* Stand-in for the three User32.dll functions MainLayoutEnt calls, which Linux lacks. Built with
   gcc into libuser32.so beside MPMM.exe and mapped by the dllmap entries in App.config. */
int ShowWindowAsync(void *hWnd, int swCommand) { return 1; }
unsigned int SetForegroundWindow(void *hWnd) { return 1; }
int LockWindowUpdate(void *hWndLock) { return 1; }
