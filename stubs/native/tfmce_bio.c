/* Stand-in for the fingerprint sensor's native library (tfmCE.dll): the sensor and its finger,
 * grab, capture, enroll and verify, and the finger database, which is kept in memory.
 * The finger on the sensor is the file named by TFM_FINGER, an 8-bit grey image IMAGE_WIDTH
 * bytes wide; unset or missing, no finger. A template holds a digest of the image. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include "tfmce.h"

#define DEFAULT_TIMEOUT_MS 3000
#define HEADER_LEN 16
#define DIGEST_LEN 8
#define MAX_SLOTS 16
#define MAX_FINGER_DATA 96
#define DB_CAPACITY 60000
#define PT_FULLBIR_INPUT 3
#define PT_SLOT_INPUT 128
#define PT_PURPOSE_AUDIT 6
#define PT_GUIMSG_GOOD_IMAGE 0
#define PT_GUIMSG_PUT_FINGER 12
#define PT_GUIMSG_REMOVE_FINGER 15

typedef struct {
	int used;
	uint8_t *bir, *payload;
	uint32_t payload_len;
	int32_t data_len;
	uint8_t data[MAX_FINGER_DATA];
} pt_slot;

static pt_slot db[MAX_SLOTS];
pt_image pt_last;

static long now_ms(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

uint64_t pt_digest(const uint8_t *p, uint32_t n, uint64_t h)
{
	while (n--)
		h = (h ^ *p++) * 0x100000001b3ULL;   /* FNV-1a */
	return h;
}

/* Reads the finger on the sensor into pt_last; 0 when there is none. */
int pt_read_finger(void)
{
	const char *path = getenv("TFM_FINGER");
	FILE *f = path ? fopen(path, "rb") : NULL;
	long n;

	if (!f)
		return 0;
	fseek(f, 0, SEEK_END);
	n = ftell(f);
	n = n > IMAGE_WIDTH * IMAGE_HEIGHT ? IMAGE_WIDTH * IMAGE_HEIGHT : n - n % IMAGE_WIDTH;
	rewind(f);
	if (n > 0) {
		free(pt_last.pixels);
		pt_last.pixels = malloc(n);
		pt_last.rows = fread(pt_last.pixels, 1, n, f) / IMAGE_WIDTH;
	}
	fclose(f);
	return n > 0;
}

/* Sends a GUI message to the connection's GUI callback, with the last image when asked; its
 * answer is PT_CONTINUE or PT_CANCEL, PT_CONTINUE when there is no callback. */
intptr_t pt_gui(pt_conn *c, uint32_t message, uint8_t progress, int image)
{
	struct { uint32_t state, message; uint8_t progress; uint8_t *data; } d = { 0x1 | 0x2, message, progress, NULL };
	intptr_t answer;

	if (!c->gui.proc)
		return PT_CONTINUE;
	if (image) {
		d.state |= 0x4;   /* PT_SAMPLE_IMAGE_PROVIDED */
		d.data = pt_data(pt_last.pixels, pt_last.rows * IMAGE_WIDTH);
	}
	answer = pt_send(c->gui, &d);
	LocalFree(d.data);
	return answer;
}

/* Waits for a finger until lTimeout passes; the GUI and WTX callbacks may cancel the wait. */
PtStatus pt_wait_finger(pt_conn *c, int32_t timeout)
{
	long end = now_ms() + (timeout == PT_BIO_DEFAULT_TIMEOUT ? DEFAULT_TIMEOUT_MS : timeout);

	while (!pt_read_finger()) {
		if (pt_gui(c, PT_GUIMSG_PUT_FINGER, 0, 0) == PT_CANCEL || (c->wtx.proc && pt_send(c->wtx, NULL) == PT_CANCEL))
			return PT_STATUS_BIO_OPERATION_CANCELED;
		if (timeout != PT_BIO_INFINITE_TIMEOUT && now_ms() >= end)
			return PT_STATUS_BIOMETRIC_TIMEOUT;
		usleep(POLL_MS * 1000);
	}
	return PT_STATUS_OK;
}

