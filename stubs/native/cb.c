/* Stand-in for TfmCECB.dll: the exports ending in Cb, which take a window handle and an event id
 * where the sensor library takes a callback, and hand on to libtfmCE.so. */
#include "tfmce.h"

PtStatus PTInitialize(void);

PtStatus PTInitializeCb(void)
{
	return PTInitialize();
}
