/* Stand-in for the fingerprint sensor's native library (tfmCE.dll): what the sensor tells of
 * itself and of its last image, diagnostics, the session configuration, application data and
 * LEDs, access control and one-time passwords. What is set is kept in memory. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include "tfmce.h"

#define MEM_INTERNAL 600
#define PT_MEMTYPE_ALL 0xFFFFFFFFu
#define PT_DIAG_FEATURES_ALL 0xFFu
#define PT_SECURECHANNEL_MECH_DES_CBC 0x21
#define PT_SECURECHANNEL_MECH_AES_CBC 0x31
#define ACCOUNTS 4
#define AREAS 4

typedef struct { uint32_t len; uint8_t *bytes; } blob;

static blob app_data[AREAS], auth_keys[ACCOUNTS], access_rights[ACCOUNTS], otp_secret, otp_user;
static uint32_t led_mode, led1, led2, otp_sequence;
static const uint16_t session_cfg_len[4] = { 48, 80, 96, SESSION_CFG_MAX };

static void keep(blob *b, const uint8_t *data)
{
	free(b->bytes);
	b->len = data ? read32(data) : 0;
	b->bytes = data ? memcpy(malloc(b->len), data + 4, b->len) : NULL;
}

static int same(const blob *b, const uint8_t *data)
{
	return data && b->len == read32(data) && memcmp(b->bytes, data + 4, b->len) == 0;
}

PtStatus PTInfo(intptr_t h, uint8_t **info)
{
	struct {
		uint32_t version, min_next_version, variant, functionality, config, id, authentify_id, usage, sensor_type;
		uint16_t width, height;
		uint32_t max_grab_window, companion_vendor_code;
	} i = { 0x0100, 0x0100, 1, 0x1 | 0x20 | 0x20000, 0x2 | 0x20000, 0x53544e44, 0, 0, 1,
	        IMAGE_WIDTH, IMAGE_HEIGHT, IMAGE_WIDTH * IMAGE_HEIGHT, 0 };

	OPEN_CONN(h);
	*info = memcpy(LocalAlloc(0, sizeof i), &i, sizeof i);
	return st;
}

PtStatus PTExtendedInfo(intptr_t h, uint8_t **info)
{
	static const uint8_t guid[16] = { 0x5e, 0x2b, 0x10, 0x7a, 0x41, 0x0c, 0x4d, 0x8e, 0x9b, 0x3f, 0x26, 0x71, 0xc4, 0x08, 0xd5, 0x93 };
	char name[32] = "";
	uint32_t version = 88, id = (uint32_t)gethostid();
	int k;

	OPEN_CONN(h);
	gethostname(name, sizeof name - 1);
	*info = LocalAlloc(LMEM_ZEROINIT, version);
	memcpy(*info, &version, 4);
	memcpy(*info + 4, guid, 16);
	memcpy(*info + 20, &id, 4);
	for (k = 0; name[k]; k++)
		(*info)[24 + 2 * k] = (uint8_t)name[k];   /* UTF-16 */
	return st;
}

/* The rows of the last image whose grey values differ: where the finger left a print. */
static void changed_rows(uint32_t *first, uint32_t *count)
{
	uint32_t r, k;

	*first = *count = 0;
	for (r = 0; r < pt_last.rows; r++) {
		const uint8_t *row = pt_last.pixels + r * IMAGE_WIDTH;
		for (k = 1; k < IMAGE_WIDTH && row[k] == row[0]; k++)
			;
		if (k < IMAGE_WIDTH && !*count)
			*first = r;
		if (k < IMAGE_WIDTH)
			*count = r + 1 - *first;
	}
}

/* The contrast of the last image, 0 to 255: its highest grey value less its lowest. */
static uint8_t contrast(void)
{
	uint8_t lo = 255, hi = 0;
	uint32_t i;

	for (i = 0; i < pt_last.rows * IMAGE_WIDTH; i++) {
		lo = pt_last.pixels[i] < lo ? pt_last.pixels[i] : lo;
		hi = pt_last.pixels[i] > hi ? pt_last.pixels[i] : hi;
	}
	return hi > lo ? hi - lo : 0;
}

/* Swipe information about the last image; skew data holds, for each row, the offset of its
 * grey-weighted centre from the middle, and speed data how far it differs from the row before. */