/* Takes an image of the finger, as a grab or a capture does. */
PtStatus pt_take_image(pt_conn *c, int32_t timeout)
{
	PtStatus st = pt_wait_finger(c, timeout);

	if (st == PT_STATUS_OK && (pt_gui(c, PT_GUIMSG_GOOD_IMAGE, 100, 1) == PT_CANCEL ||
	                           pt_gui(c, PT_GUIMSG_REMOVE_FINGER, 100, 0) == PT_CANCEL))
		st = PT_STATUS_BIO_OPERATION_CANCELED;
	return st;
}

static uint8_t *make_bir(uint8_t type, uint8_t purpose, const void *data, uint32_t len, const void *more, uint32_t more_len)
{
	uint32_t total = HEADER_LEN + len + more_len;
	uint8_t *bir = LocalAlloc(LMEM_ZEROINIT, total);

	memcpy(bir, &total, 4);
	bir[4] = 1;               /* HeaderVersion */
	bir[5] = type;            /* 1 processed, 2 raw */
	bir[11] = purpose;
	memcpy(bir + HEADER_LEN, data, len);
	if (more)
		memcpy(bir + HEADER_LEN + len, more, more_len);
	return bir;
}

static uint64_t image_digest(void)
{
	return pt_digest(pt_last.pixels, pt_last.rows * IMAGE_WIDTH, PT_DIGEST_START);
}

static uint8_t *make_template(uint8_t purpose)
{
	uint64_t d = image_digest();
	return make_bir(1, purpose, &d, DIGEST_LEN, NULL, 0);
}

static uint8_t *make_audit(void)
{
	return make_bir(2, PT_PURPOSE_AUDIT, pt_last.pixels, pt_last.rows * IMAGE_WIDTH, NULL, 0);
}

/* The signature of a result: a digest over the result and the sign data. */
static void sign(const void *result, uint32_t len, const uint8_t *sign_data, uint8_t **signature)
{
	uint64_t d;

	if (!sign_data)
		return;
	d = pt_digest(sign_data + 4, read32(sign_data), pt_digest(result, len, PT_DIGEST_START));
	*signature = pt_data(&d, sizeof d);
}

/* Whether a template holds the given digest. */
static int same_finger(const uint8_t *bir, const void *d)
{
	return read32(bir) >= HEADER_LEN + DIGEST_LEN && memcmp(bir + HEADER_LEN, d, DIGEST_LEN) == 0;
}

/* Whether a template is of the finger in the last image. */
static int matches(const uint8_t *bir)
{
	uint64_t d = image_digest();
	return same_finger(bir, &d);
}

static int valid_purpose(uint8_t purpose)
{
	return purpose >= 1 && purpose <= PT_PURPOSE_AUDIT;
}

static PtStatus slot_at(int32_t n, pt_slot **s)
{
	if (n < 0 || n >= MAX_SLOTS || !db[n].used)
		return PT_STATUS_SLOT_NOT_FOUND;
	*s = &db[n];
	return PT_STATUS_OK;
}

/* The template that a PtInputBir names, in full or by its slot (then *slot is set, else -1). */
static PtStatus input_bir(const uint8_t *in, const uint8_t **bir, int32_t *slot)
{
	pt_slot *s;
	PtStatus st;

	*slot = -1;
	if (!in)
		return PT_STATUS_INVALID_PARAMETER;
	if (in[0] == PT_FULLBIR_INPUT) {
		*bir = (const uint8_t *)(uintptr_t)read32(in + 4);
		return PT_STATUS_OK;
	}
	if (in[0] != PT_SLOT_INPUT)
		return PT_STATUS_INVALID_INPUT_BIR_FORM;
	*slot = (int32_t)read32(in + 4);
	st = slot_at(*slot, &s);
	if (st == PT_STATUS_OK)
		*bir = s->bir;
	return st;
}

static void set_payload(pt_slot *s, const uint8_t *payload)
{
	free(s->payload);
	s->payload = NULL;
	s->payload_len = payload ? read32(payload) : 0;
	if (payload)
		s->payload = memcpy(malloc(s->payload_len), payload + 4, s->payload_len);
}

