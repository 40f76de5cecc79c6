// FenvaTor calls the Win32 wrappers of PrilaVia.Win under the name NativeMethods.
global using NativeMethods = PrilaVia.Win;