PtStatus PTGetSwipeInfo(intptr_t h, uint8_t **swipe, uint8_t **skew, uint8_t **speed)
{
	struct {
		int16_t real_height, background, roi_pos, roi_length;
		uint16_t errors, quality_message;
		int8_t rec_score;
		uint8_t quality_score;
		int8_t inverted;
		uint8_t reserved[9];
	} s = { 0 };
	uint32_t first, count, r, k;

	OPEN_CONN(h);
	changed_rows(&first, &count);
	s.real_height = pt_last.rows;
	s.background = pt_last.rows ? pt_last.pixels[0] : 0;
	s.roi_pos = first;
	s.roi_length = count;
	s.quality_score = contrast();
	*swipe = memcpy(LocalAlloc(0, sizeof s), &s, sizeof s);
	*skew = pt_data(NULL, pt_last.rows);
	*speed = pt_data(NULL, pt_last.rows);
	for (r = 0; r < pt_last.rows; r++) {
		const uint8_t *row = pt_last.pixels + r * IMAGE_WIDTH;
		uint32_t sum = 0, moment = 0, change = 0;
		for (k = 0; k < IMAGE_WIDTH; k++) {
			sum += row[k];
			moment += row[k] * k;
			change += r ? abs(row[k] - (row - IMAGE_WIDTH)[k]) : 0;
		}
		(*skew)[4 + r] = (uint8_t)(int8_t)(sum ? (int)(moment / sum) - IMAGE_WIDTH / 2 : 0);
		(*speed)[4 + r] = change / IMAGE_WIDTH;
	}
	return st;
}

/* A real finger leaves contrast on the sensor; a flat image is taken for a fake. */
PtStatus PTGetAntispoofingInfo(intptr_t h, uint8_t **info)
{
	uint8_t score;

	OPEN_CONN(h);
	score = contrast();
	*info = LocalAlloc(LMEM_ZEROINIT, 16);
	(*info)[0] = score >= 32;   /* RealFinger */
	(*info)[4] = score;         /* AntispoofingScore */
	return st;
}

PtStatus PTScanQuality(intptr_t h, uint32_t *quality)
{
	OPEN_CONN(h);
	*quality = contrast() * 100 / 255;
	return st;
}

PtStatus PTDetectFingerEx(intptr_t h, int32_t timeout, uint32_t flags)
{
	OPEN_CONN(h);
	st = pt_wait_finger(c, timeout);
	return st == PT_STATUS_BIOMETRIC_TIMEOUT ? PT_STATUS_TIMEOUT : st;
}

PtStatus PTCalibrate(intptr_t h, uint32_t type)
{
	OPEN_CONN(h);
	return type <= 5 ? st : PT_STATUS_INVALID_PARAMETER;
}

PtStatus PTGetAvailableMemory(intptr_t h, uint32_t type, uint32_t *available)
{
	OPEN_CONN(h);
	if (type == 0)
		*available = MEM_INTERNAL;
	else if (type == 1)
		*available = pt_db_free();
	else if (type == PT_MEMTYPE_ALL)
		*available = MEM_INTERNAL + pt_db_free();
	else
		st = PT_STATUS_INVALID_PARAMETER;
	return st;
}

/* Answers an in-record that starts with its PtDiagOperation: PT_DIAG_BASIC with the features
 * asked that passed (all that are defined), the other operations with their result code, OK. */
PtStatus PTDiagnostics(intptr_t h, const uint8_t *in, uint8_t **out)
{
	static const uint32_t out_len[] = { 0, 4, 4, 36, 4 };
	uint32_t op, passed;

	OPEN_CONN(h);
	op = in && read32(in) >= 4 ? read32(in + 4) : 0;
	if (op < 1 || op > 4 || (op == 1 && read32(in) < 8))
		return PT_STATUS_INVALID_PARAMETER;
	*out = pt_data(NULL, out_len[op]);
	if (op == 1) {
		passed = read32(in + 8) & PT_DIAG_FEATURES_ALL;
		memcpy(*out + 4, &passed, 4);
	}
	return st;
}

PtStatus PTSetSessionCfgEx(intptr_t h, uint16_t version, uint16_t length, const uint8_t *cfg)
{
	OPEN_CONN(h);
	if (version < 1 || version > 4 || length != session_cfg_len[version - 1] || !cfg)
		return PT_STATUS_INVALID_PARAMETER;
	memcpy(c->session_cfg[version - 1], cfg, length);
	return st;
}

PtStatus PTGetSessionCfgEx(intptr_t h, uint16_t version, uint16_t *length, uint8_t **cfg)
{
	OPEN_CONN(h);
	if (version < 1 || version > 4)
		return PT_STATUS_INVALID_PARAMETER;
	*length = session_cfg_len[version - 1];
	*cfg = memcpy(LocalAlloc(0, *length), c->session_cfg[version - 1], *length);
	return st;
}