/* The bytes that the finger database holds. */
static uint32_t db_used(void)
{
	uint32_t n, used = 0;

	for (n = 0; n < MAX_SLOTS; n++)
		if (db[n].used)
			used += read32(db[n].bir) + db[n].payload_len + db[n].data_len;
	return used;
}

uint32_t pt_db_free(void)
{
	return DB_CAPACITY - db_used();
}

static PtStatus store(const uint8_t *bir, const uint8_t *payload, int32_t *slot)
{
	int32_t n;

	for (n = 0; n < MAX_SLOTS && db[n].used; n++)
		;
	if (n == MAX_SLOTS || read32(bir) + (payload ? read32(payload) : 0) > pt_db_free())
		return PT_STATUS_NOT_ENOUGH_PERMANENT_MEMORY;
	memset(&db[n], 0, sizeof db[n]);
	db[n].used = 1;
	db[n].bir = memcpy(malloc(read32(bir)), bir, read32(bir));
	set_payload(&db[n], payload);
	*slot = n;
	return PT_STATUS_OK;
}

/* What a verification hands back: the payload of the slot that matched, the audit data and the
 * signature over the result. */
static void verified(int32_t slot, uint8_t **payload, uint8_t **audit, const void *result, uint32_t len,
                     const uint8_t *sign_data, uint8_t **signature)
{
	if (slot >= 0 && db[slot].payload_len > 0)
		*payload = pt_data(db[slot].payload, db[slot].payload_len);
	*audit = make_audit();
	sign(result, len, sign_data, signature);
}

PtStatus PTGrab(intptr_t h, uint8_t type, int32_t timeout, uint32_t wait, uint8_t **grabbed,
                const uint8_t *sign_data, uint8_t **signature)
{
	OPEN_CONN(h);
	st = pt_take_image(c, timeout);
	if (st == PT_STATUS_OK) {
		*grabbed = pt_data(pt_last.pixels, pt_last.rows * IMAGE_WIDTH);
		sign(*grabbed, 4 + pt_last.rows * IMAGE_WIDTH, sign_data, signature);
	}
	return st;
}

PtStatus PTGrabWindow(intptr_t h, uint8_t compression, int32_t timeout, uint32_t wait, int32_t rows, int32_t row_offset,
                      int32_t row_delta, int32_t cols, int32_t col_offset, int32_t col_delta, uint8_t **grabbed,
                      const uint8_t *sign_data, uint8_t **signature)
{
	int32_t r, k;

	OPEN_CONN(h);
	st = pt_take_image(c, timeout);
	if (st != PT_STATUS_OK)
		return st;
	if (rows < 1 || cols < 1 || row_delta < 1 || col_delta < 1 || row_offset < 0 || col_offset < 0 ||
	    row_offset + (int64_t)(rows - 1) * row_delta >= pt_last.rows ||
	    col_offset + (int64_t)(cols - 1) * col_delta >= IMAGE_WIDTH)
		return PT_STATUS_INVALID_PARAMETER;
	*grabbed = pt_data(NULL, rows * cols);
	for (r = 0; r < rows; r++)
		for (k = 0; k < cols; k++)
			(*grabbed)[4 + r * cols + k] = pt_last.pixels[(row_offset + r * row_delta) * IMAGE_WIDTH + col_offset + k * col_delta];
	sign(*grabbed, 4 + rows * cols, sign_data, signature);
	return PT_STATUS_OK;
}

PtStatus PTCapture(intptr_t h, uint8_t purpose, uint8_t **captured, int32_t timeout, uint8_t **audit,
                   const uint8_t *sign_data, uint8_t **signature)
{
	OPEN_CONN(h);
	if (!valid_purpose(purpose))
		return PT_STATUS_INVALID_PURPOSE;
	st = pt_take_image(c, timeout);
	if (st == PT_STATUS_OK) {
		*captured = make_template(purpose);
		*audit = make_audit();
		sign(*captured, read32(*captured), sign_data, signature);
	}
	return st;
}

