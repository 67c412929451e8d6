/* Stand-in for the fingerprint sensor's native library (tfmCE.dll, TfmCECB.dll): what its files
 * share. Layouts follow the wrapper's Blit and UnBlit in src/. */
#ifndef TFMCE_H
#define TFMCE_H

#include <stdint.h>
#include <string.h>

typedef int32_t PtStatus;
enum {
	PT_STATUS_OK = 0,
	PT_STATUS_API_NOT_INIT = -1002,
	PT_STATUS_API_ALREADY_INITIALIZED = -1003,
	PT_STATUS_INVALID_PARAMETER = -1004,
	PT_STATUS_INVALID_HANDLE = -1005,
	PT_STATUS_NOT_ENOUGH_MEMORY = -1006,
	PT_STATUS_DATA_TOO_LARGE = -1008,
	PT_STATUS_NOT_ENOUGH_PERMANENT_MEMORY = -1009,
	PT_STATUS_INVALID_INPUT_BIR_FORM = -1036,
	PT_STATUS_TIMEOUT = -1041,
	PT_STATUS_SLOT_NOT_FOUND = -1043,
	PT_STATUS_BIOMETRIC_TIMEOUT = -1050,
	PT_STATUS_BIO_OPERATION_CANCELED = -1052,
	PT_STATUS_AUTHENTIFICATION_FAILED = -1053,
	PT_STATUS_INVALID_PURPOSE = -1061,
	PT_STATUS_DEVICE_NOT_FOUND = -1077,
	PT_STATUS_OTP_SEQUENCE_NUMBER_OVERFLOW = -1085,
	PT_STATUS_CRYPTO_MECHANISM_NOT_SUPPORTED = -1091
};

#define PT_TRUE 1
#define PT_CANCEL 0
#define PT_CONTINUE 1
#define PT_BIO_DEFAULT_TIMEOUT (-1)
#define PT_BIO_INFINITE_TIMEOUT (-2)
#define POLL_MS 20
#define PT_DIGEST_START 0xcbf29ce484222325ULL
#define SESSION_CFG_MAX 148

/* The sensor: its DSN and the size of its image. */
#define SENSOR_DSN "usb"
#define IMAGE_WIDTH 192
#define IMAGE_HEIGHT 256

/* A callback of the wrapper: a MessageWindow's Hwnd and the event id it answers to. */
typedef intptr_t (*pt_wndproc)(uint32_t msg, intptr_t wParam, intptr_t lParam);
typedef struct { pt_wndproc proc; uint32_t event; } pt_window;

typedef struct {
	int state;              /* 0 closed, 1 device open, 2 session open */
	pt_window gui, wtx;
	uint8_t session_cfg[4][SESSION_CFG_MAX];   /* versions 1 to 4 */
} pt_conn;

/* Opens a function on its connection: declares c and st, and returns st when h is not open. */
#define OPEN_CONN(h) pt_conn *c; PtStatus st = pt_conn_get(h, &c); if (st != PT_STATUS_OK) return st

/* The last image taken from the finger on the sensor: IMAGE_WIDTH bytes a row. */
typedef struct { uint8_t *pixels; uint32_t rows; } pt_image;
extern pt_image pt_last;

/* A block handed to the caller comes from LocalAlloc, which PTFree releases. */
#define LMEM_ZEROINIT 0x40
void *LocalAlloc(unsigned flags, unsigned bytes);
void *LocalFree(void *mem);

/* A 32-bit value as the wrapper writes it, such as a PtData's length. */
static inline uint32_t read32(const uint8_t *p)
{
	uint32_t v;
	memcpy(&v, p, 4);
	return v;
}

PtStatus pt_conn_get(intptr_t h, pt_conn **c);
intptr_t pt_send(pt_window w, const void *lParam);
uint8_t *pt_data(const void *bytes, uint32_t len);
int pt_read_finger(void);
PtStatus pt_wait_finger(pt_conn *c, int32_t timeout);
uint64_t pt_digest(const uint8_t *p, uint32_t n, uint64_t h);
uint32_t pt_db_free(void);

PtStatus PTInitialize(void);
PtStatus PTGrab(intptr_t h, uint8_t type, int32_t timeout, uint32_t wait, uint8_t **grabbed,
                const uint8_t *sign_data, uint8_t **signature);
PtStatus PTCapture(intptr_t h, uint8_t purpose, uint8_t **captured, int32_t timeout, uint8_t **audit,
                   const uint8_t *sign_data, uint8_t **signature);

#endif
