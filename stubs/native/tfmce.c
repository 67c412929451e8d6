/* Stand-in for the fingerprint sensor's native library (tfmCE.dll): start and stop, the device
 * list, connections and the blocks handed to the caller. */
#include <string.h>
#include "tfmce.h"

#define MAX_CONN 4

static int initialized;
static pt_conn conns[MAX_CONN];

PtStatus PTInitialize(void)
{
	if (initialized)
		return PT_STATUS_API_ALREADY_INITIALIZED;
	initialized = 1;
	return PT_STATUS_OK;
}

PtStatus PTTerminate(void)
{
	if (!initialized)
		return PT_STATUS_API_NOT_INIT;
	memset(conns, 0, sizeof conns);
	initialized = 0;
	return PT_STATUS_OK;
}

PtStatus PTGlobalInfo(uint32_t **info)
{
	if (!initialized)
		return PT_STATUS_API_NOT_INIT;
	*info = LocalAlloc(0, 3 * sizeof(uint32_t));
	(*info)[0] = 0x00010000;  /* ApiVersion */
	(*info)[1] = 0x00000001;  /* Functionality: PT_GIFUNC_STANDARD */
	(*info)[2] = 0;           /* Flags */
	return PT_STATUS_OK;
}

void PTFree(void *mem)
{
	LocalFree(mem);
}

uint8_t *pt_data(const void *bytes, uint32_t len)
{
	uint8_t *d = LocalAlloc(LMEM_ZEROINIT, 4 + len);
	memcpy(d, &len, 4);
	if (bytes)
		memcpy(d + 4, bytes, len);
	return d;
}

intptr_t pt_send(pt_window w, const void *lParam)
{
	return w.proc(w.event, 0, (intptr_t)lParam);
}

/* A string in UTF-16 code units, in a slot of the given size in bytes. */
static void put_utf16(uint8_t *slot, const char *s)
{
	for (; *s; s++, slot += 2)
		slot[0] = (uint8_t)*s;
}

PtStatus PTEnumerateDevices(const char *enumDsn, uint8_t **list)
{
	int n;

	if (!initialized)
		return PT_STATUS_API_NOT_INIT;
	n = strcmp(enumDsn, SENSOR_DSN) == 0;
	*list = LocalAlloc(LMEM_ZEROINIT, 4 + n * 516);
	memcpy(*list, &n, 4);
	if (n) {
		put_utf16(*list + 4, "Stand-in fingerprint sensor");
		put_utf16(*list + 4 + 128, SENSOR_DSN);
		put_utf16(*list + 4 + 388, "stubs/native");
	}
	return PT_STATUS_OK;
}

static PtStatus conn_at(intptr_t h, pt_conn **c, int least)
{
	if (!initialized)
		return PT_STATUS_API_NOT_INIT;
	if (h < 1 || h > MAX_CONN || conns[h - 1].state < least)
		return PT_STATUS_INVALID_HANDLE;
	*c = &conns[h - 1];
	return PT_STATUS_OK;
}

PtStatus pt_conn_get(intptr_t h, pt_conn **c)
{
	return conn_at(h, c, 2);
}

PtStatus PTOpenDevice(const char *dsn, intptr_t *h)
{
	int i;

	if (!initialized)
		return PT_STATUS_API_NOT_INIT;
	if (strcmp(dsn, SENSOR_DSN) != 0)
		return PT_STATUS_DEVICE_NOT_FOUND;
	for (i = 0; i < MAX_CONN && conns[i].state; i++)
		;
	if (i == MAX_CONN)
		return PT_STATUS_NOT_ENOUGH_MEMORY;
	memset(&conns[i], 0, sizeof conns[i]);
	conns[i].state = 1;
	*h = i + 1;
	return PT_STATUS_OK;
}

PtStatus PTOpenSession(intptr_t h, const char *dsn)
{
	pt_conn *c;
	PtStatus st = conn_at(h, &c, 1);

	if (st == PT_STATUS_OK)
		c->state = 2;
	return st;
}

PtStatus PTOpen(const char *dsn, intptr_t *h)
{
	PtStatus st = PTOpenDevice(dsn, h);
	return st ? st : PTOpenSession(*h, dsn);
}

PtStatus PTCloseSession(intptr_t h)
{
	pt_conn *c;
	PtStatus st = conn_at(h, &c, 2);

	if (st == PT_STATUS_OK)
		c->state = 1;
	return st;
}

PtStatus PTCloseDevice(intptr_t h)
{
	pt_conn *c;
	PtStatus st = conn_at(h, &c, 1);

	if (st == PT_STATUS_OK)
		c->state = 0;
	return st;
}

PtStatus PTClose(intptr_t h)
{
	return PTCloseDevice(h);
}
