/* Stand-in for SetServiceStatus of the Windows service control manager (advapi32.dll), which is
   not here: it accepts the status and reports success. Built into libadvapi32.dll.so by the build. */
int SetServiceStatus(void *handle, void *serviceStatus)
{
	return 1;
}