PtStatus PTEnroll(intptr_t h, uint8_t purpose, const uint8_t *stored, uint8_t **enrolled, int32_t *slot,
                  const uint8_t *payload, int32_t timeout, uint8_t **audit, const uint8_t *sign_data, uint8_t **signature)
{
	uint8_t *bir;

	OPEN_CONN(h);
	if (!valid_purpose(purpose))
		return PT_STATUS_INVALID_PURPOSE;
	st = pt_take_image(c, timeout);
	if (st != PT_STATUS_OK)
		return st;
	bir = make_template(purpose);
	st = store(bir, payload, slot);
	if (st != PT_STATUS_OK) {
		LocalFree(bir);
		return st;
	}
	*enrolled = bir;
	*audit = make_audit();
	sign(bir, read32(bir), sign_data, signature);
	return st;
}

PtStatus PTVerifyMatch(intptr_t h, int32_t far, int32_t frr, uint32_t far_precedence, const uint8_t *captured_in,
                       const uint8_t *stored_in, uint8_t **adapted, uint32_t *result, int32_t *far_achieved,
                       int32_t *frr_achieved, uint8_t **payload)
{
	const uint8_t *captured, *stored;
	int32_t captured_slot, slot;

	OPEN_CONN(h);
	st = input_bir(captured_in, &captured, &captured_slot);
	if (st == PT_STATUS_OK)
		st = input_bir(stored_in, &stored, &slot);
	if (st != PT_STATUS_OK)
		return st;
	*result = read32(captured) >= HEADER_LEN + DIGEST_LEN && same_finger(stored, captured + HEADER_LEN);
	if (*result && slot >= 0 && db[slot].payload_len > 0)
		*payload = pt_data(db[slot].payload, db[slot].payload_len);
	return st;
}

PtStatus PTVerify(intptr_t h, int32_t *far, int32_t *frr, uint32_t *far_precedence, const uint8_t *stored_in,
                  uint8_t **adapted, uint32_t *result, int32_t *far_achieved, int32_t *frr_achieved, uint8_t **payload,
                  int32_t timeout, uint32_t capture, uint8_t **audit, const uint8_t *sign_data, uint8_t **signature)
{
	const uint8_t *stored;
	int32_t slot;

	OPEN_CONN(h);
	st = input_bir(stored_in, &stored, &slot);
	if (st == PT_STATUS_OK)
		st = pt_take_image(c, timeout);
	if (st != PT_STATUS_OK)
		return st;
	*result = matches(stored);
	verified(*result ? slot : -1, payload, audit, result, sizeof *result, sign_data, signature);
	return st;
}

PtStatus PTVerifyEx(intptr_t h, int32_t *far, int32_t *frr, uint32_t *far_precedence, const uint8_t *stored_in,
                    uint8_t count, uint8_t **adapted, int16_t *result, int32_t *far_achieved, int32_t *frr_achieved,
                    uint8_t **payload, int32_t timeout, uint32_t capture, uint8_t **audit, const uint8_t *sign_data,
                    uint8_t **signature)
{
	const uint8_t *stored[255];
	int32_t slots[255];
	int i;

	OPEN_CONN(h);
	for (i = 0; i < count && st == PT_STATUS_OK; i++)
		st = input_bir(stored_in + 24 * i, &stored[i], &slots[i]);
	if (st == PT_STATUS_OK)
		st = pt_take_image(c, timeout);
	if (st != PT_STATUS_OK)
		return st;
	for (i = 0; i < count && !matches(stored[i]); i++)
		;
	*result = i < count ? i : -1;
	verified(i < count ? slots[i] : -1, payload, audit, result, sizeof *result, sign_data, signature);
	return st;
}

PtStatus PTVerifyAll(intptr_t h, int32_t *far, int32_t *frr, uint32_t *far_precedence, uint8_t **adapted,
                     int32_t *result, int32_t *far_achieved, int32_t *frr_achieved, uint8_t **payload, int32_t timeout,
                     uint32_t capture, uint8_t **audit, const uint8_t *sign_data, uint8_t **signature)
{
	int32_t n;

	OPEN_CONN(h);
	st = pt_take_image(c, timeout);
	if (st != PT_STATUS_OK)
		return st;
	for (n = 0; n < MAX_SLOTS && !(db[n].used && matches(db[n].bir)); n++)
		;
	*result = n < MAX_SLOTS ? n : -1;
	verified(*result, payload, audit, result, sizeof *result, sign_data, signature);
	return st;
}