PtStatus PTSetAppData(intptr_t h, uint32_t area, const uint8_t *data)
{
	OPEN_CONN(h);
	if (area < 1 || area > AREAS)
		return PT_STATUS_INVALID_PARAMETER;
	keep(&app_data[area - 1], data);
	return st;
}

PtStatus PTGetAppData(intptr_t h, uint32_t area, uint8_t **data)
{
	OPEN_CONN(h);
	if (area < 1 || area > AREAS)
		return PT_STATUS_INVALID_PARAMETER;
	*data = pt_data(app_data[area - 1].bytes, app_data[area - 1].len);
	return st;
}

PtStatus PTSetLED(intptr_t h, uint32_t mode, uint32_t first, uint32_t second)
{
	OPEN_CONN(h);
	if (mode > 1)
		return PT_STATUS_INVALID_PARAMETER;
	led_mode = mode;
	led1 = first;
	led2 = second;
	return st;
}

PtStatus PTGetLED(intptr_t h, uint32_t *mode, uint32_t *first, uint32_t *second)
{
	OPEN_CONN(h);
	*mode = led_mode;
	*first = led1;
	*second = led2;
	return st;
}

PtStatus PTSetAuthKey(intptr_t h, uint32_t account, const uint8_t *key)
{
	OPEN_CONN(h);
	if (account >= ACCOUNTS)
		return PT_STATUS_INVALID_PARAMETER;
	keep(&auth_keys[account], key);
	return st;
}

PtStatus PTAuthentifyEx(intptr_t h, uint32_t account, const uint8_t *key)
{
	OPEN_CONN(h);
	if (account >= ACCOUNTS)
		return PT_STATUS_INVALID_PARAMETER;
	return same(&auth_keys[account], key) ? st : PT_STATUS_AUTHENTIFICATION_FAILED;
}

PtStatus PTAuthentify(intptr_t h, uint32_t account, const uint8_t *key)
{
	return PTAuthentifyEx(h, account, key);
}

PtStatus PTSetAccessRights(intptr_t h, uint32_t account, const uint8_t *rights)
{
	OPEN_CONN(h);
	if (account >= ACCOUNTS)
		return PT_STATUS_INVALID_PARAMETER;
	keep(&access_rights[account], rights);
	return st;
}

PtStatus PTGetAccessRights(intptr_t h, uint32_t account, uint8_t **rights)
{
	OPEN_CONN(h);
	if (account >= ACCOUNTS)
		return PT_STATUS_INVALID_PARAMETER;
	*rights = pt_data(access_rights[account].bytes, access_rights[account].len);
	return st;
}

PtStatus PTSecureChannel(intptr_t h, uint32_t mechanism, uint32_t key_length, uint32_t flags)
{
	OPEN_CONN(h);
	if (mechanism != 0 && mechanism != PT_SECURECHANNEL_MECH_DES_CBC && mechanism != PT_SECURECHANNEL_MECH_AES_CBC)
		return PT_STATUS_CRYPTO_MECHANISM_NOT_SUPPORTED;
	return st;
}

PtStatus PTOtpSetSecretKey(intptr_t h, const uint8_t *key)
{
	OPEN_CONN(h);
	keep(&otp_secret, key);
	return st;
}

PtStatus PTOtpSetUserKey(intptr_t h, const uint8_t *key)
{
	OPEN_CONN(h);
	keep(&otp_user, key);
	return st;
}

PtStatus PTOtpSetSequenceNumber(intptr_t h, uint32_t sequence)
{
	OPEN_CONN(h);
	otp_sequence = sequence;
	return st;
}

/* An eight-digit password: a digest of the keys, the sequence number and the text. */
PtStatus PTOtpGenerate(intptr_t h, const char *text, uint8_t **password)
{
	uint64_t d;
	char digits[9];

	OPEN_CONN(h);
	if (otp_sequence == 0xFFFFFFFFu)
		return PT_STATUS_OTP_SEQUENCE_NUMBER_OVERFLOW;
	d = pt_digest(otp_secret.bytes, otp_secret.len, PT_DIGEST_START);
	d = pt_digest(otp_user.bytes, otp_user.len, d);
	d = pt_digest((const uint8_t *)&otp_sequence, 4, d);
	d = pt_digest((const uint8_t *)text, strlen(text), d);
	snprintf(digits, sizeof digits, "%08u", (unsigned)(d % 100000000u));
	*password = pt_data(digits, 8);
	otp_sequence++;
	return st;
}