PtStatus PTStoreFinger(intptr_t h, const uint8_t *template_in, int32_t *slot)
{
	const uint8_t *bir;
	int32_t from;

	OPEN_CONN(h);
	st = input_bir(template_in, &bir, &from);
	return st != PT_STATUS_OK ? st : store(bir, NULL, slot);
}

PtStatus PTDeleteFinger(intptr_t h, int32_t n)
{
	pt_slot *s;

	OPEN_CONN(h);
	st = slot_at(n, &s);
	if (st == PT_STATUS_OK) {
		free(s->bir);
		free(s->payload);
		s->used = 0;
	}
	return st;
}

PtStatus PTDeleteAllFingers(intptr_t h)
{
	int32_t n;

	OPEN_CONN(h);
	for (n = 0; n < MAX_SLOTS; n++)
		if (db[n].used)
			PTDeleteFinger(h, n);
	return st;
}

PtStatus PTSetFingerData(intptr_t h, int32_t n, const uint8_t *data)
{
	pt_slot *s;

	OPEN_CONN(h);
	st = slot_at(n, &s);
	if (st == PT_STATUS_OK && !data)
		st = PT_STATUS_INVALID_PARAMETER;
	else if (st == PT_STATUS_OK && read32(data) > MAX_FINGER_DATA)
		st = PT_STATUS_DATA_TOO_LARGE;
	else if (st == PT_STATUS_OK) {
		s->data_len = read32(data);
		memcpy(s->data, data + 4, s->data_len);
	}
	return st;
}

PtStatus PTGetFingerData(intptr_t h, int32_t n, uint8_t **data)
{
	pt_slot *s;

	OPEN_CONN(h);
	st = slot_at(n, &s);
	if (st == PT_STATUS_OK)
		*data = pt_data(s->data, s->data_len);
	return st;
}

PtStatus PTListAllFingers(intptr_t h, uint8_t **list)
{
	int32_t n, count = 0;
	uint8_t *item;

	OPEN_CONN(h);
	for (n = 0; n < MAX_SLOTS; n++)
		count += db[n].used;
	*list = LocalAlloc(LMEM_ZEROINIT, 4 + count * (8 + MAX_FINGER_DATA));
	memcpy(*list, &count, 4);
	item = *list + 4;
	for (n = 0; n < MAX_SLOTS; n++) {
		if (!db[n].used)
			continue;
		memcpy(item, &n, 4);
		memcpy(item + 4, &db[n].data_len, 4);
		memcpy(item + 8, db[n].data, db[n].data_len);
		item += 8 + MAX_FINGER_DATA;
	}
	return st;
}

PtStatus PTLoadFinger(intptr_t h, int32_t n, uint32_t return_payload, uint8_t **template_out)
{
	pt_slot *s;

	OPEN_CONN(h);
	st = slot_at(n, &s);
	if (st == PT_STATUS_OK)
		*template_out = make_bir(s->bir[5], s->bir[11], s->bir + HEADER_LEN, read32(s->bir) - HEADER_LEN,
		                         return_payload == PT_TRUE ? s->payload : NULL, return_payload == PT_TRUE ? s->payload_len : 0);
	return st;
}

PtStatus PTSetFingerPayload(intptr_t h, int32_t n, const uint8_t *payload)
{
	pt_slot *s;

	OPEN_CONN(h);
	st = slot_at(n, &s);
	if (st == PT_STATUS_OK && payload && read32(payload) > pt_db_free() + s->payload_len)
		st = PT_STATUS_NOT_ENOUGH_PERMANENT_MEMORY;
	else if (st == PT_STATUS_OK)
		set_payload(s, payload);
	return st;
}

PtStatus PTUpdateFingerPayload(intptr_t h, int32_t n, int32_t offset, const uint8_t *data)
{
	pt_slot *s;

	OPEN_CONN(h);
	st = slot_at(n, &s);
	if (st == PT_STATUS_OK && (!data || offset < 0 || offset + read32(data) > s->payload_len))
		st = PT_STATUS_INVALID_PARAMETER;
	else if (st == PT_STATUS_OK)
		memcpy(s->payload + offset, data + 4, read32(data));
	return st;
}
